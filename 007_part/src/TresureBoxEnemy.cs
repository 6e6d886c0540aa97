/*
 * Drives a pooled treasure-chest enemy through a per-frame state machine run from LateUpdate. Init
 * starts either a Bezier flight, which ends through the OnFinished callback, or a straight fall.
 * The fall lands into either a sideways Line move or an Enter move, and both end in running along
 * the track, optionally after closing to a set distance from the player and pausing there.
 * SetEnemyControlPos supplies the two trackers, enemyTrackIn and enemyTrackOut, which the moving
 * states advance by the player's per-frame travel so the chest keeps pace with the runner. OnHurt
 * counts down hit points and drops coins; a dead chest, or one 20 units behind the player, is
 * returned to the pool on its next LateUpdate, and after lifeTime seconds a live chest flees
 * sideways.
 */
using UnityEngine;

/// <summary>
/// 宝箱敌人控制器
/// </summary>
public class TresureBoxEnemy : EnemyBase
{
    public enum EnemyMoveType
    {
        Type_None = 0,
        Type_CurveMove, // 曲线
        Type_Fall, // 掉落
        Type_Enter, // 进入
        Type_Run,   // 跑
        Type_Dead,  // 死亡
        Type_Line, // 直线移动
        Type_Escape
    };

    /// <summary>
    /// Current state; None makes LateUpdate do nothing, is set by OnDisable and is replaced by
    /// Init.
    /// </summary>
    private EnemyMoveType type = EnemyMoveType.Type_None; // 类型
    private BezierUtil curCurve;
    public GameObject boxFly;
    public GameObject boxRun;
    public GameObject umbrella;
    // 重力值
    public float gravity;
    // 进入速度
    private float enterSpeed; 
    // 跑动速度
    private float runSpeed;
    // 掉落的金币数
    public EnemyLostCoin[] lostCoin;
    /// <summary>
    /// Coin drop entry chosen by InitEnemyLostCoin for the level passed to Init; it stays null when
    /// no entry matches, and OnHurt reads it without a check.
    /// </summary>
    private EnemyLostCoin curLostCoin;
    // 当前时间
    private float curTime;
    // 初始速度
    private float startSpeed; 
    // 赛道id
    private int trackId;
    // 进来朝向的赛道信息
    public EnemyTrackInfo enemyTrackIn;
    // 出去朝向的赛道信息
    public EnemyTrackInfo enemyTrackOut;
    // 方向类型
    private EnemyControl.EnemyDirType dirType;
    // 目标偏移距离
    private float shiftTarget;
    // 目标距离
    private float disTarget;
    // 当前偏移
    private float shift;
    // 是否看着角色
    public bool lookPlayer = true;
    // 初始化
    private Vector3 initPos;
    // 矫正位置
    private Vector3 prePos;
    // 血量
    private int curHP;
    // 总偏移距离
    private float totalShift;
    // 滞留距离
    private float stillDis;
    // 滞留时间
    private float stillTime;
    // 滞留速度
    private float stillSpeed;
    // 是否滞留状态
    private bool isStillState;
    // 滞留移动距离
    private float stillMoveDis;
    // 主角在前面
    private bool isStillFront;
    // 滞留时间
    private float curStillTime;
    // 逃跑速度
    public float escapeSpeed = 30f;
    // 存活时间
    private float lifeTime;
    // 当前存活时间
    private float curLifeTime;

    /// <summary>
    /// 飞行动画
    /// </summary>
    private Animation boxFlyAni;

    /// <summary>
    /// 跑动动画
    /// </summary>
    private Animation boxGroundAni;

    // 当前距离
    private float curDistance;
    // 总距离
    private float totalDistance;
    // 当前高度
    private float curHeight;
    // 总高度
    private float totalHeight;
    // 出去的插值方向
    private Vector3 tmpLerpOutDir;
    // 进来的插值方向
    private Vector3 tmpLerpInDir;

