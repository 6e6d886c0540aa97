/*
 * Drives one pooled enemy through a per-frame movement state machine. Init or InitThrow picks the
 * starting EnemyMoveType: bezier flight, a vertical fall, or a ballistic throw. LateUpdate then
 * moves the enemy using two track trackers: enemyTrackOut follows where it appears and
 * enemyTrackIn follows the lane it runs on, and several states shift both by the player's
 * per-frame move distance. States usually hand off as curve, then fall, then line or enter, then
 * run, while dead and escape are entered from outside through OnHurt, DestorySelf, OnDead and
 * SetEscapeState. Hit handling, coin drops, pool recycling and the optional delayed appearance
 * effect all read the shared type field, so enemyTrackIn must be set (by SetEnemyControlPos or
 * InitThrow) before the first LateUpdate.
 */
using UnityEngine;

public class Enemy : EnemyBase
{
    public enum EnemyMoveType
    {
        /// <summary>
        /// Type_None is also set by OnDisable, which stops OnDrawGizmosSelected from drawing the
        /// curve for an inactive enemy.
        /// </summary>
        Type_None,          // 无移动类型
        Type_CurveMove,     // 曲线移动
        Type_Fall,          // 掉落
        Type_Enter,         // 进入攻击位置
        Type_Run,           // 奔跑
        Type_Dead,          // 死亡
        Type_Throw,         // 空投
        Type_Line,          // 直线移动类型
        Type_Escape,        // 落跑
    }

    public enum NPCPassType
    {
        None,
        Up,
        Left,
        Right,
    }

    private const string Ani_State_Fly = "Fly";     // 飞行动作名
    private const string Ani_State_Fall = "Fall";     // 下落动作名
    private const string Ani_State_Run = "Run";       // 跑动动作名
    private const string Ani_State_Dead = "Dead";     // 死亡动作名
    private const string Ani_State_FlyHurt = "FlyHurt"; // 飞行受伤动作名
    private const string Ani_State_GroundHurt = "GroundHurt"; // 地面受伤动作名
    private const string Ani_State_AttackLeft = "Attack_Right"; // 攻击动作
    private const string Ani_State_AttackRight = "Attack_left"; // 攻击动作
    private const string Ani_State_Angry = "Angry"; // 生气动作

    /// <summary>
    /// Selects which branch of LateUpdate runs each frame; CheckDead, CanShoot, Recycle and
    /// CheckAnimationState all read it too.
    /// </summary>
    private EnemyMoveType type;    // 当前移动类型
    private BezierUtil curCurve;    // 当前曲线
    public float gravity;   // 重力；
    public float delay = 0f;        // 延时时间
    private float enterSpeed;
    private float runSpeed;         // 跑动速度
    public float deadForwardSpeed;   // 死亡方向速度（给玩家的方向）
    public float deadHeightSpeed;    // 死亡高度方向速度（向上）
    /// <summary> 出现距离 </summary>
    public float distance = 0f;

    public UnityEngine.Animation umbrellaAni;         // 怪人雨伞动作
    public UnityEngine.Animation enemyAni;            // 怪人动作

    public GameObject effectObj;

    public UISliderBlood blood;                     // 怪物血条

    /// <summary>
    /// Per-level coin table; InitEnemyLostCoin picks the entry whose level matches, or none.
    /// </summary>
    public EnemyLostCoin[] lostCoin;                // 掉落的金币数

    [HideInInspector]
    public NPCPassType npcPassType = NPCPassType.None; // NPC 回避类型

    private EnemyLostCoin curLostCoin;              // 当前等级的掉落的金币数
    private float curTime = 0f;                     // 当前时间
    private float startSpeed;                       // 启动时速度
    private bool isChangeRoad = false;              // 是否需要变更轨道
    public float escapeSpeed = 30f;               // 落跑的速度
    /// <summary>
    /// Percent chance, compared against Random.Range(0, 100), which gives 0 to 99; so 50 gives a
    /// 50% chance, 100 or more always changes lane, and 0 or less never does.
    /// </summary>
    public int probability = 50;                    // 怪物是否需要换轨道的概率
    public float attackDistance = 20f;              // 攻击距离
    private int trackId = 0;
    public EnemyTrackInfo enemyTrackIn;           // 怪物运动轨道追踪（运动方向）
    public EnemyTrackInfo enemyTrackOut;          // 怪物运动轨道追踪（出现的方向）
    private EnemyControl.EnemyDirType dirType;   // 类型

    /// <summary>
    /// Lateral offset the enemy reaches at the end of a Type_Line entry; a zero value sends a
    /// landing enemy into Type_Enter instead.
    /// </summary>
    private float shiftTarget = 0f;                 // 目标shift偏移值
    private float disTarget = 0f;                   // 目标Distance偏移值
    private float shift = 0f;                       // 偏移值
    public bool lookPlayer = true;            // 进入时怪物是否看向主角 false 主角方向 true 朝出现方向
    private Vector3 initPos;                       // 初始点
    private Vector3 prePos;                        // 之前的位置

    private int curHP;                          // 当前怪物的血量
    private Renderer[] renderers;
    private bool isVisible = false;             // 可见

