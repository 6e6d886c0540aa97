/*
 * Runs a level's lifecycle: it sets the level up, counts enemy kills against the level's
 * collection targets, and ends the level with a win or fail sequence. Initialize takes its data
 * from GameControl when isRunFromGame is set, otherwise from LevelManager, and with neither it
 * disables the component. KillEnemy feeds AddTarget and IsReachedTarget; meeting every target
 * clears the enemies and lays coins along the track. Update turns isLevelFinish into ShowResult,
 * which starts either the delayed win coroutine or the delayed fail coroutine, and each pauses the
 * game before showing a panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelModelManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static LevelModelManager Instance;

    public bool isLevelStart = false;
    public LevelType type;
    public int levelID;
    public bool isLevelFinish;
    public bool isComplete;
    public bool isReachedTarget;
    public LevelType preType;

    /// <summary>
    /// Gun kind applied when the level is won; only values above 0 are used, and then it is reset
    /// to -1.
    /// </summary>
    public int PreTrialGunId = -1;

    public int airEnemyLevel;
    public int airEnemyHp;

    /// <summary>
    /// Enemies killed this level, exposed read-only through TotalEnemy.
    /// </summary>
    private int totalEnemy;

    public bool IsPause;

    /// <summary>
    /// One entry per level target with its kill count, rebuilt by InitLevelInformation.
    /// </summary>
    List<LevelCollectTarget> mCollectTarget = new List<LevelCollectTarget>();

    public void Awake()
    {
        Instance = this;
    }

    public void Initialize()
    {
        airEnemyLevel = 0;
        airEnemyHp = 0;

        PreTrialGunId = -1;
        IsPause = false;

        // This mode reads the level from the XML table and builds no targets; IsReachedTarget
        // returns false here in any case.
        if (GameControl.instance.isRunFromGame)
        {
            levelID = GameControl.instance.levelId;
            LevelConfig data = null;
            List<LevelConfig> levelList = Utils.ReadXmlTest_SerializeData<LevelConfig>("data/LevelInfo");
            for (int i = 0; i < levelList.Count; i++)
            {
                if (levelList[i].levelID == levelID)
                {
                    data = levelList[i];
                    break;
                }
            }

            type = LevelType.Enemy;

            AdjustCamera(data.cameraID);
        }
        else if (LevelManager.instance != null)
        {
            isLevelFinish = false;
            isComplete = false;
            isReachedTarget = false;
            InitLevelInformation();

            type = LevelType.Enemy;
            preType = type;

            levelID = GameDataManager.getVali(G_DataType.Level, false);
            LevelData data = LevelManager.instance.GetLevelData(levelID);
            AdjustCamera(data.m_cameraID);
        }
        else
        {
            // With neither source the component is disabled, so Update stops running.
            this.enabled = false;
        }
    }

    public void StartLevelAfterTutorial()
    {
        GameDataManager.setVal(G_DataType.TargetNum, 0);
        DynamicData.UsePropTime = 0f;
        DynamicData.RunDistance = 0f;
        DynamicData.RunTime = 0f;

        Utils.ShowUITargetPanel(true);
    }

    private void AdjustCamera(int cameraId)
    {
        // Each camera entry whose id matches is applied in turn, and CameraFollow.Init runs even
        // when none match.
        List<CameraAdjustData> cameraList = Utils.ReadXmlTest_SerializeData<CameraAdjustData>("data/CameraAdjust");
        if (cameraList == null)
            return;
        for (int i = 0; i < cameraList.Count; i++)
        {
            CameraAdjustData data = cameraList[i];
            if (data.id == cameraId)
            {
                data.Deserialize(CameraFollow.Instance);
            }
        }
        CameraFollow.Instance.Init();

    }

    private void Update()
    {
        // Checked every frame. OnLevelComplete sets isComplete and both outcomes move GameState
        // off Running before their first wait, so ShowResult fires once per finish.
        if (!GameControl.instance.isRunFromGame && Master.GameState == GameState.Running)
        {
            if (!isComplete)
            {
                if (isLevelFinish)
                {
                    ShowResult();
                }
            }
        }
    }

    /// <summary>关卡失败</summary>
    public void OnLevelFail()
    {
        IsPause = true;
        Master.GameState = GameState.Pause;
        GameFailPanel.Show();
    }

    /// <summary>完成关卡</summary>
    public void ShowResult()
    {
        if (IsReachedTarget())
            OnLevelComplete();
        else
            OnLevelReset();
    }

    public void PlayFinishAni()
    {
        ShowResult();
    }

    /// <summary>是否为敌人关</summary>
    /// <returns></returns>
    public bool IsEnemyLevel()
    {
        return type == LevelType.Enemy;
    }

    public bool IsEndlessLevel()
    {
        // Level 101 is the endless level; kills there raise TotalEnemy but skip targets.
        return 101 == levelID;
    }

    /// <summary>
    /// 教学跑道101
    /// </summary>
    /// <returns></returns>
    public bool IsTutorialLevel()
    {
        // Both level 1 and the endless level 101 count as tutorial levels.
        return 1 == levelID || IsEndlessLevel();
    }

    public void SetAirEnemyProperty(int level, int hp)
    {
        // Ignored outside the endless level.
        if (!IsEndlessLevel())
            return;
        airEnemyLevel = level;
        airEnemyHp = hp;
    }

    /// <summary>玩家复活逻辑</summary>
    public void OnPlayerDie()
    {
        GameDataManager.setVal(G_DataType.GameReviveTime, 0);
        GameRevivePanel.Show();
    }

    public bool CompareTarget(LevelType levelType, int id)
    {
        return false;
    }

    public void AddLevelTargetProgress(float num = 1)
    {
        GameDataManager.addVal(G_DataType.TargetNum, 1);
    }

    /// <summary>
    /// 用于在游戏中检测玩家失败逻辑。
    /// </summary>
    public void OnLevelReset()
    {
        // Started by name, so the string must match the coroutine method's name; the same holds in
        // OnLevelComplete.
        StartCoroutine("ShowGameFailDelay");
    }

    /// <summary>
    /// 已经成功的状态
    /// </summary>
    public void Completed()
    {
        Master.GameState = GameState.LevelComplete;
        if(PlayerControl.Instance != null) PlayerControl.Instance.characterState.canControl = false;
        EndSkill();
        GameRunUI.instance.MissionComplete();
    }

    IEnumerator ShowGameFailDelay()
    {
        // Plays the failure animation with variant 1 or 2 (integer Random.Range excludes the
        // maximum), pauses, then shows the panel after 1.4 s.
        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Failed, UnityEngine.Random.Range(1, 3)));
        Master.GameState = GameState.Pause;
        yield return new WaitForSeconds(1.4f);
        GameFailPanel.Show();
    }

    void EndSkill()
    {
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.character.healthy.ResetFlash();
    }

    /// <summary>
    /// 成功关卡，切换Panel
    /// </summary>
    void OnLevelComplete()
    {
        isComplete = true;

        StartCoroutine("ShowGameFinishDelay");
    }
    IEnumerator ShowGameFinishDelay()
    {
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.characterState.canControl = false;
        Master.GameState = GameState.LevelComplete;
        GameDataManager.setVal(G_DataType.TotalRunDistance, DynamicData.RunDistance);
        // A PreTrialGunId above 0 is handed to BulletCreateUtils as the kind to change to, then
        // cleared.
        if (PreTrialGunId > 0)
        {
            BulletCreateUtils.Instance.WaitToChangeKind = PreTrialGunId;
            BulletCreateUtils.Instance.ChangeGunSuccess();
            PreTrialGunId = -1;
        }
        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Success, UnityEngine.Random.Range(1, 3)));
        IsPause = true;
        Master.GameState = GameState.Pause;
        yield return new WaitForSeconds(3.2f);
        // The target is checked again after the 3.2 s wait; if it is not met, the fail panel is
        // shown instead of the win panel.
        if (!IsReachedTarget())
        {
            OnLevelFail();
        }
        else
        {
            GameWinPanel.Show();
        }
    }

    #region 目标
    public int TotalEnemy
    {
        get { return totalEnemy; }
        private set { totalEnemy = value; }
    }

    void InitLevelInformation()
    {
        TotalEnemy = 0;

        mCollectTarget.Clear();

        LevelData data = LevelManager.instance.GetCurrentLevelData();
        for (int i = 0; i < data.m_levelTarget.Count; i++)
        {
            LevelTarget target = data.m_levelTarget[i];
            LevelCollectTarget collect = new LevelCollectTarget();
            collect.count = 0;
            collect.target = target;
            mCollectTarget.Add(collect);
        }
    }

    public void KillEnemy(EnemyBase enemy)
    {
        // Every kill is counted, including in the endless level, before the target logic is
        // skipped there.
        TotalEnemy += 1;

        if (!QualityManager.isLow)
        {
            GameObject go = LTPoolManager.Instance.Spawn("Particle", (int)Particle_EnumName.FlyToHeroCure, true);
            go.GetComponent<FlyToHeroCure>().Initalize(enemy.CenterPoint.position);
        }

        if (IsEndlessLevel())
            return;

        // Targets are matched by the enemy's pool prefab id.
        AddTarget(enemy.GetComponent<LTPoolComponent>().PrefabId);
        if (IsReachedTarget())
        {
            // Once all targets are met, enemies are cleared, the player is turned straight over 1
            // s at speed 30, and coins are laid ahead.
            isReachedTarget = true;
            LTPoolManager.Instance.Spawn("Particle", (int)Particle_EnumName.TargetReached, true);
            //完成目标时销毁所有敌人
            EnemyManager.Instance.DestoryAll();
            PlayerControl.Instance.StartFixedRotate(Quaternion.Euler(Vector3.zero), 1f);
            PlayerControl.Instance.speed = 30f;
            PlayerControl.Instance.currentSpeed = 30f;
            CreateRoadCoins();
        }
    }

    private void CreateRoadCoins()
    {
        EnemyTrackInfo enemyTrackInfo = PlayerControl.Instance.CurrentTrackInfo;
        Transform player = PlayerControl.Instance.trans;
        Transform[] points = enemyTrackInfo.curGround.trackNode;
        int segments = points.Length - 1;
        // The ray's length is the straight-line distance from the player to the ground's last
        // node.
        float sqrMaxDistance = Vector3.Distance(player.position, points[segments].position);

        Ray ray = new Ray(player.position + Vector3.up, enemyTrackInfo.moveDir);
        RaycastHit hit;
        // An obstacle hit ahead, on the Obstacle layer only, shortens the coin run to the segment
        // containing the hit point.
        if (Physics.Raycast(ray, out hit, sqrMaxDistance, 1 << LayerMask.NameToLayer("Obstacle")))
        {
            segments = Utils.GetSegment(enemyTrackInfo.curGround, hit.point, enemyTrackInfo.trackPoint.curIndex);
        }

        // One coin sits 1 unit above each node after the player's current node and before
        // segments. With curIndex 4, 10 nodes and no hit, coins go at nodes 5 to 8.
        for (int i = enemyTrackInfo.trackPoint.curIndex + 1; i < segments; i++)
        {
            GameObject go = LTPoolManager.Instance.Spawn("PickUp", (int)PickUpType.ROAD_COIN_1, true);
            go.transform.rotation = Quaternion.identity;
            go.transform.position = points[i].position + Vector3.up;
            go.SetActive(true);
            go.GetComponent<PickupSpawn>().Init(true, null);
        }
    }

    void AddTarget(int enemyId)
    {
        // Only the first target that lists the id is credited, even if several list it.
        for (int i = 0; i < mCollectTarget.Count; i++)
        {
            int[] values = mCollectTarget[i].target.m_enemyType;
            for (int j = 0; j < values.Length; j++)
            {
                if (values[j] == enemyId)
                {
                    mCollectTarget[i].count++;
                    GameRunUI.instance.ShowEnemyNum(enemyId, mCollectTarget[i].count);
                    return;
                }
            }
        }
    }

    bool IsReachedTarget()
    {
        // Run-from-game mode never reaches a target. Otherwise every target's count must meet its
        // required number, so an empty target list counts as reached.
        if (GameControl.instance.isRunFromGame)
            return false;
        else
        {
            for (int i = 0; i < mCollectTarget.Count; i++)
            {
                if (mCollectTarget[i].count < mCollectTarget[i].target.m_enemyNum)
                    return false;
            }
            return true;
        }
    }
    #endregion
}
