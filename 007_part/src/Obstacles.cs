/*
 * Shows one obstacle variant and one building variant under a track piece and hands the piece back
 * to AssetManager when it is released. SetObstacleID takes 1-based indices and starts a coroutine
 * that hides every other variant, waits one frame and then activates and fills the chosen ones.
 * OnDisableObstacle tears them down in reverse: the building is destroyed and the obstacle group
 * is put back, or, if no group was shown, OnPutbackObstaclesObstacleOver finishes at once. The
 * isInDisable flag keeps a second release from running until the next setup has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacles : MonoBehaviour
{
    public int ID;
    public int buildId;

    public GameObject[] obstacle;
    public GameObject[] build;

    private ObstacleGroup obstacleGroup;
    private BuildGroup buildGroup;

    private bool isInDisable = false;

    /// <summary>
    /// Shifts both indices to 0-based, so passing 0 gives -1 and leaves that kind of variant
    /// hidden, because the range checks in SetActive then fail.
    /// </summary>
    public void SetObstacleID(int obstacleId, int buildId)
    {
        ID = obstacleId - 1;
        this.buildId = buildId - 1;
        // Started by name, so the coroutine can be stopped by that string.
        StartCoroutine("SetActive");
    }

    private IEnumerator SetActive()
    {
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null && obstacle[i].activeSelf && i != ID)
            {
                obstacle[i].SetActive(false);
            }
        }
        for (int i = 0; i < build.Length; i++)
        {
            if (build[i] != null && build[i].activeSelf && i != buildId)
            {
                build[i].SetActive(false);
            }
        }
        // Waits one frame between hiding the old variants and showing the new one.
        yield return 1;
        if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
        {
            obstacle[ID].SetActive(true);
            obstacleGroup = obstacle[ID].GetComponent<ObstacleGroup>();
            // Obstacles are laid out only while a player exists and the level is not complete.
            if (obstacleGroup != null && PlayerControl.Instance != null && Master.GameState != GameState.LevelComplete)
            {
                obstacleGroup.ShowObstacles();
            }
        }
        if (buildId >= 0 && buildId < build.Length && build[buildId] != null)
        {
            build[buildId].SetActive(true);
            buildGroup = build[buildId].GetComponent<BuildGroup>();
            if (buildGroup != null)
            {
                if (RoadBakingReceiver.Instance != null)
                {
                    // Baking data is looked up by this object's name together with the 0-based
                    // building index.
                    buildGroup.SetRoadBakingData(RoadBakingReceiver.Instance.GetRoadBakingData(transform.name, buildId));
                }
                buildGroup.ShowBuild();
            }
        }
        // Clearing the flag here re-arms OnDisableObstacle only after the new variants are in
        // place.
        isInDisable = false;
    }

    public void OnDisableObstacle()
    {
        if (!isInDisable)
        {
            // Set before any teardown so a repeat call during the put-back does nothing.
            isInDisable = true;
            if (buildGroup != null)
            {
                buildGroup.DestroyBuild();
                buildGroup = null;
            }
            if (obstacleGroup != null)
            {
                obstacleGroup.PutbackObstacles();
                obstacleGroup = null;
            }
            else
            {
                OnPutbackObstaclesObstacleOver();
            }
        }
    }

    public void AddObstacles(PickupSpawn spawn)
    {
        if (obstacleGroup != null)
        {
            // Silently ignored when no obstacle group is active.
            obstacleGroup.AddObstacles(spawn);
        }
    }

    public void OnPutbackObstaclesObstacleOver()
    {
        if(obstacle != null && ID >= 0 && ID < obstacle.Length &&  obstacle[ID] != null)
        {
            obstacle[ID].SetActive(false);
        }
        // The second argument is passed as true whenever the piece is handed back.
        AssetManager.instance.addObject(gameObject, true);
    }

    /// <summary>
    /// For example, a piece named "Road" showing variant "Rock" yields "RoadRock"; with no valid
    /// variant it is just "Road".
    /// </summary>
    public string GetObstacleName()
    {
        if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
            return this.gameObject.name + obstacle[ID].name;
        else
            return this.gameObject.name;
    }

    // --------------------
    // 工程配置专用接口
    // --------------------

    /// <summary>
    /// 【工程专用】隐藏当前关卡组件下的所有子道具
    /// </summary>
    [ContextMenu("HideObstacles")]
    public void HideObstacles()
    {
        for (int i = 0; i < this.obstacle.Length; ++i)
        {
            if (null != this.obstacle[i])
            {
                // Each group is serialized before being hidden; every non-null entry is expected
                // to carry an ObstacleGroup.
                this.obstacle[i].GetComponent<ObstacleGroup>().SerializeObstacles();
                this.obstacle[i].SetActive(false);
            }
        }
    }

    public void HideBuilds()
    {
        for (int i = 0; i < build.Length; i++)
        {
            if (build[i] != null)
            {
                build[i].SetActive(false);
            }
        }
    }
}