    private Vector3 deadDir = Vector3.zero;     // 死亡移动方向
    private Vector3 endPos = Vector3.zero;      // 死亡落点
    private float throwTime = 0f;      //! 落体时间
    private Vector3 throwDir = Vector3.zero; //! 落体方向
    private float throwDistance;     //! 落体左右移动的距离
    private float throwGravity;    //! 落体重力

    private CarrotBoss.EnemyCallBack _callback;

    private bool showEffect = false;         //是否有出现特效
    private bool showDelay = false;         //是否有出现前倒计时
    private float effectTime = 0f;          //特效出现时间

    private bool isAttack = false;

    private float curEffectTime;        // 当前出现时间

    /// <summary>
    /// Subtracted from the gap between enemyTrackIn and the player's track position to get the
    /// point where the enemy stops.
    /// </summary>
    private float stillDis;         // 停顿距离  提前 负数 延后 正数
    private float stillTime;        // 停顿时间
    private float stillSpeed;       // 停顿速度
    private bool isStillState = false;  // 是否开始停顿

    private float stillMoveDis;      // 移动距离
    private bool isStillFront;       // 是否前进方向

    private float curStillTime;     // 当前停顿时间

    private bool isAngry;           // 是否生气状态

    private float curDistance;      // 当前移动距离
    private float totalDistance;    // 总距离
    private float curHeight;        // 当前下落高度
    private float totalHeight;      // 总高度
    /// <summary>
    /// Set to shift - shiftTarget in Init, so the Type_Line offset shift - totalShift * fraction
    /// ends at shiftTarget when fraction reaches 1.
    /// </summary>
    private float totalShift;       // 总偏移差
    private Vector3 tmpLerpOutDir;  // 出现方向
    private Vector3 tmpLerpInDir;   // 运动方向

    public override void Awake()
    {
        base.Awake();
        // The true argument includes inactive children, so renderers are found even while the
        // model is hidden during the appearance delay.
        renderers = enemyAni.GetComponentsInChildren<Renderer>(true);
        curCurve = GetComponent<BezierUtil>();
        // Adding the component when missing means curCurve is never null later in Init, LateUpdate
        // or the gizmo drawing.
        if (curCurve == null)
            curCurve = gameObject.AddComponent<BezierUtil>();
    }

    void OnDrawGizmosSelected()
    {
        // Draws the curve only while active and in a movement state; initPos anchors the drawing
        // as it anchors the real path.
        if (gameObject.activeSelf && type != EnemyMoveType.Type_None)
        {
            curCurve.OnDrawGizmosSelectedInPlayingMode(initPos, Quaternion.LookRotation(transform.forward));
        }
    }

    // 初始化
    public void Init(BezierData curveData, float enterSpeed, float runSpeed, int trackId, EnemyControl.EnemyDirType dirType,
        float shiftTarget, float disTarget, float shift, float height, float distance, int level, int HP, bool lookPlayer, CarrotBoss.EnemyCallBack _callback = null)
    {
        // Init resets movement, HP, attack and still state, so any SetStillState call has to come
        // after it.
        this.shiftTarget = shiftTarget;
        this.disTarget = disTarget;
        this.shift = shift;
        totalHeight = height;
        totalDistance = distance;
        this.lookPlayer = lookPlayer;
        totalShift = shift - shiftTarget;

        // 是否显示特效
        if (ShowEffect(curveData, height))
        {
            umbrellaAni.gameObject.SetActive(false);
            enemyAni.gameObject.SetActive(false);
        }

        // initPos is the moving anchor; curve points are offsets rotated by the current rotation
        // and added to it.
        initPos = Trans.position;
        prePos = initPos;
        // 如果还有路线
        if (curveData != null)
        {
            // OnFinished is registered here so that the end of the curve switches the enemy into
            // Type_Fall.
            curveData.TransformBezierUtil(curCurve);
            curCurve.OnFinished(OnFinished);
            type = EnemyMoveType.Type_CurveMove;

            // 把起始点拉回原点
            Trans.position = Trans.rotation * curCurve.GetPointAtDistance(0) + initPos;
        }
        else
        {
            type = EnemyMoveType.Type_Fall;
            startSpeed = 0;
            // Lane changes are only rolled when the enemy will run, since a zero runSpeed makes
            // the condition false whatever the roll.
            isChangeRoad = (runSpeed != 0) && (Random.Range(0, 100) < probability);
            curHeight = 0f;
        }
        this.enterSpeed = enterSpeed;
        this.runSpeed = runSpeed;
        this.trackId = trackId;
        this.dirType = dirType;
        curTime = 0f;
        curHP = HP;
        isVisible = false;

        isAttack = false;

        this._callback = _callback;

        // ShowEffect gets the same arguments as above, so this branch agrees with the hiding done
        // there.
        if (!ShowEffect(curveData, height))
        {
            showEffect = false;
            showDelay = false;
            // Without an effect the models are shown at once and the proper Fly or Fall clip
            // starts immediately.
            AfterEffectEvent();
        }
        else
        {
            showEffect = true;
            showDelay = true;

            Utils.PlayParticleSystem(effectObj);
            // effectTime counts down in LateUpdate only after showDelay clears, so the particle is
            // switched off one particle length after the delay ends.
            effectTime = Utils.GetParticleLength(effectObj);

            if (MusicManager.instance) MusicManager.instance.PlayEnemyEnterByIndex(0);
        }

        blood.gameObject.SetActive(true);
        blood.init(level, curHP, HP, 0);
        curLostCoin = InitEnemyLostCoin(level);

        curEffectTime = 0f;

        isStillState = false;
    }

