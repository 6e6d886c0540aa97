using UnityEngine;
using System.IO;
using ZPStudio;
using System.Collections.Generic;
using System;

/// <summary>
/// One preload entry: how many copies of prefab index in poolName to create when a level loads.
/// </summary>
[Serializable]
public class LTExportData
{
    public string poolName;
    public int index;
    public int count;
}

[Serializable]
public class LTExportMapData 
{
    public List<LTExportData> DataList= new List<LTExportData>();
}

/// <summary>
/// Editor-side exporter that turns each level's map data into a per-level preload list in
/// Resources/PreloadingData.
/// </summary>
public static class LTExportMapUtils
{
    static string MAP_PRE = "MAP_PRE_";
    static string root_seg = Application.dataPath +"/Resources/Segments/";
    static string root_ground = Application.dataPath + "/Prefab/Scene/关卡模式/GroundManager.prefab";


    /// <summary>
    /// Compares each top-level file in Segments, plus the GroundManager prefab, against the
    /// last-write time stored in PlayerPrefs under "MAP_PRE_" plus its name. Any mismatch means an
    /// export is needed.
    /// </summary>
    static bool IsFileChanged()
    {
        var input = new DirectoryInfo(root_seg);
        FileInfo[] fileInfo = input.GetFiles();
        for (int i = 0; i < fileInfo.Length; i++)
        {
            FileInfo info = fileInfo[i];
            if (!PlayerPrefs.GetString(MAP_PRE + info.Name).Equals(info.LastWriteTime.ToString()))
            {
                return true;
            }
        }

        var ground = new FileInfo(root_ground);
        return (ground.LastWriteTime.ToString() != PlayerPrefs.GetString(MAP_PRE + ground.Name));
    }

    /// <summary>
    /// Stores the current last-write times, so later non-forced exports are skipped until one of
    /// these files changes again.
    /// </summary>
    static void RefreshFileInfo()
    {
        var input = new DirectoryInfo(root_seg);
        FileInfo[] fileInfo = input.GetFiles();
        for (int i = 0; i < fileInfo.Length; i++)
        {
            FileInfo info = fileInfo[i];
            PlayerPrefs.SetString(MAP_PRE + info.Name, info.LastWriteTime.ToString());
        }

        var ground = new FileInfo(root_ground);
        PlayerPrefs.SetString(MAP_PRE + ground.Name, ground.LastWriteTime.ToString());
    }

    public static void ExportAll(bool isForceExport)
    {
        GameObject root = GameObject.Find("Managers/GroundManager");
        if (null == root)
        {
            Logger.Error("请在RowingLevel场景下执行");
            return;
        }

        // A forced export ignores the timestamp check.
        if (!isForceExport && !IsFileChanged())
        {
            Logger.Error("地图文件无改变");
            return;
        }

        MapRandom[] maps = root.GetComponentsInChildren<MapRandom>();
        for (int i = 0; maps != null && i < maps.Length; i++)
        {
            Export(maps[i]);
        }

        // Runs even if single maps failed, because Export logs its own exceptions instead of
        // throwing.
        RefreshFileInfo();
        Debug.LogError("地图信息导出成功");
    }

    /// <summary>
    /// Writes one XML per MapRandom, named after the GameObject. The loader reads
    /// "PreloadingData/Level" plus the level id, so maps must be named Level&lt;id&gt; to be found.
    /// </summary>
    static void Export(MapRandom map)
    {
        try
        {
            LTExportMapData data = new LTExportMapData();
            data.Initalize();

            MapContentArr[] scenes = map.mapContentArrList;
            for (int i = 0; scenes != null && i < scenes.Length; i++)
            {
                Export(scenes[i], data);
            }

            DataSerializeManager.SaveToFile("Assets/Resources/PreloadingData/" + map.name + ".xml", data);
        }
        catch (Exception ex)
        {
            Logger.Exception(ex);
        }
    }

    static void Export(MapContentArr scene, LTExportMapData data)
    {
        int sceneId = scene.SceneID;
        MapContent[] contents = scene.mapContents;
        for (int i = 0; contents != null && i < contents.Length; i++)
        {
            Export(sceneId, contents[i], data);
        }
    }

    static void Export(int sceneId, MapContent content, LTExportMapData data)
    {
        switch (content.type)
        {
            case MapType.FIXED:
                Export_Fixed(sceneId, content, data);
                break;
            case MapType.NOT_COLLECT:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// decorationID and obstacleID are 1-based and 0 means none. For example, decorationID 2 reads
    /// builds[1].
    /// </summary>
    static void Export_Fixed(int sceneId, MapContent content, LTExportMapData data)
    {
        SegmentSequence sequence = __ReadSegment(sceneId, content.mapID);

        // An out-of-range decoration id skips this content entirely, including its obstacles and
        // enemies.
        if (content.decorationID > 0 && content.decorationID > sequence.builds.Length)
        {
            Logger.Error("sceneId = {0}, mapId = {1}, decorationID = {2}", sceneId, content.mapID, content.decorationID);
        }
        else
        {
            BuildInfoData[] builds = content.decorationID > 0 ? sequence.builds[content.decorationID - 1].buildList : null;
            // Buildings are counted before the obstacle id is checked, so they are kept even when
            // the obstacle id is rejected.
            data.CalculateBuild(builds);

            if (content.obstacleID > 0 && content.obstacleID > sequence.obstacles.Length)
            {
                Logger.Error("sceneId = {0}, mapId = {1}, obstacleId = {2}", sceneId, content.mapID, content.obstacleID);
            }
            else
            {
                ObstacleGroupData obstacle = content.obstacleID > 0 ? sequence.obstacles[content.obstacleID - 1] : null;
                if (null == obstacle) return;
                data.CalculateObstacle(obstacle != null ? obstacle.obstacleInfoList : null);
                data.CalcuateEnemy(obstacle.airEnemys, obstacle.walkerDataArray, obstacle.enemys);
            }
        }
    }

    /// <summary>
    /// Loads the segment named from scene and road id, e.g. scene 1, road 4 gives "Road_1_4".
    /// Returns null after logging if the segment is missing or is not a SegmentSequence.
    /// </summary>
    static SegmentSequence __ReadSegment(int sceneID, int roadID)
    {
        string roadName = "Road_" + sceneID + "_" + roadID;
        Segment seg = AssetManager.LoadRoadSystemSegment(roadName);
        if (seg == null)
        {
            Logger.Error(roadName + "不存在");
            return null;
        }

        SegmentSequence sequenceData = seg as SegmentSequence;
        if (null == sequenceData)
        {
            Logger.Error(roadName + "类型与SegmentSequence类型不匹配");
            return null;
        }
        return sequenceData;
    }
}