    /// <summary>
    /// Makes sure a BezierUtil exists on this object for curve flights and caches the flying and
    /// running animations, so boxFly and boxRun must be assigned before Awake.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        curCurve = GetComponent<BezierUtil>();
        if(curCurve == null)
            curCurve = gameObject.AddComponent<BezierUtil>();
        boxFlyAni = boxFly.GetComponent<Animation>();
        boxGroundAni = boxRun.GetComponentInChildren<Animation>();
    }
	
    // 绘图
    void OnDrawGizmosSelected()
    {
        // Draws the curve relative to initPos only while active and in a moving state, since
        // initPos is only set by Init.
        if (gameObject.activeSelf && type != EnemyMoveType.Type_None)
        {
            curCurve.OnDrawGizmosSelectedInPlayingMode(initPos, Quaternion.LookRotation(transform.forward));
        }
    }

    // 初始化
    public void Init(BezierData curveData, float enterSpeed, float runSpeed, int trackId, EnemyControl.EnemyDirType dirType,
        float shiftTarget, float disTarget, float shift, float height, float distance, int level, int HP, bool lookPlayer,float duration)
    {
        // Init must run before the chest updates, and the trackers still come from
        // SetEnemyControlPos. totalShift, the sideways distance the Line state covers, is shift
        // minus shiftTarget: shift 3 and shiftTarget 1 give 2, so the offset slides from 3 to 1.
        this.shiftTarget = shiftTarget;
        this.disTarget = disTarget;
        this.shift = shift;
        this.totalHeight = height;
        this.totalDistance = distance;
        this.lookPlayer = lookPlayer;
        this.lifeTime = duration;
        curLifeTime = 0f;
        // 总偏移距离
        totalShift = shift - shiftTarget;
        // 初始化
        this.initPos = transform.position;
        // prePos starts at initPos so the smoothing lerp in the curve state begins with no lag.
        this.prePos = initPos;
        // 曲线
        if (curveData != null)
        {
            // 曲线
            curveData.TransformBezierUtil(curCurve);
             // 设置曲线完成回调
            curCurve.OnFinished(OnFinished);
            // 第一段为固定曲线
            type = EnemyMoveType.Type_CurveMove;
            // Puts the chest at the curve's start point, taken in local space, rotated by the
            // current rotation and offset from the spawn position, so the first frame shows no
            // jump.
            transform.position = Trans.rotation * curCurve.GetPointAtDistance(0)+initPos;
            // 飞行的宝箱
            boxFly.SetActive(true);
            boxRun.SetActive(false);
            umbrella.SetActive(true);
        }
        else // 下落
        {
            // Without a curve the chest falls from rest and shows the running model from the
            // start.
            type = EnemyMoveType.Type_Fall;
            // 初始速度为0
            startSpeed = 0f;
            // 高度
            curHeight = 0f;
            boxFly.SetActive(false);
            boxRun.SetActive(true);
            AnimationExpend.PlayAnimation(boxGroundAni, boxGroundAni.clip.name, true, false);
            umbrella.SetActive(false);
        }

        this.enterSpeed = enterSpeed;
        this.runSpeed = runSpeed;
        this.trackId = trackId;
        this.dirType = dirType;
        curTime = 0f;
        curHP = HP;

        if (MusicManager.instance) MusicManager.instance.PlayEnemyEnterByIndex(0);
        // 初始化掉落信息
        curLostCoin = InitEnemyLostCoin(level);
        // Init always clears the still behaviour, so SetStillState has to be called after Init.
        isStillState = false;
    }

    // 设置滞留状态
    public void SetStillState(float stillDis, float stillSpeed, float stillTime)
    {
        // Turns on the close-then-pause behaviour; the distance to cover is only computed when the
        // Enter state hands over to Run.
        isStillState = true;
        this.stillDis = stillDis;
        this.stillSpeed = stillSpeed;
        this.stillTime = stillTime;
    }

    // 初始化敌人掉落
    private EnemyLostCoin InitEnemyLostCoin(int level)
    {
        // Returns the first entry whose level matches, or null when none does.
        for (int i = 0; i < lostCoin.Length; i++)
        {
            if (lostCoin[i].level == level)
            {
                return lostCoin[i];
            }
        }
        return null;
    }

    // 设置位置
    public void SetEnemyControlPos(TrackIndexAndOffset trackPointIn, 
        TrackIndexAndOffset trackPointOut, Ground ground)
    {
        // Builds fresh trackers for the entry and exit positions on the first node list of the
        // same ground, then lets TrackInfoUtils fill in their derived data.
        enemyTrackIn = new EnemyTrackInfo();
        enemyTrackIn.trackPoint.curIndex = trackPointIn.curIndex;
        enemyTrackIn.trackPoint.deltaDistance = trackPointIn.deltaDistance;
        enemyTrackIn.curGround = ground;
        enemyTrackIn.curGroundNodes = ground.trackNodes[0].nodes;
        TrackInfoUtils.UpdateInformation(enemyTrackIn);
        enemyTrackOut = new EnemyTrackInfo();
        enemyTrackOut.trackPoint.curIndex = trackPointOut.curIndex;
        enemyTrackOut.trackPoint.deltaDistance = trackPointOut.deltaDistance;
        enemyTrackOut.curGround = ground;
        enemyTrackOut.curGroundNodes = ground.trackNodes[0].nodes;
        TrackInfoUtils.UpdateInformation(enemyTrackOut);
    }

    // 当完成时
    private void OnFinished(BezierUtil bezier)
    {
        // Curve-finished callback registered in Init; it starts the fall from rest at zero height,
        // the same setup Init uses when there is no curve.
        type = EnemyMoveType.Type_Fall;
        // 初始速度为0
        startSpeed = 0f;
        // 高度
        curHeight = 0f;
        boxFly.SetActive(false);
        boxRun.SetActive(true);
        AnimationExpend.PlayAnimation(boxGroundAni, boxGroundAni.clip.name, true, false);
        umbrella.SetActive(false);
    }

    private void OnDisable()
    {
        // Stops updates while the pooled object is disabled, until the next Init.
        type = EnemyMoveType.Type_None;
    }
	
    void LateUpdate()
    {
        // Nothing moves outside the Running game state or before Init.
        if (type == EnemyMoveType.Type_None || Master.GameState != GameState.Running) return;
        // Recycling is checked before any movement, so a chest killed in OnHurt is removed on the
        // next frame.
        if (CheckRecycle())
        {
            Recycle();
        }
        else
        {
            //当敌人到达生命时长后，进入逃跑状态
            curLifeTime += Time.deltaTime;
            // SetEscapeState refuses while dead or in the Line state, so the switch is retried
            // each frame until it takes.
            if (curLifeTime > lifeTime && type!=EnemyMoveType.Type_Escape)
            {
                SetEscapeState();
            }

            // Both directions are sampled once per frame for every state; enemyTrackIn must
            // already be set here.
            tmpLerpOutDir = enemyTrackOut == null ? Vector3.zero : TrackInfoUtils.GetDirectionLerp(enemyTrackOut);
            tmpLerpInDir = TrackInfoUtils.GetDirectionLerp(enemyTrackIn);

            if (Master.GameState == GameState.Running)
            {
                // 曲线移动
                if (type == EnemyMoveType.Type_CurveMove)
                {
                    // curTime in seconds is passed straight as the curve distance argument.
                    curTime += Time.deltaTime;
                    // 获取曲线方向
                    Vector3 moveDirection = curCurve.GetPointAtDistance(curTime);
                    // 移动
                    initPos += TrackInfoUtils.MoveForward(enemyTrackOut, PlayerControl.Instance.running.MoveDeltaDistance);
                    // initPos follows the player's travel along the exit track, and prePos closes
                    // deltaTime*10 of the gap each frame, about a sixth at 60 fps, smoothing the
                    // base that the curve offset is added to.
                    prePos = Vector3.Lerp(prePos, initPos, Time.deltaTime * 10);
                    // 朝向速度方向
                    Trans.forward = tmpLerpOutDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                    // 移动位置
                    Trans.position = Trans.rotation * moveDirection + prePos;
                    // 移动
                    TrackInfoUtils.MoveForward(enemyTrackIn,PlayerControl.Instance.running.MoveDeltaDistance);
                }
                // 下落
                else if (type == EnemyMoveType.Type_Fall)
                {
                    // 速度 = （初速度 + 加速度 * 时间）* 时间 + (加速度 * 时间^2) / 2
                    float speed = startSpeed * Time.deltaTime + gravity * Mathf.Pow(Time.deltaTime, 2) / 2;
                    // 进行速度叠加,2次速度计算导致不稳定
                    startSpeed += gravity * Time.deltaTime;
                    // 当前高度
                    curHeight += speed;
                    // 当前高度大于等于总高度时
                    if (curHeight >= totalHeight)
                    {
                        // 矫正位置
                        Trans.position += Vector3.down * (speed + totalHeight - curHeight);
                        // Each fall frame moves down v*dt + g*dt²/2 and then adds g*dt to v. On
                        // landing the step is cut to the height that was left: with totalHeight 5,
                        // curHeight 4.9 and a step of 0.3, curHeight becomes 5.2 and the chest
                        // drops only 0.3 + 5 - 5.2 = 0.1. The distance counter restarts for the
                        // next state, which is Line when a target offset is set and Enter
                        // otherwise.
                        curDistance = 0;
                        // 如果目标偏移距离不为0时
                        if (shiftTarget != 0)
                            type = EnemyMoveType.Type_Line;
                        else
                            type = EnemyMoveType.Type_Enter;
                    }
                    else
                    {
                        // Y轴向下
                        Trans.position += Vector3.down * speed;
                    }
                }
                // 直线移动
                else if (type == EnemyMoveType.Type_Line)
                {
                    // 距离比
                    float curRate = curDistance / disTarget;
                    // 当前距离
                    curDistance += enterSpeed * Time.deltaTime;
                    // disTarget must be nonzero or the rate divisions become NaN or infinity.
                    if (curDistance >= disTarget)
                    {
                        // Clamping makes the last step end exactly at disTarget, so the exit
                        // tracker has moved back by the full totalDistance and the offset lands on
                        // shiftTarget.
                        curDistance = disTarget;
                        type = EnemyMoveType.Type_Run;
                    }
                    // 距离变化比
                    float addRate = curDistance / disTarget - curRate;
                    // 移动
                    TrackInfoUtils.MoveForward(enemyTrackOut, PlayerControl.Instance.running.MoveDeltaDistance);
                    // 移动
                    TrackInfoUtils.Move(enemyTrackOut, -totalDistance * addRate);;
 
                    // Position is the exit tracker's point plus a sideways offset of lane trackId
                    // times road width plus an offset sliding linearly from shift to shiftTarget.
                    // Each frame the tracker follows the player and then moves back by
                    // totalDistance times this frame's fraction: disTarget 10, enterSpeed 5 and
                    // deltaTime 0.1 give a fraction of 0.05.
                    Trans.position = enemyTrackOut.start + enemyTrackOut.moveDir * enemyTrackOut.trackPoint.deltaDistance +
                         Quaternion.LookRotation(tmpLerpOutDir) * Vector3.right * (enemyTrackOut.curGround.roadWidth * trackId + shift - totalShift * curDistance / disTarget);
         
                    // With lookPlayer the chest faces back along the exit track; otherwise it
                    // faces its final lane point on the entry track.
                    if (lookPlayer)
                    {
                        // 反向移动时看着后面
                        Trans.forward = -tmpLerpOutDir;
                    }
                    else
                    {
                        Vector3 targetPos = enemyTrackIn.start + enemyTrackIn.moveDir * enemyTrackIn.trackPoint.deltaDistance +
                         Quaternion.LookRotation(tmpLerpInDir) * Vector3.right * (enemyTrackIn.curGround.roadWidth * trackId + shiftTarget);

                        Trans.forward = (targetPos - Trans.position).normalized;
                    }
                }
                // 进入到赛道中
                else if (type == EnemyMoveType.Type_Enter)
                {
                    // 距离比
                    float curRate = Mathf.Abs(totalDistance) > 0 ? 1- curDistance / Mathf.Abs(totalDistance) : 0;
                    // curRate and curRateEnd are the share of |totalDistance| still left before
                    // and after this step; both are 0 when totalDistance is 0, and Enter then ends
                    // on its first frame.
                    float moveDistance = enterSpeed * Time.deltaTime;
                    curDistance += moveDistance;
                    if (curDistance >= Mathf.Abs(totalDistance))
                    {
                        // The last step is trimmed to what is left: |totalDistance| 10, 9.8
                        // covered and a step of 0.5 leave a step of 0.2.
                        moveDistance -= (curDistance - Mathf.Abs(totalDistance));
                        curDistance = Mathf.Abs(totalDistance);
                        type = EnemyMoveType.Type_Run;
                    }
                    // 距离比
                    float curRateEnd = Mathf.Abs(totalDistance) > 0 ? 1 - curDistance / Mathf.Abs(totalDistance) : 0;

                    // Both trackers follow the player's travel so the chest keeps pace; the exit
                    // tracker then moves back for positive totalDistance or forward otherwise, by
                    // the chest's own step.
                    float moveDistanceTmp = PlayerControl.Instance.running.MoveDeltaDistance;
                    TrackInfoUtils.MoveForward(enemyTrackIn, moveDistanceTmp);
                    Trans.position += TrackInfoUtils.MoveForward(enemyTrackOut, moveDistanceTmp);
                    Trans.position += totalDistance > 0 ? 
                        TrackInfoUtils.MoveBack(enemyTrackOut, moveDistance) :
                        TrackInfoUtils.MoveForward(enemyTrackOut, moveDistance);
                    // Sideways move of shift times the share covered this frame, so the steps add
                    // up to shift over the whole entry.
                    Trans.position += Quaternion.LookRotation(-tmpLerpOutDir) * Vector3.right * shift * (curRate - curRateEnd);
                    // 主角无法移动时，是障碍物
                    if (enterSpeed == 0 && shift != 0)
                        Trans.LookAt(PlayerControl.Instance.trans);
                    else
                    {
                        if (lookPlayer)
                        {
                            Trans.forward = tmpLerpOutDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                        }
                        else
                        {
                            Vector3 targetPos = enemyTrackIn.start + tmpLerpInDir * enemyTrackIn.trackPoint.deltaDistance +
                         Quaternion.LookRotation(tmpLerpInDir) * Vector3.right  * enemyTrackIn.curGround.roadWidth  * trackId;

                            // Faces along the entry track while the lane point still lies ahead in
                            // the entry direction, flipped when totalDistance is negative, and
                            // faces the point itself once it is not ahead.
                            if (Vector3.Dot(tmpLerpInDir * ((totalDistance < 0) ? -1 : 1), targetPos - Trans.position) > 0)
                            {
                                Trans.forward = tmpLerpInDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                            }
                            else
                            {
                                Trans.forward = (targetPos - Trans.position).normalized;
                            }
                        }
                    }

                    // 如果是滞留敌人
                    if (isStillState && type == EnemyMoveType.Type_Run)
                    {
                        // 移动到指定位置的距离
                        stillMoveDis = enemyTrackIn - PlayerControl.Instance.CurrentTrackInfo - stillDis;
                        // 主角在前面
                        isStillFront = stillMoveDis > 0;
                        // stillMoveDis is enemyTrackIn minus the player's track info minus
                        // stillDis; a positive value sets isStillFront so Run moves the chest
                        // back, a negative one makes it move forward, and only the size is kept.
                        // curStillTime restarts for the pause.
                        if (stillMoveDis < 0) stillMoveDis = -stillMoveDis;
                        curStillTime = 0;
                    }
                }
                // 赛道移动
                else if (type == EnemyMoveType.Type_Run)
                {
                    // 滞留
                    if (isStillState)
                    {
                        // Still phase: first close the gap at stillSpeed, then wait stillTime
                        // seconds, then switch to normal running on later frames.
                        if (stillMoveDis > 0)
                        {
                            // The step is capped at the remaining gap: 0.3 left with a step of 0.5
                            // moves only 0.3, after which the counter goes negative and the wait
                            // begins.
                            float moveDis = (stillMoveDis - (stillSpeed * Time.deltaTime)) >= 0 ? 
                                stillSpeed * Time.deltaTime : stillMoveDis;
                            stillMoveDis -= stillSpeed * Time.deltaTime;
                            if (isStillFront) Trans.position += TrackInfoUtils.MoveBack(enemyTrackIn, moveDis);
                            else  Trans.position += TrackInfoUtils.MoveForward(enemyTrackIn, moveDis);
                        }
                        else
                        {
                            if (curStillTime < stillTime) curStillTime += Time.deltaTime;
                            else isStillState = false;
                        }
                        // During the still phase the chest also follows the player's travel, and
                        // the return skips normal running for this frame.
                        Trans.position += TrackInfoUtils.MoveForward(enemyTrackIn, PlayerControl.Instance.running.MoveDeltaDistance);
                        Trans.forward = tmpLerpInDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                        return;
                    }

                    // Normal running moves runSpeed per second along the entry track, backward and
                    // facing back when set opposite to the player.
                    if (dirType == EnemyControl.EnemyDirType.与主角反向)
                    {
                        Trans.position += TrackInfoUtils.Move(enemyTrackIn, -runSpeed * Time.deltaTime);
                        // 反向移动时看着后面
                        Trans.forward = -tmpLerpInDir;
                    }
                    else
                    {
                        Trans.position += TrackInfoUtils.Move(enemyTrackIn, runSpeed * Time.deltaTime);
                        Trans.forward = tmpLerpInDir;
                    }
                }
                // 死亡状态
                else if (type == EnemyMoveType.Type_Dead)
                {

                }
                // 逃跑状态
                else if (type == EnemyMoveType.Type_Escape)
                {
                    // Escape keeps the sideways heading chosen in SetEscapeState.
                    Trans.position += Trans.forward * Time.deltaTime * escapeSpeed;
                }
            }
        }
    }

    /// <summary>
    /// 设置逃跑状态
    /// </summary>
    public override void SetEscapeState()
    {
        //死亡、直线移动状态下和已经在逃跑中不改变状态
        if (CheckDead() || type == EnemyMoveType.Type_Line || type == EnemyMoveType.Type_Escape)
            return;

        //持有轨道信息
        EnemyTrackInfo enemyTrack = type == EnemyMoveType.Type_Run ? enemyTrackIn : enemyTrackOut;

        //设置方向
        Vector3 escapeDirVec = Quaternion.LookRotation(TrackInfoUtils.GetDirectionLerp(enemyTrack)) * Vector3.right;
        // 左边
        if (trackId == -1)
        {
            // Escape heads sideways along the right vector of the track direction, taken from the
            // entry tracker while running and the exit tracker otherwise: lane -1 uses the negated
            // vector, lane 1 the vector itself, and any other lane picks a side at random, since
            // Random.Range(0, 2) returns 0 or 1.
            Trans.forward = -escapeDirVec;
        }
        else if (trackId == 1)
        {
            Trans.forward = escapeDirVec;
        }
        else
        {
            Trans.forward = escapeDirVec * (Random.Range(0, 2) == 1 ? 1 : -1);
        }
        type = EnemyMoveType.Type_Escape;
    }

    // 回收
    void Recycle()
    {
        // Unregisters from the enemy manager before handing the object back to the pool with no
        // delay.
        EnemyManager.Instance.RemoveEnemy(this);
        LTPoolManager.Instance.Despawn(this.gameObject,0f);
    }

    // 检测是否可以回收
    bool CheckRecycle()
    {
        // Recycles when dead or when either tracker has lost its ground, with absent trackers
        // passing the check; otherwise only once the chest is at least 20 units behind the player,
        // measured along the player's facing.
        if (!CheckDead() && (enemyTrackOut == null || enemyTrackOut.curGround != null)
            && (enemyTrackIn == null || enemyTrackIn.curGround != null)) 
            return Vector3.Dot(PlayerControl.Instance.trans.forward, Trans.position - PlayerControl.Instance.trans.position) <= -20f;
        return true;
    }

    /**
    * 当受伤时
    */
    public override void OnHurt(int damage,Vector3 hurtDir)
    {
        // Each hit removes one hit point whatever the damage, the chest dies only when the count
        // reaches exactly zero, and coins drop on every hit taken while alive.
        if (!CheckDead())
        {
            // 开始死亡动作
            if (--curHP == 0)
            {
                // 死亡
                type = EnemyMoveType.Type_Dead;
                // 反方向飞行
                if (type == EnemyMoveType.Type_Run)
                {
                    Trans.forward = -TrackInfoUtils.GetDirectionLerp(enemyTrackIn);
                }
                else
                {
                    Trans.forward = enemyTrackOut == null ? -TrackInfoUtils.GetDirectionLerp(enemyTrackIn) : -TrackInfoUtils.GetDirectionLerp(enemyTrackOut);;
                }
                // 飞行的宝箱
                boxFly.SetActive(true);
                boxRun.SetActive(false);
            }

            // 设置掉落
            int number = Random.Range(curLostCoin.minCount, curLostCoin.maxCount + 1);
            // Random.Range with ints excludes its upper bound, so the +1 makes maxCount reachable:
            // min 2 and max 4 drop 2, 3 or 4 pickups, each placed one unit above the chest with
            // its fly effect started.
            for (int i = 0; i < number; i++)
            {
                GameObject chest = LTPoolManager.Instance.Spawn("PickUp", 1, true);
                chest.transform.rotation = Quaternion.identity;
                chest.transform.position = Trans.position + Vector3.up;
                chest.SetActive(true);
                PickupSpawn ps = chest.GetComponent<PickupSpawn>();
                ps.Init(true);
                ps.coinFlyEffect.ShowCoinEffect(Trans.position + Vector3.up);
            }
        }
    }

    // 是否死亡
    public override bool CheckDead()
    {
        // Death is only the Dead state, so CheckRecycle and SetEscapeState react to it at once.
        return type == EnemyMoveType.Type_Dead;
    }

    // 是否可以射击
    public  override bool CanShoot()
    {
        // The chest can be shot in every state.
        return true;
    }
}