    /// <summary> 设置停顿状态 </summary>
    public void SetStillState(float stillDis, float stillSpeed, float stillTime)
    {
        // The still state only turns on with a positive stillSpeed; otherwise the enemy runs
        // normally after its entry.
        isStillState = stillSpeed > 0;
        this.stillDis = stillDis;
        this.stillSpeed = stillSpeed;
        this.stillTime = stillTime;
        isAngry = false;
    }

    /// <summary> 显示特效 </summary>
    private bool ShowEffect(BezierData curveData, float height)
    {
        // True only for an enemy with no curve, no fall height and an assigned effect object.
        return curveData == null && height == 0 && effectObj != null;
    }

    private void AfterEffectEvent()
    {
        enemyAni.gameObject.SetActive(true);
        //拿起雨伞
        if (type == EnemyMoveType.Type_CurveMove)
        {
            umbrellaAni.gameObject.SetActive(true);
            AnimationExpend.PlayAnimation(umbrellaAni, Ani_State_Fly, true);
            AnimationExpend.PlayAnimation(enemyAni, Ani_State_Fly, true);
        }
        else
        {
            umbrellaAni.gameObject.SetActive(false);
            AnimationExpend.PlayAnimation(enemyAni, Ani_State_Fall, true);
        }
        // Resets the smoothed anchor so curve movement does not lerp from a stale position after
        // the delay.
        prePos = initPos;
    }

    // 根据等级获得T金币数
    private EnemyLostCoin InitEnemyLostCoin(int level)
    {
        // Returns the first entry whose level matches; with no match it returns null, and OnDead
        // then drops no coins.
        for (int i = 0; i < lostCoin.Length; i++)
        {
            if (lostCoin[i].level == level)
            {
                return lostCoin[i];
            }
        }
        return null;
    }

    public void InitThrow(EnemyTrackInfo enemyTrackIn, float runSpeed, float startSpeed, float throwTime,
        int trackId, Vector3 endPos, int dir, int level, int HP, CarrotBoss.EnemyCallBack _callback = null)
    {
        showEffect = false;
        showDelay = false;

        type = EnemyMoveType.Type_Throw;
        this.enemyTrackIn = enemyTrackIn;
        this.runSpeed = runSpeed;
        this.startSpeed = startSpeed;
        this.throwTime = throwTime;
        this.trackId = trackId;
        this.endPos = endPos;
        dirType = EnemyControl.EnemyDirType.与主角反向;
        this._callback = _callback;
        curTime = 0f;
        curHP = HP;
        isVisible = false;

        isAttack = false;

        // temp is the signed vertical gap to endPos, negative when landing lower.
        float temp = Vector3.Dot(Vector3.up, endPos - Trans.position);
        // Solves s = v*t + g*t^2/2 for g: with temp -5, startSpeed 10 and throwTime 1, g = 2*(-5 -
        // 10)/1 = -30, and 10*1 - 30/2 = -5 lands exactly at endPos height.
        throwGravity = 2 * (temp - startSpeed * throwTime) / Mathf.Pow(throwTime, 2);
        Vector3 tmp = Trans.position;
        tmp.y = endPos.y;
        // Horizontal direction and distance are taken on a plane at endPos height, so the vertical
        // part is handled only by the gravity formula.
        throwDir = (endPos - tmp).normalized;
        throwDistance = Vector3.Distance(endPos, tmp);
        // dir multiplies throwDir, so -1 faces the enemy opposite to its flight.
        Trans.forward = dir * throwDir;
        umbrellaAni.gameObject.SetActive(false);
        // Plays Fall, samples one pose and stops, leaving the model frozen; CheckAnimationState
        // ignores Type_Throw, so the Run clip starts only after the throw turns into Type_Run.
        enemyAni[Ani_State_Fly].time = 0;
        enemyAni.Play(Ani_State_Fall);
        enemyAni.Sample();
        enemyAni.Stop();

        blood.gameObject.SetActive(true);
        blood.init(level, curHP, HP, 0);
        curLostCoin = InitEnemyLostCoin(level);

        curEffectTime = 0f;
        isStillState = false;
        // Thrown enemies always use the target-facing branch rather than the appearance direction.
        lookPlayer = false;
    }

    public void SetEnemyControlPos(TrackIndexAndOffset trackPointIn, TrackIndexAndOffset trackPointOut, Ground in_ground, Ground out_ground)
    {
        // Each call makes new tracker objects, copying index and offset, so later track moves do
        // not change the passed TrackIndexAndOffset values.
        enemyTrackIn = new EnemyTrackInfo();
        enemyTrackIn.trackPoint.curIndex = trackPointIn.curIndex;
        enemyTrackIn.trackPoint.deltaDistance = trackPointIn.deltaDistance;
        enemyTrackIn.curGround = in_ground;
        // Both trackers use the first node list of their ground; the ground must have at least one
        // entry in trackNodes.
        enemyTrackIn.curGroundNodes = in_ground.trackNodes[0].nodes;
        TrackInfoUtils.UpdateInformation(enemyTrackIn);

        enemyTrackOut = new EnemyTrackInfo();
        enemyTrackOut.trackPoint.curIndex = trackPointOut.curIndex;
        enemyTrackOut.trackPoint.deltaDistance = trackPointOut.deltaDistance;
        enemyTrackOut.curGround = out_ground;
        enemyTrackOut.curGroundNodes = out_ground.trackNodes[0].nodes;
        TrackInfoUtils.UpdateInformation(enemyTrackOut);
    }

