/*
 * Runs a simpler boss that drops in over fallTime, keeps pace with the player along a track and
 * throws obstacles on a repeating schedule. Init and SetEnemyControlPos both have to run first;
 * before Init the state is 0, which no branch of Update handles, so the boss only moves forward.
 * Each attack entry waits its interval, then every track entry of the referenced common throw data
 * becomes one pooled obstacle aimed at a lane. OnHurt counts hits rather than damage amounts.
 */
using System;
using UnityEngine;

public class CatBoss : EnemyBase
{
    //动画名称
    const string Animation_Name_Move = "move";
    const string Animation_Name_Throw = "Throw";

    const string Animation_Name_Hurt = "Hurt";

    //动画引用
    public Animation bossAni;

    public Transform start;

    //控制掉落的高度和抛起的高度
    public float startHeight;
    public float endHeight;

    public float fallTime;

    //抛出的障碍物配置
    public int bombID;
    public int bellID;

    //运行状态数据
    //当前boss所处的状态
    //计算掉落的参数
    //当前执行攻击的时间
    //运行方向的轨道数据
    int curState;


    /// <summary>
    /// Times the fall first and then the wait before each throw, reset to 0 at each switch.
    /// </summary>
    float curTime;

    EnemyTrackInfo trackInfo;


    //boss攻击
    BossCallInterval[] attackData;

    int trackId;

    int HP;

    /// <summary>
    /// Index into attackData that wraps to 0 after the last entry.
    /// </summary>
    int curAttackIndex;

    /// <summary>
    /// 初始化可控轨道中出现的猫Boss的数据
    /// </summary>
    public void Init(BossCallInterval[] attackData, int trackId, int HP)
    {
        this.attackData = attackData;
        this.trackId = trackId;
        this.HP = HP;
        curState = State_Fall;
        curTime = 0;
        Trans.position += Vector3.up * startHeight;
        curAttackIndex = 0;
        AnimationExpend.PlayAnimation(bossAni, Animation_Name_Move, true);
    }

    /// <summary>
    /// 可控轨道调用的方法
    /// </summary>
    /// <param name="trackPoint"> 该物体的轨道信息 </param>
    /// <param name="ground"> 该物体的轨道地块信息 </param>
    public void SetEnemyControlPos(TrackIndexAndOffset trackPoint, Ground ground)
    {
        trackInfo = new EnemyTrackInfo();
        trackInfo.trackPoint.curIndex = trackPoint.curIndex;
        trackInfo.trackPoint.deltaDistance = trackPoint.deltaDistance;
        trackInfo.curGround = ground;
        trackInfo.curGroundNodes = ground.trackNodes[0].nodes;

        TrackInfoUtils.UpdateInformation(trackInfo);
    }

    /// <summary>
    /// 运行逻辑和运动逻辑
    /// </summary>
    void Update()
    {
        if (Master.GameState == GameState.Running)
        {
            if (curState == State_Fall)
            {
                // With startHeight 8, endHeight 2 and fallTime 1.5 the drop is 4 units per second,
                // with the last frame clipped so the total is exactly 6.
                float fallDeltaTime = curTime + Time.deltaTime <= fallTime ? Time.deltaTime : fallTime - curTime;
                curTime += Time.deltaTime;



                //坠落进来的速度会根据坠落高度和坠落时间改变
                float fallDeltaHeight = (startHeight - endHeight) * fallDeltaTime / fallTime;

                Trans.position -= Vector3.up * fallDeltaHeight;

                if (curTime >= fallTime)
                {
                    curTime = 0;
                    curState = State_Throw;

                }
            }
            else if (curState == State_Throw)
            {
                // An empty attackData leaves the boss throwing nothing.
                if (curAttackIndex < attackData.Length)
                {
                    if (curTime < attackData[curAttackIndex].interval)
                    {
                        curTime += Time.deltaTime;
                    }
                    else
                    {
                        // One throw animation covers every obstacle in the entry, and all of them
                        // spawn in the same frame.
                        AnimationExpend.PlayAnimation(bossAni, Animation_Name_Throw, false);

                        CommonBossThrowData throwData = BossDataManager.Instance.commonThrowData[attackData[curAttackIndex].id];

                        for (int i = 0; i < throwData.trackData.Length; i++)
                        {
                            CreateObstacle(throwData.trackData[i]);
                        }
                        curTime = 0;
                        curAttackIndex++;
                        if (curAttackIndex >= attackData.Length) curAttackIndex = 0;
                    }


                }
            }

            // Runs in every state, so the boss keeps the player's pace during the fall as well.
            Trans.position += TrackInfoUtils.MoveForward(trackInfo, PlayerControl.Instance.running.MoveDeltaDistance);

            if (!bossAni.isPlaying) AnimationExpend.PlayAnimation(bossAni, Animation_Name_Move, true);
        }
    }

    void CreateObstacle(CommonBossThrowTrackData trackData)
    {
        // 雷管 spawns bombID and every other throw type spawns bellID.
        int obstacleID = trackData.throwType == CommonBossThrowType.雷管 ? bombID : bellID;
        GameObject obs = LTPoolManager.Instance.Spawn("Enemy", obstacleID);
        obs.transform.position = start.position;
        obs.SetActive(true);

        EnemyTrackInfo info = new EnemyTrackInfo();
        // The end point is found by advancing this new cursor, leaving trackInfo in place.
        info.Clone(trackInfo);
        Vector3 endPoint = GetThrowEndPoint(trackData, info);

        EnemyAttackBoss attack = obs.GetComponent<EnemyAttackBoss>();

        attack.Init(this, info, trackData.runSpeed, trackData.startSpeed, trackData.duration, (int)trackData.trackType, endPoint);
    }

    Vector3 GetThrowEndPoint(CommonBossThrowTrackData data, EnemyTrackInfo info)
    {
        Vector3 endPos = transform.position - Vector3.up * endHeight;

        endPos += TrackInfoUtils.Move(info, data.distance);
        // The sideways offset is road width times the lane difference: with roadWidth 2, lane 0
        // and trackId 1 it is 2 units to the left.
        endPos += Quaternion.LookRotation(info.moveDir) * Vector3.right * info.curGround.roadWidth * ((int)data.trackType - trackId);

        return endPos;
    }

    #region override
    public override void OnHurt(int damage, Vector3 hurtDir)
    {
        if (HP > 0)
        {
            // Each hit removes one HP whatever the damage, so HP 3 takes three hits; the last one
            // despawns the boss with an argument of 3, resets the ground type and reports the
            // kill.
            if ((HP = HP - 1) == 0)
            {
                LTPoolManager.Instance.Despawn(gameObject, 3);
                GroundManager.instance.groundType = GroundType.Normal;
                AnimationExpend.PlayAnimation(bossAni, Animation_Name_Hurt, false);
                LevelModelManager.Instance.KillEnemy(this);
            }
        }
    }

    public override bool CheckDead()
    {
        return HP <= 0;
    }

    #endregion

    #region Const Data
    const int State_Fall = 1;
    const int State_Throw = 2;
    #endregion
}

/// <summary>
/// Holds a local position, rotation and scale as one serializable record.
/// </summary>
[Serializable]
public class CatchObstacleInfo
{
    public Vector3 localPosition;
    public Vector3 localRotation;
    public Vector3 localScale;
}
