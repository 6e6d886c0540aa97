/*
 * Extension methods that build an LTExportMapData preload list by counting how many times each
 * pool and prefab index appears in a level. LoadPoolConfig later reads these counts as preload
 * amounts. Initalize clears the list so counting can start over.
 */
using UnityEngine;

using ZPStudio;

public static class MapExportDataHelper
{
    public static void Initalize(this LTExportMapData self)
    {
        self.DataList.Clear();
    }

    public static void AddCount(this LTExportMapData self,string poolName,int index,int count)
    {
        // Entries are keyed by pool and index together: adding Build 4 with count 1 twice leaves
        // one entry with count 2.
        LTExportData data = self.DataList.Find(o => o.index == index && o.poolName == poolName);
        if (data == null)
        {
            data = new LTExportData();
            data.poolName = poolName;
            data.index = index;
            data.count = count;

            self.DataList.Add(data);
        }
        else
        {
            data.count += count;
        }
    }

    public static void CalculateBuild(this LTExportMapData self,BuildInfoData[] builds)
    {
        // The loop condition treats a null array as empty.
        for (int i = 0; builds != null && i < builds.Length; i++)
        {
            // Buildings are matched by name and counted under the index found; unknown names are
            // logged and skipped.
            XMLPrefab prefab = XMLManager.Instance.GetXMLPrefab("Build", builds[i].buildName);
            if (null == prefab)
            {
                Logger.Error("this build does't exist in prefab.xml, name = {0}", builds[i].buildName);
                continue;
            }

            self.AddCount("Build", prefab.index, 1);
        }

    }

    public static void CalculateObstacle(this LTExportMapData self, ObstacleComponentFieldInfoData[] obstacles)
    {
        for (int i = 0; obstacles != null && i < obstacles.Length; i++)
        {
            int obstacleId = obstacles[i].obstacleID;
            XMLPrefab prefab = XMLManager.Instance.GetXMLPrefab("Obstacle", obstacleId);
            if (null == prefab)
            {
                Logger.Error("this obstacle does't exist in prefab.xml, index = {0}", obstacleId);
                continue;
            }

            self.AddCount("Obstacle", obstacleId, 1);
        }

    }

    public static void CalcuateEnemy(this LTExportMapData self, AirEnemyControlData[] airs, WalkerData[] walkers, EnemyControlData[] enemys)
    {
        // Enemy ids are counted without checking them against the prefab table.
        for (int i = 0; airs != null && i < airs.Length; i++)
        {
            self.AddCount("Enemy", airs[i].enemyId, 1);
        }

        for (int i = 0; walkers != null && i < walkers.Length; i++)
        {
            self.AddCount("Enemy", walkers[i].enemyId, 1);
        }

        for (int i = 0; enemys != null && i < enemys.Length; i++)
        {
            self.AddCount("Enemy", enemys[i].enemyId, 1);
        }
    }

}