    private void OnFinished(BezierUtil bezier)
    {
        // Mirrors the no-curve branch of Init: the curve flight ends in a fall from rest, with the
        // umbrella hidden.
        type = EnemyMoveType.Type_Fall;
        startSpeed = 0;
        isChangeRoad = (runSpeed != 0) && (Random.Range(0, 100) < probability);
        umbrellaAni.gameObject.SetActive(false);
        AnimationExpend.PlayAnimation(enemyAni, Ani_State_Fall, true);
        curHeight = 0f;
    }

    private void OnDisable()
    {
        type = EnemyMoveType.Type_None;
    }

    private void LateUpdate()
    {

        // Recycling is checked before any movement, so an enemy that leaves its ground or falls
        // behind is despawned that frame.
        if (CheckRecycle())
        {
            Recycle();
        }
        else
        {
            // Without an out-track the appearance direction is zero; only states that read it need
            // enemyTrackOut.
            tmpLerpOutDir = enemyTrackOut == null ? Vector3.zero : TrackInfoUtils.GetDirectionLerp(enemyTrackOut);
            tmpLerpInDir = TrackInfoUtils.GetDirectionLerp(enemyTrackIn);

            if (Master.GameState == GameState.Running)
            {
                // While the appearance delay runs, the hidden enemy is carried forward with the
                // player along both tracks, and the early return skips movement and animation
                // checks.
                if (showDelay)
                {
                    curEffectTime += Time.deltaTime;

                    Vector3 tmp = TrackInfoUtils.MoveForward(enemyTrackOut, PlayerControl.Instance.running.MoveDeltaDistance);
                    initPos += tmp;
                    Trans.forward = tmpLerpOutDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                    Trans.position += tmp;
                    TrackInfoUtils.MoveForward(enemyTrackIn, PlayerControl.Instance.running.MoveDeltaDistance);

                    if (curEffectTime >= delay)
                    {
                        showDelay = false;
                        AfterEffectEvent();
                    }
                    return;
                }

                if (showEffect)
                {
                    if (effectTime > 0)
                        effectTime -= Time.deltaTime;
                    if (effectTime <= 0)
                    {
                        showEffect = false;
                        effectObj.SetActive(false);
                    }
                }

                // curTime, in seconds since Init, is passed to GetPointAtDistance as the position
                // along the curve.
                if (type == EnemyMoveType.Type_CurveMove)
                {
                    curTime += Time.deltaTime;

                    Vector3 tmpVector = curCurve.GetPointAtDistance(curTime);
                    // 地面移动
                    initPos += TrackInfoUtils.MoveForward(enemyTrackOut, PlayerControl.Instance.running.MoveDeltaDistance);
                    // prePos follows initPos with a lerp factor of deltaTime * 10, which smooths
                    // the anchor; at 60 fps it closes about a sixth of the gap each frame.
                    prePos = Vector3.Lerp(prePos, initPos, Time.deltaTime * 10);
                    // 转向	
                    Trans.forward = tmpLerpOutDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                    Trans.position = Trans.rotation * tmpVector + prePos;
                    TrackInfoUtils.MoveForward(enemyTrackIn, PlayerControl.Instance.running.MoveDeltaDistance);
                }
                else if (type == EnemyMoveType.Type_Fall)
                {
                    // 根据速度和重力计算
                    // 公式： 
                    // 时间 t 的 距离 = v(当前初速度) * t + 1/2 * gt^2 
                    // 时间 t 的 速度 = v + gt
                    float tmp = startSpeed * Time.deltaTime + gravity * Mathf.Pow(Time.deltaTime, 2) / 2f;
                    startSpeed += gravity * Time.deltaTime;
                    curHeight += tmp;
                    // On overshoot the last step moves only the remaining height: with totalHeight
                    // 5, curHeight 4.8 before and tmp 0.5, curHeight becomes 5.3 and the move is
                    // 0.5 + (5 - 5.3) = 0.2.
                    if (curHeight >= totalHeight)
                    {
                        Trans.position += Vector3.down * (tmp + (totalHeight - curHeight));
                        AnimationExpend.PlayAnimation(enemyAni, Ani_State_Run, true);
                        curDistance = 0f;
                        // A zero shiftTarget means a straight entry along the track (Type_Enter);
                        // otherwise a sideways Type_Line entry.
                        if (shiftTarget == 0)
                            type = EnemyMoveType.Type_Enter;
                        else
                            type = EnemyMoveType.Type_Line;
                    }
                    else
                    {
                        Trans.position += Vector3.down * tmp;
                    }
                }
                else if (type == EnemyMoveType.Type_Throw)
                {
                    // The last step is cut short so the summed steps equal throwTime exactly; with
                    // throwTime 1, curTime 0.98 and deltaTime 0.05, the step is 0.02.
                    float tmp = curTime + Time.deltaTime <= throwTime ? Time.deltaTime : (throwTime - curTime);
                    float utt = startSpeed * tmp + throwGravity * Mathf.Pow(tmp, 2) / 2f;
                    startSpeed += throwGravity * tmp;
                    // The horizontal part moves throwDistance * step / throwTime, so over the
                    // whole throw it covers throwDistance exactly.
                    Trans.position += Vector3.up * utt +
                        throwDir * throwDistance * tmp / throwTime;
                    curTime += Time.deltaTime;
                    if (curTime >= throwTime)
                    {
                        type = EnemyMoveType.Type_Run;
                    }
                }
                else
                {
                    // 直线进入的情况
                    if (type == EnemyMoveType.Type_Line)
                    {
                        // changeShift first holds last frame's fraction of disTarget and after the
                        // update holds the fraction covered this frame; with disTarget 10,
                        // curDistance going from 4 to 5, it is 0.5 - 0.4 = 0.1.
                        float changeShift = curDistance / disTarget;    // 上次的shift 比例
                        curDistance += enterSpeed * Time.deltaTime;
                        if (curDistance >= disTarget)
                        {
                            curDistance = disTarget;
                            // A line entry ends by switching to running once the target distance
                            // is reached.
                            type = EnemyMoveType.Type_Run;
                        }
                        changeShift = (curDistance / disTarget) - changeShift;   // 此次的shift 比例
                        TrackInfoUtils.MoveForward(enemyTrackOut, PlayerControl.Instance.running.MoveDeltaDistance);
                        TrackInfoUtils.MoveForward(enemyTrackIn, PlayerControl.Instance.running.MoveDeltaDistance);
                        // Moves the out-tracker back by totalDistance times this frame's fraction,
                        // so a full entry moves it back totalDistance in total.
                        TrackInfoUtils.Move(enemyTrackOut, -totalDistance * changeShift);
                        // 出现方向移动
                        Trans.position = enemyTrackOut.start + enemyTrackOut.moveDir * enemyTrackOut.trackPoint.deltaDistance
                            + Quaternion.LookRotation(tmpLerpOutDir) * Vector3.right * (enemyTrackOut.curGround.roadWidth * trackId + shift - totalShift * curDistance / disTarget);
                        // 朝向
                        if (lookPlayer)
                        {
                            Trans.forward = -tmpLerpOutDir;
                        }
                        else
                        {
                            // The target is the matching spot on the run track at lane trackId
                            // with the final shiftTarget offset.
                            Vector3 targetPos = enemyTrackIn.start + enemyTrackIn.moveDir * enemyTrackIn.trackPoint.deltaDistance
                                + Quaternion.LookRotation(tmpLerpInDir) * Vector3.right * (enemyTrackIn.curGround.roadWidth * trackId + shiftTarget);
                            Trans.forward = (targetPos - Trans.position).normalized;
                        }
                    }
                    // 直线时的状态
                    else if (type == EnemyMoveType.Type_Enter)
                    {
                        // While the ground-hurt clip plays the enemy makes no entry progress and
                        // is instead carried with the player.
                        bool isGroundHurting = enemyAni.IsPlaying(Ani_State_GroundHurt);

                        // 比例发生的改变， 当前距离 / 总距离总比例
                        float lastShift = Mathf.Abs(totalDistance) > 0 ? (1 - curDistance / Mathf.Abs(totalDistance)) : 0;

                        // pass : 移动距离大于总距离时不再移动   totalDistance < 0 : 出现方向在同一直线
                        float addDistance = isGroundHurting ? 0 : (enterSpeed * Time.deltaTime);
                        curDistance += addDistance;
                        if (curDistance >= Mathf.Abs(totalDistance))
                        {
                            // 矫正插值误差
                            addDistance -= curDistance - Mathf.Abs(totalDistance);
                            curDistance = Mathf.Abs(totalDistance);
                            type = EnemyMoveType.Type_Run;
                        }
                        float changeShift = Mathf.Abs(totalDistance) > 0 ? (1 - curDistance / Mathf.Abs(totalDistance)) : 0;

                        // 与主角共移动
                        float moveDistance = isGroundHurting ? PlayerControl.Instance.running.MoveDeltaDistance : 0;
                        TrackInfoUtils.MoveForward(enemyTrackIn, moveDistance);
                        Trans.position += TrackInfoUtils.MoveForward(enemyTrackOut, moveDistance);
                        // 出现点的偏移
                        Trans.position += totalDistance > 0 ? TrackInfoUtils.MoveBack(enemyTrackOut, addDistance) :
                            TrackInfoUtils.MoveForward(enemyTrackOut, addDistance);
                        Trans.position += Quaternion.LookRotation(-tmpLerpOutDir) * Vector3.right * shift * (lastShift - changeShift);

                        // 朝向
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
                                Vector3 targetPos = enemyTrackIn.start + enemyTrackIn.moveDir * enemyTrackIn.trackPoint.deltaDistance
                                    + Quaternion.LookRotation(tmpLerpInDir) * Vector3.right * enemyTrackIn.curGround.roadWidth * trackId;
                                // While the target is still ahead along the run direction
                                // (reversed for negative totalDistance), the enemy faces along the
                                // track; otherwise it turns toward the target.
                                if (Vector3.Dot(tmpLerpInDir * (totalDistance < 0 ? -1 : 1), targetPos - Trans.position) > 0)
                                    Trans.forward = tmpLerpInDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                                else
                                {
                                    Trans.forward = (targetPos - Trans.position).normalized;
                                }
                            }
                        }


                        // Runs once, on the frame the entry completes: the gap to the stop point
                        // is stored as a positive distance, and isStillFront records which way to
                        // cover it.
                        if (isStillState && type == EnemyMoveType.Type_Run)
                        {
                            // 飞到停顿位置
                            stillMoveDis = enemyTrackIn - PlayerControl.Instance.CurrentTrackInfo - stillDis;
                            // 判断是提前还是延后
                            isStillFront = stillMoveDis > 0;
                            if (stillMoveDis < 0)
                                stillMoveDis = -stillMoveDis;

                            curStillTime = 0f;
                        }
                    }
                    else if (type == EnemyMoveType.Type_Run)
                    {
                        // 影响距离
                        if (isStillState)
                        {
                            if (stillMoveDis > 0)
                            {
                                // The step is cut to the distance left: with stillMoveDis 0.3 and
                                // a step of 0.5, it moves 0.3 and stillMoveDis drops to -0.2, so
                                // the arrival branch runs from the next frame.
                                float tmpDis = (stillMoveDis - stillSpeed * Time.deltaTime) >= 0 ? stillSpeed * Time.deltaTime : stillMoveDis;
                                // 飞到停顿位置之前
                                stillMoveDis -= stillSpeed * Time.deltaTime;
                                if (isStillFront)
                                    Trans.position += TrackInfoUtils.MoveBack(enemyTrackIn, tmpDis);
                                else
                                    Trans.position += TrackInfoUtils.MoveForward(enemyTrackIn, tmpDis);
                            }
                            else
                            {
                                // 到达停顿位置
                                if (!isAngry)
                                {
                                    // After arriving, the enemy waits stillTime, plays Angry once
                                    // if that clip exists, then leaves the still state when Angry
                                    // is no longer playing; without the clip it leaves on the
                                    // following frame.
                                    if (curStillTime < stillTime)
                                        curStillTime += Time.deltaTime;
                                    else
                                    {
                                        if (CheckAngry())
                                        {
                                            AnimationExpend.PlayAnimation(enemyAni, Ani_State_Angry, false);
                                        }
                                        isAngry = true;
                                    }
                                }
                                else
                                {
                                    if (!enemyAni.isPlaying || !enemyAni.IsPlaying(Ani_State_Angry))
                                    {
                                        isStillState = false;
                                    }
                                }
                            }
                            // During the whole still state the enemy is carried forward with the
                            // player, so the stop point keeps its place relative to the player.
                            Trans.position += TrackInfoUtils.MoveForward(enemyTrackIn, PlayerControl.Instance.running.MoveDeltaDistance);
                            Trans.forward = tmpLerpInDir * ((dirType == EnemyControl.EnemyDirType.与主角反向) ? -1 : 1);
                        }
                        else
                        {
                            // 跑动状态
                            if (dirType == EnemyControl.EnemyDirType.与主角反向)
                            {
                                // EnemyDirType.与主角反向 runs against the track direction with a
                                // negated speed and faces back along it.
                                Trans.position += TrackInfoUtils.Move(enemyTrackIn, -runSpeed * Time.deltaTime);
                                Trans.forward = -tmpLerpInDir;
                            }
                            else
                            {
                                Trans.position += TrackInfoUtils.Move(enemyTrackIn, runSpeed * Time.deltaTime);
                                Trans.forward = tmpLerpInDir;
                            }

                            // 如果需要变更话道，获得主角当前的话道
                            if (isChangeRoad && Vector3.Dot(PlayerControl.Instance.trans.forward, Trans.position - PlayerControl.Instance.trans.position) <= distance)
                            {
                                isChangeRoad = false;
                                trackId = PlayerControl.Instance.character.trackId;
                            }


                            // 朝向主角
                            if (enterSpeed == 0 && shift != 0)
                                Trans.LookAt(PlayerControl.Instance.trans);

                            // The attack triggers once per Init, when the enemy comes within
                            // attackDistance ahead of the player; lane -1 and 1 pick their clip if
                            // present, and lane 0 plays none.
                            if (!isAttack && Vector3.Dot(PlayerControl.Instance.trans.forward, Trans.position - PlayerControl.Instance.trans.position) < attackDistance)
                            {
                                isAttack = true;
                                if (trackId == -1 && enemyAni.GetClip(Ani_State_AttackLeft) != null)
                                {
                                    AnimationExpend.PlayAnimation(enemyAni, Ani_State_AttackLeft, false);
                                }
                                else if (trackId == 1 && enemyAni.GetClip(Ani_State_AttackRight) != null)
                                {
                                    AnimationExpend.PlayAnimation(enemyAni, Ani_State_AttackRight, false);
                                }
                            }
                        }

                        // 变更话道的路线进行移动
                        if (runSpeed != 0)
                            CheckTrack(enemyTrackIn);
                    }
                    else if (type == EnemyMoveType.Type_Dead)
                    {
                        // Dead enemies drift along deadDir and upward at fixed speeds until the
                        // delayed despawn.
                        Trans.position += deadDir * Time.deltaTime * deadForwardSpeed + Vector3.up * Time.deltaTime * deadHeightSpeed;
                    }
                    else if (type == EnemyMoveType.Type_Escape)
                    {
                        Trans.position += Trans.forward * Time.deltaTime * escapeSpeed;
                    }
                }
            }

            // Runs even when the game is not Running, so looping clips restart during pauses too.
            CheckAnimationState();
        }
    }
    /// <summary>
    /// 检查愤怒动作
    /// </summary>
    /// <returns></returns>
    private bool CheckAngry()
    {
        // Looks for an Angry state among the clips on enemyAni, so a missing clip skips the Angry
        // animation.
        foreach (AnimationState ani in enemyAni)
        {
            if (ani.name.Equals(Ani_State_Angry))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 逃跑状态
    /// </summary>
    public override void SetEscapeState()
    {
        // Escape is refused while dead, during a sideways line entry, or when already escaping.
        if (!CheckDead() && type != EnemyMoveType.Type_Line && type != EnemyMoveType.Type_Escape)
        {
            // Runners use the run track; every other state uses the appearance track for the
            // sideways direction.
            EnemyTrackInfo track = type == EnemyMoveType.Type_Run ? enemyTrackIn : enemyTrackOut;
            Vector3 dir = Quaternion.LookRotation(TrackInfoUtils.GetDirectionLerp(track)) * Vector3.right;
            // Side lanes flee outward, left lane to the left and right lane to the right; the
            // middle lane picks a side at random.
            if (trackId == -1)
            {
                Trans.forward = -dir;
            }
            else if (trackId == 1)
            {
                Trans.forward = dir;
            }
            else
            {
                Trans.forward = dir * (Random.Range(0, 2) == 1 ? 1 : -1);
            }

            type = EnemyMoveType.Type_Escape;
        }
    }

    /// <summary>
    /// Removes the enemy from the manager and fires the callback only if OnDead has not already
    /// done so, since both clear _callback after calling it.
    /// </summary>
    private void OnDespawned()
    {
        if (EnemyManager.Instance != null)
        {
            EnemyManager.Instance.RemoveEnemy(this);
        }
        if (_callback != null)
        {
            _callback(this);
            _callback = null;
        }
    }

    private void Recycle()
    {
        // Setting Type_Dead first makes repeated calls return early, so the object is handed back
        // to the pool only once.
        if (type == EnemyMoveType.Type_Dead) return;
        type = EnemyMoveType.Type_Dead;
        LTPoolManager.Instance.Despawn(gameObject);
    }

    // 是否天空场景回收
    private bool CheckRecycle()
    {
        // Recycles when a dead enemy's animation has stopped, when either tracker has left its
        // ground (an absent out-tracker does not count), or when the enemy is 20 or more units
        // behind the player along the player's forward axis.
        return !((!CheckDead() || enemyAni.isPlaying) && (enemyTrackOut == null || enemyTrackOut.curGround != null)
            && (enemyTrackIn.curGround != null)) || Vector3.Dot(PlayerControl.Instance.trans.forward, Trans.position - PlayerControl.Instance.trans.position) <= -20;
    }

    // 变更轨道
    private void CheckTrack(EnemyTrackInfo trackInfo)
    {
        if (trackInfo.curGround == null) return;
        // curPos is the tracker's point on the track; the cross product with up gives the sideways
        // axis, and trackId times roadWidth picks the lane.
        Vector3 curPos = trackInfo.curGroundNodes[trackInfo.trackPoint.curIndex].position + trackInfo.moveDir * trackInfo.trackPoint.deltaDistance;
        Vector3 targetPos = curPos + Vector3.Cross(Vector3.up, trackInfo.moveDir).normalized * trackId * trackInfo.curGround.roadWidth;
        Vector3 vec = new Vector3(targetPos.x - Trans.position.x, 0, targetPos.z - Trans.position.z);
        float shiftSpeed = PlayerControl.Instance.running.shiftSpeed;
        AnimationCurve shiftCurve = PlayerControl.Instance.running.shiftCurve;
        // Speed is scaled by the player's shift curve at the squared gap over the squared road
        // width; with roadWidth 2 and a 1-unit gap, the curve is read at 0.25.
        Vector3 moveDis = vec.normalized * shiftSpeed * Time.deltaTime * shiftCurve.Evaluate((vec.sqrMagnitude) / (trackInfo.curGround.roadWidth * trackInfo.curGround.roadWidth));
        // 防止移动后vec的方向改变
        if (moveDis.sqrMagnitude > vec.sqrMagnitude)
        {
            moveDis = vec;
        }
        Trans.position += moveDis;
    }


    public override void OnHurt(int damage, Vector3 hurtDir)
    {
        if (!CheckDead())
        {
            // A critical hit doubles the damage, and a zero result is raised to 1, so every hit
            // costs at least one HP; damage 5 with a crit costs 10.
            bool crit = BulletCreateUtils.Instance && BulletCreateUtils.Instance.IsCrit();
            int tmp = (crit ? 2 : 1) * damage;
            if (tmp == 0) tmp = 1;
            blood.hurtBlood(tmp);
            // HP is reduced before the test; a hit that brings it to 0 or below goes to OnDead
            // instead of a hurt clip.
            if ((curHP -= tmp) > 0)
            {
                if (type == EnemyMoveType.Type_CurveMove)
                {
                    AnimationExpend.PlayAnimation(umbrellaAni, Ani_State_FlyHurt);
                    AnimationExpend.PlayAnimation(enemyAni, Ani_State_FlyHurt);
                }
                else
                {
                    AnimationExpend.PlayAnimation(enemyAni, Ani_State_GroundHurt);
                }
            }
            else
            {
                OnDead();
            }
            // The hurt number is shown negated at the enemy's position for both surviving and
            // fatal hits.
            Utils.ShowUIHurt(crit, - tmp, transform.position);
        }
    }

    public override void DestorySelf()
    {
        // An enemy that is already dead is skipped, so the base handling and OnDead run at most
        // once.
        if (CheckDead()) return;
        base.DestorySelf();
        OnDead();
    }

    public void OnDead()
    {
        if (!CheckDead())
        {
            // The previous type is kept because the facing choice below depends on it after type
            // becomes Type_Dead.
            EnemyMoveType lastType = type;
            curHP = 0;
            type = EnemyMoveType.Type_Dead;
            umbrellaAni.gameObject.SetActive(false);
            AnimationExpend.SafePlayAnim(enemyAni, Ani_State_Dead);
            // The pooled despawn is delayed by the Dead clip length, so the death animation and
            // drift play out first.
            LTPoolManager.Instance.Despawn(this.gameObject, AnimationExpend.GetLength(enemyAni, Ani_State_Dead));
            if (lastType == EnemyMoveType.Type_Run)
            {
                Trans.forward = -TrackInfoUtils.GetDirectionLerp(enemyTrackIn);
            }
            else
            {
                Trans.forward = enemyTrackOut == null ? -TrackInfoUtils.GetDirectionLerp(enemyTrackIn) : -TrackInfoUtils.GetDirectionLerp(enemyTrackOut);
            }
            // The enemy faces back along its track, and deadDir is the opposite of that facing, so
            // it drifts along the track direction.
            deadDir = -Trans.forward;
            if (_callback != null)
            {
                _callback(this);
                _callback = null;
            }

            // 显示掉落金币
            if (curLostCoin != null)
            {
                // Random.Range with integers excludes the upper bound, hence the + 1; minCount 2
                // and maxCount 4 yield 2, 3 or 4 coins.
                int randCoinCount = Random.Range(curLostCoin.minCount, curLostCoin.maxCount + 1);
                for (int i = 0; i < randCoinCount; i++)
                {
                    GameObject coin = LTPoolManager.Instance.Spawn("PickUp", 1);
                    coin.transform.rotation = Quaternion.identity;
                    coin.transform.position = this.Trans.position + Vector3.up;
                    coin.SetActive(true);
                    PickupSpawn pick = coin.GetComponent<PickupSpawn>();
                    pick.Init(true, null);
                    pick.coinFlyEffect.ShowCoinEffect(this.Trans.position + Vector3.up);
                }
            }
            blood.gameObject.SetActive(false);
        }

    }

    // 检查动作是否播放完，如果播放完重新播放
    private void CheckAnimationState()
    {
        // Restarts the looping clip for the current state once any one-shot clip ends, for example
        // after a hurt or attack; dead, thrown and escaping enemies are left alone.
        if (!enemyAni.isPlaying)
        {
            if (type == EnemyMoveType.Type_CurveMove)
            {
                AnimationExpend.PlayAnimation(umbrellaAni, Ani_State_Fly, true);
                AnimationExpend.PlayAnimation(enemyAni, Ani_State_Fly, true);
            }
            else if (type == EnemyMoveType.Type_Fall)
            {
                AnimationExpend.PlayAnimation(enemyAni, Ani_State_Fall, true);
            }
            else if (type == EnemyMoveType.Type_Enter || type == EnemyMoveType.Type_Run || type == EnemyMoveType.Type_Line)
            {
                AnimationExpend.PlayAnimation(enemyAni, Ani_State_Run, true);
            }
        }
    }

    // 检查当前状态是否阵亡
    public override bool CheckDead()
    {
        return type == EnemyMoveType.Type_Dead;
    }

    // 是否可以攻击到怪物
    public override bool CanShoot()
    {
        // Enemies still waiting out their appearance delay, and dead ones, cannot be hit.
        return !showDelay && !(type == EnemyMoveType.Type_Dead);
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Only colliders named Player or Cat with the Player tag count; a live enemy reports an
        // obstacle hit in its lane and is recycled at once.
        if ((collider.name.Equals("Player") || collider.name.Equals("Cat")) && collider.CompareTag("Player"))
        {
            if (!CheckDead())
            {
                GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(this, PlayerControl.Instance, 0, trackId));
                Recycle();
            }
        }
    }

    /// <summary>
    /// Maps the avoidance setting to a swipe direction; None gives SwipeDir.None.
    /// </summary>
    public SwipeDir GetNpcPassDir()
    {
        if (npcPassType == NPCPassType.Up)
        {
            return SwipeDir.Up;
        }
        else if (npcPassType == NPCPassType.Left)
        {
            return SwipeDir.Left;
        }
        else if (npcPassType == NPCPassType.Right)
        {
            return SwipeDir.Right;
        }
        else return SwipeDir.None;
    }
}

/// <summary>
/// Lets an animation event on the model call its enemy's Attack method by name.
/// </summary>
public class EnemyAnimationCallback : MonoBehaviour
{
    public EnemyBase Enemy;

    public void Enemy_Anim_Attack()
    {
        Enemy.Attack();
    }
}
