/*
 * Drives an airborne enemy through a per-frame state machine held in `type`: it follows a Bezier
 * curve, drops under gravity, then runs on the ground, and on death either falls or plays death
 * clips before going back to the pool. Init must run first, because it receives the
 * AirEnemyControl that supplies HP, lifetime, chase mode, attack timing and drops; until then
 * `type` is None and LateUpdate does nothing. Each LateUpdate schedules weapon attacks from
 * `mCurTime`, applies hurt knockback, moves the enemy for its state, then refreshes the tracked
 * ground segment that GetGroundHeight uses for landing. OnHurt lowers HP and either plays hurt
 * feedback or calls DestorySelf, which switches to a dead state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

/// <summary>
/// 空中敌人
/// </summary>
public class AirEnemy : EnemyBase
{
    /// <summary>
    /// Movement and life states. None means not yet initialised. WaitToDead and DeadFall both mean
    /// dead: OnHurt and DestorySelf return early in them, and SetToGround despawns instead of
    /// landing.
    /// </summary>
    public enum AirEnemyMoveType
    {
        None,  // 未动
        Curve, // 曲线
        Fall,  // 从曲线结束点下落
        Running,  //  下落结束后可移动
        Back, //决定不移动，返回
        Escape, //决定不移动，逃离
        /// <summary>
        /// Set when killed while not in Curve or Fall. LateUpdate moves nothing in this state, so
        /// position changes only through tweens, the DeadInAir coroutine or a later switch to
        /// DeadFall.
        /// </summary>
        WaitToDead,
        /// <summary>
        /// Falls through ai_Fall like Fall, but touching ground despawns the enemy.
        /// </summary>
        DeadFall,
    }
    /// <summary>
    /// 敌人动画状态
    /// </summary>
    private const string Ani_State_Fly      = "Fly";
    private const string Ani_State_FlyHurt  = "FlyHurt";
    private const string Ani_State_FlyDead  = "FlyDead";
    private const string Ani_State_DeadUp   = "DeadUp";
    private const string Ani_State_DeadAir  = "DeadAir";
    private const string Ani_State_DeadDown = "DeadDown";
    private const string Ani_State_Fall     = "Fall";
    private const string Ani_State_Run      = "Run";
    private const string Ani_State_Dead     = "Dead";
    private const string Ani_State_GroundHurt = "GroundHurt";
    private const string Ani_State_AttackLeft = "Attack_Right";
    private const string Ani_State_AttackRight = "Attack_left";

    public  UISliderBlood blood; //血量显示
    /// <summary>
    /// Current HP. CheckDead treats any value at or below zero as dead, and DestorySelf forces it
    /// to 0.
    /// </summary>
    private int             mCurHp;

    /// <summary>
    /// 贝塞尔曲线
    /// </summary>
    private BezierUtil mCurve;
    /// <summary>
    /// Seconds spent on the curve, passed directly to GetPointAtDistance, so curve progress
    /// advances one unit per second.
    /// </summary>
    private float      mCurveTime; //贝塞尔曲线时间
    /// <summary>
    /// Downward acceleration in units per second squared used by ai_Fall; positive because ai_Fall
    /// applies it along Vector3.down.
    /// </summary>
    public  float      gravity = 49;
    public EnemyLostCoin[] lostCoin;

    /// <summary>
    /// The lostCoin entry whose level matches the control's level, chosen in Init. If several
    /// match, the last one wins; null means no coins drop.
    /// </summary>
    private EnemyLostCoin curLostCoin;
    /// <summary>
    /// 运动方式
    /// </summary>
    private AirEnemyMoveType type;

    [UniName("降落伞动画")] public Animation parachuteAnimation; //降落伞动画
    [UniName("本身动画")]   public Animation selfAnimation;       //敌人本身动画
    public GameObject       comeParticle;           //敌人出现时展示的粒子特效
    public float            delayShowTime = 0;      //粒子特效播放多久后显示敌人
    public GameObject       critParticle;           //暴击爆炸特效
    public int              DisappearParticleId = 1;//消失粒子特效
    //受击配置
    public HurtConfig hurt;
    //攻击配置
    public EnemyWeapon weapon;
    /// <summary>
    /// 受击动画的暂停配置
    /// </summary>
    public AnimationPause hurtPause;
    /// <summary>
    /// 爆头配置
    /// </summary>
    public DeadInAirConfig airConfig;
    /// <summary>
    /// 死亡后撞击力
    /// </summary>
    public float deadBackDist;
    /// <summary>
    /// 攻击中断后开始攻击的间隔
    /// </summary>
    [UniName("攻击中断后开始攻击的间隔")]
    public float attackRecoverTime;
    // 当前所在地面
    private Ground mCurGround;
    /// <summary>
    /// Index i of the segment between trackNode[i] and trackNode[i+1] of mCurGround that the enemy
    /// is over. Reset to 0 when the ground changes. GetGroundHeight reads index i+1, so each ground
    /// needs at least two nodes.
    /// </summary>
    private int    mSegIndex;
    private Vector3 mGroundOffset;
    /// <summary>
    /// 初始化位置
    /// </summary>
    private Vector3 mInitPos;
    /// <summary>
    /// Scale captured in Init. Hurt tweens scale relative to it, and DestorySelf restores it.
    /// </summary>
    private Vector3 mInitScale;
    private AirEnemyControl mControl;
    /// <summary>
    /// 当前计时
    /// </summary>
    private float mCurTime;
    /// <summary>
    /// `mCurTime` minus attackDelay at the moment the last attack started, so the next attack
    /// threshold is that start time plus mNextAttackStep.
    /// </summary>
    private float mPreAttackTime;
    /// <summary>
    /// Extra wait after the previous attack before the next one, taken from GetAttackStep.
    /// </summary>
    private float mNextAttackStep;
    /// <summary>
    /// Number of attacks started so far, capped at attConfig.attackCount by LateUpdate.
    /// </summary>
    private int mCurAttCount;
    /// <summary>
    /// Per-attack gaps filled by SetAttackStep. When empty, GetAttackStep falls back to
    /// attackDelay.
    /// </summary>
    private List<float> attackStepList = new List<float>();

    /// <summary>
    /// 是否正在攻击
    /// </summary>
    private bool attackFlag;
    /// <summary>
    /// 受击时间
    /// </summary>
    private float mHurtTime;
    /// <summary>
    /// Knockback direction for the current hit; ignored while mHurtTime is not positive.
    /// </summary>
    private Vector3 mHurtDir;
    /// <summary>
    /// Direction of the killing hit, used to push the body in DestorySelf and DeadInAir.
    /// </summary>
    private Vector3 mDieDir;
    /// <summary>
    /// 降落速度
    /// </summary>
    private float tmpSpeedY;
    /// <summary>
    /// 亡命奔宿逃走的方向
    /// </summary>
    private int mEscapeDir;
    /// <summary>
    /// 寄生受击感，后退的位置
    /// </summary>
    private Vector3     backPos;

    /// <summary>
    /// Scratch position reused by the movement methods to avoid repeated Trans.position reads.
    /// </summary>
    Vector3 tmpPosition;
    /// <summary>
    /// Player position recorded at the end of the previous LateUpdate, so GetDeltaPos yields the
    /// player's movement over one frame.
    /// </summary>
    Vector3 tmpHeroPos;
    #region Unity

    /// <summary>
    /// Makes sure a BezierUtil exists. Init may swap it for a configured one through the ref
    /// parameter.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        mCurve = GetComponent<BezierUtil>();
        if (null == mCurve)
        {
            mCurve = gameObject.AddComponent<BezierUtil>();
        }
    }

    void LateUpdate()
    {
        // Nothing runs while the game is paused or before Init has set a state.
        if (Master.GameState != GameState.Running || type == AirEnemyMoveType.None) return;
        mCurTime += Time.deltaTime;
        if (!CheckDead())
        {
            // Attack scheduling. For example, with attackDelay 1 and no step list, the first
            // attack starts once mCurTime passes 1 (say at 1.02). mPreAttackTime becomes 0.02 and
            // the next step is 1, so the next attack starts after 2.02.
            if (mCurAttCount < mControl.attConfig.attackCount)
            {
                if (mCurTime > mControl.attConfig.attackDelay + mPreAttackTime + mNextAttackStep)
                {
                    mPreAttackTime = mCurTime - mControl.attConfig.attackDelay;
                    mCurAttCount++;
                    mNextAttackStep = GetAttackStep();
                    StartCoroutine(Weapon_Attack());
                }
            }
            // Knockback spreads hurt.backDist evenly over hurt.duration along mHurtDir. For
            // example, backDist 2 over 0.2 s moves 10 units per second. backPos accumulates the
            // offset so ai_Running can slide back afterwards. The early return skips movement and
            // ground tracking for this frame.
            if (mControl.openHurtEffect && mHurtTime > 0f && hurt.duration > 0f)
            {
                // 受击感
                mHurtTime -= Time.deltaTime;
                Vector3 pos = Time.deltaTime * hurt.backDist * mHurtDir / hurt.duration;
                backPos += pos;
                Trans.position += pos;
                return;
            }
            // Once knockback ends, mHurtTime sits at -1, which ai_Running reads as the signal to
            // start undoing backPos.
            mHurtTime = -1f;
            mHurtDir = Vector3.forward;
            // Restores the looping clip once a one-shot hurt or attack clip has finished.
            if (!selfAnimation.isPlaying)
            {
                PlayDefaultAnimation();
            }
        }

        // Past lifeTime, a living enemy strafes sideways at 30 units per second on the side picked
        // in Init, and is destroyed once it is more than 300 units from the player.
        if (mCurTime > mControl.lifeTime
            && AirEnemyMoveType.DeadFall != type
            && AirEnemyMoveType.WaitToDead != type)
        {
            Trans.position += (mEscapeDir * 30) * Trans.right * Time.deltaTime;
            if (Vector3.Distance(Trans.position, PlayerControl.Instance.trans.position) > 300f)
            {
                DestorySelf();
                return;
            }
        }
        else if (type == AirEnemyMoveType.Curve)
        {
            ai_Curve(Time.deltaTime);
        }
        else if (type == AirEnemyMoveType.Fall || type == AirEnemyMoveType.DeadFall)
        {
            ai_Fall(Time.deltaTime);
        }
        else if (type == AirEnemyMoveType.Running)
        {
            ai_Running(Time.deltaTime);
        }
        // Recorded after movement, so the next frame's GetDeltaPos measures exactly one frame of
        // player movement.
        tmpHeroPos = PlayerControl.Instance.trans.position;
        UpdateGround();
    }
    /// <summary>
    /// 英雄移动偏移
    /// </summary>
    /// <returns></returns>
    Vector3 GetDeltaPos()
    {
        // Only KeepDistance mode follows the player. The y component is dropped so the player's
        // vertical motion never lifts or sinks the enemy.
        var deltaPos = mControl.chaseType == AirEnemyControl.ChaseType.KeepDistance ?
            PlayerControl.Instance.trans.position - tmpHeroPos : Vector3.zero;
        deltaPos.y = 0;
        return deltaPos;
    }
    //贝塞尔曲线运动
    void ai_Curve(float deltaTime)
    {
        mCurveTime += deltaTime;

        // Shifting the curve origin by the player's movement makes the whole curve travel with the
        // player in KeepDistance mode.
        mInitPos += GetDeltaPos();

        tmpPosition = mCurve.GetPointAtDistance(mCurveTime) + mInitPos;
        float tmphgh = GetGroundHeight();
        // Reaching ground before the curve ends clamps to ground height and lands; a curve that
        // finishes in the air switches to Fall through the OnFinished callback set in Init.
        if (tmpPosition.y <= tmphgh)
        {
            tmpPosition.y = tmphgh;
            SetToGround();
        }
        Trans.position = tmpPosition;
    }
    //下落
    void ai_Fall(float deltaTime)
    {
        tmpPosition = Trans.position;
        // Constant-acceleration step: d = v·dt + g·dt²/2, then v grows by g·dt. For example, with
        // g 49, v 0 and dt 0.02, it drops 0.0098 units and v becomes 0.98.
        float dis = tmpSpeedY * deltaTime + gravity * Mathf.Pow(deltaTime, 2) / 2;
        tmpSpeedY += gravity * deltaTime;
        tmpPosition += Vector3.down * dis;
        tmpPosition += GetDeltaPos();
        float tmphgh = GetGroundHeight();
        // Landing clamps to the ground height; SetToGround then despawns a dead enemy or switches
        // a living one to Running.
        if (tmpPosition.y <= tmphgh)
        {
            tmpPosition.y = tmphgh;
            SetToGround();
        }
        Trans.position = tmpPosition;
    }
    //可以移动的下落
    void ai_Running(float deltaTime)
    {
        // 寄生受击感后退
        tmpPosition = Trans.position;
        if (mControl.chaseType == AirEnemyControl.ChaseType.ChaseWhenFallGround)
        {
            // Moves toward last frame's player position at chaseSpeed. The direction is not
            // flattened, so it has a vertical component whenever the heights differ.
            tmpPosition += mControl.chaseSpeed * (tmpHeroPos - Trans.position).normalized * deltaTime;
        }
        else
        {
            // After knockback, slides back toward the pre-hit spot at 50 units per second. When
            // less than one unit remains, backPos is zeroed and that remainder is left in place.
            if (mHurtTime < -0.5f && backPos != Vector3.zero)
            {
                Vector3 deltaBackPos = 50f * backPos.normalized * deltaTime;
                backPos -= deltaBackPos;
                tmpPosition -= deltaBackPos;
                if (backPos.sqrMagnitude <= 1f)
                {
                    backPos = Vector3.zero;
                }
            }
            if (mControl.chaseType == AirEnemyControl.ChaseType.KeepDistance)
            {
                tmpPosition += GetDeltaPos();
                // Clamped only from below, so the enemy may end up above the ground but never
                // inside it.
                float tmphgh = GetGroundHeight();
                if (tmpPosition.y < tmphgh) tmpPosition.y = tmphgh;
            }

        }
        Trans.position = tmpPosition;
    }
    /// <summary>
    /// 定时使枪口看向主角
    /// </summary>
    void SlowUpdate()
    {
        // Invoked every 0.5 s from Init. It destroys the enemy once it is no longer in front of
        // the player. Otherwise it turns the enemy toward the player at its own height, so it only
        // rotates about the vertical axis.
        if (!Utils.IsInFrontOfPlayer(Trans.position)) DestorySelf();
        else if (!mControl.IsLookAtNothing)
        {
            tmpPosition = PlayerControl.Instance.trans.position;
            tmpPosition.y = Trans.position.y;
            Trans.LookAt(tmpPosition);
        }
    }
    #endregion

    #region 
    /// <summary>
    /// 从生成点开始
    /// </summary>
    public void Init(AirEnemyControl cotrol)
    {
        // Resets every per-spawn field, because instances are reused through LTPoolManager. The
        // ground comes from the control's parent hierarchy and may be null, in which case the
        // player's height is used as the ground.
        mCurGround = cotrol.gameObject.GetComponentInParent<Ground>();
        mControl = cotrol;
        mSegIndex = 0;
        mCurveTime = 0;
        tmpSpeedY = 0;
        mCurTime = 0;
        mHurtTime = -1f;
        mHurtDir = Vector3.forward;
        mDieDir = Vector3.zero;
        backPos = Vector3.zero;
        mInitScale = Trans.localScale;
        mInitPos = Trans.position;
        // Picks the lifetime escape side with a 50/50 chance.
        mEscapeDir = UnityEngine.Random.Range(0f, 1f) < 0.5 ? 1 : -1;

        // The hand weapon is shown whenever attackCount is not negative.
        Weapon_Initalize(cotrol.attConfig.attackCount >= 0);
        InvokeRepeating("SlowUpdate", 0f, 0.5f);

        tmpHeroPos = PlayerControl.Instance.trans.position;
        // If the control's curveId resolves to a curve, the enemy starts at the curve's first
        // point offset by its spawn position. Otherwise it starts in Running when it has no
        // parachute, or in Fall with the parachute hidden.
        if (BezierCurveManager.Instance.SetBezierUtil(cotrol.curveId, ref mCurve))
        {
            type = AirEnemyMoveType.Curve;
            Trans.position = mCurve.GetPointAtDistance(0) + mInitPos;
            mCurve.OnFinished(bezier => { this.type = AirEnemyMoveType.Fall; });
            if (parachuteAnimation != null)
            {
                SetParachuteVisable(true);
                AnimationExpend.PlayAnimation(parachuteAnimation, Ani_State_Fly, true, false);
            }
            AnimationExpend.PlayAnimation(selfAnimation, Ani_State_Fly, true, false);
        }
        else
        {
            // 没有降落伞，从降落到可以活动
            if (null == parachuteAnimation)
            {
                type = AirEnemyMoveType.Running;
                AnimationExpend.PlayAnimation(selfAnimation, Ani_State_Run, true, false);
            }
            else
            {
                type = AirEnemyMoveType.Fall;
                SetParachuteVisable(false);
                AnimationExpend.PlayAnimation(selfAnimation, Ani_State_Run, true, false);
            }
        }
        #region 数值
        var levelModel = LevelModelManager.Instance;
        // Endless levels with a positive airEnemyLevel override the control's HP and level for the
        // health bar.
        if (levelModel.IsEndlessLevel() && levelModel.airEnemyLevel > 0)
        {
            mCurHp = levelModel.airEnemyHp;
            blood.init(levelModel.airEnemyLevel, levelModel.airEnemyHp, levelModel.airEnemyHp, 0);
        }
        else
        {
            mCurHp = cotrol.HP;
            blood.init(cotrol.level, mCurHp, cotrol.HP, 0);
        }
        // 血条
        blood.gameObject.SetActive(true);
        #endregion
        //修改层级
        Utils.SetGameObject_layer(Trans, LayerManager.Instance.EnemyLayer);
        //是否有A点出现的特效
        if (comeParticle && !QualityManager.isLow)
        {
            if (type == AirEnemyMoveType.Running || type == AirEnemyMoveType.Fall)
            {
                bool preActive = parachuteAnimation != null ? parachuteAnimation.gameObject.activeSelf : false;
                SetParachuteVisable(false);
                selfAnimation.gameObject.SetActive(false);
                Utils.SetGameObject_layer(Trans, 0);
                Utils.PlayParticleSystem(comeParticle);
                BackgroundWorker.Instance.Play(delayShowTime, delegate
                {
                    SetParachuteVisable(preActive);
                    selfAnimation.gameObject.SetActive(true);
                    Utils.SetGameObject_layer(Trans, LayerManager.Instance.EnemyLayer);
                });
            }
            else
            {
                comeParticle.SetActive(false);
            }
        }
        if (critParticle)
        {
            critParticle.SetActive(false);
        }
        curLostCoin = null;
        // Scans every entry, so a later matching level overrides an earlier one.
        for (int i = 0; lostCoin != null && i < lostCoin.Length; i++)
        {
            if (lostCoin[i].level == cotrol.level)
            {
                curLostCoin = lostCoin[i];
            }
        }

    }


    public override void OnHurt(int damage, Vector3 hurtDir)
    {
        //已经死亡的不再反应受击对象
        if (type == AirEnemyMoveType.WaitToDead || type == AirEnemyMoveType.DeadFall) return;
        // A crit comes either from the control's flag or from the shared crit counter, which is
        // reset once used.
        var crit = mControl.IsBeCrited || (BulletCreateUtils.Instance && BulletCreateUtils.Instance.IsCrit());
        if (crit)
        {
            damage = 2 * damage;
            if (BulletCreateUtils.Instance) BulletCreateUtils.Instance.ResetCritCount();
            if (critParticle)
            {
                Utils.PlayParticleSystem(critParticle);
            }
        }
        // The health bar receives at most the remaining HP. For example, with 30 HP and a 50 crit
        // (100), the bar drops 30, mCurHp goes to -70 and the popup shows -100.
        blood.hurtBlood(Mathf.Min(damage, mCurHp));
        bool onGround = type == AirEnemyMoveType.Curve || type == AirEnemyMoveType.Fall;
        //空中移动不过分
        Vector3 newHurtDir = hurtDir;
        // While on the curve or falling, a hit can push up but not down; in every other state
        // vertical knockback is removed.
        newHurtDir.y = onGround ? Mathf.Max(0f, newHurtDir.y) : 0;
        // Cancels a pending Weapon_Attack warning and any hurt-pause coroutine. If an attack was
        // in progress, the wait for the next one is capped at attackRecoverTime, still measured
        // from the last attack start.
        StopAllCoroutines();
        if (attackFlag)
        {
            mNextAttackStep = Mathf.Min(mNextAttackStep, attackRecoverTime);
        }
        if ((mCurHp -= damage) > 0)
        {
            PlayHurtAnimation(newHurtDir);
        }
        else
        {
            // Saved before DestorySelf so the death push uses the killing hit's direction.
            mDieDir = newHurtDir;
            Utils.PlayClip(dieClip);
            DestorySelf();
            DropItem();
            LevelModelManager.Instance.KillEnemy(this);
        }
        Utils.ShowUIHurt(crit, -damage, Trans.position);
    }
    /// <summary>
    /// 掉落道具
    /// </summary>
    private void DropItem()
    {

        if (curLostCoin != null)
        {
            // The integer Random.Range excludes its upper bound, hence the +1. For example, min 1
            // and max 3 yields 1 to 3 coins.
            int coinCount = UnityEngine.Random.Range(curLostCoin.minCount, curLostCoin.maxCount + 1);
            for (int i = 0; i < coinCount; i++)
            {
                GameObject item = LTPoolManager.Instance.Spawn("PickUp", 1, true);
                item.transform.rotation = Quaternion.identity;
                item.transform.position = Trans.position + Vector3.up;
                item.SetActive(true);
                PickupSpawn coin = item.GetComponent<PickupSpawn>();
                coin.Init(true);
                coin.coinFlyEffect.ShowCoinEffect(Trans.position + Vector3.up);
            }
        }

        // Random.Range(0,100) returns 0 to 99, so rate is a percentage: 100 always drops, 0 never
        // does.
        if (FlyToHero.Kind.none != mControl.dropConfig.kind && UnityEngine.Random.Range(0,100) < mControl.dropConfig.rate)
        {

            // The resource path is a kind-dependent prefix followed by the drop id.
            string path = ((FlyToHero.Kind.Weapon == mControl.dropConfig.kind) ? @"Gun/Prop_gun" : @"Gun/Item_") + mControl.dropConfig.id;
            GameObject item = UnityEngine.GameObject.Instantiate(UnityEngine.Resources.Load(path),
                Trans.position, Quaternion.identity) as GameObject;
            var flyToHero = item.AddComponent<FlyToHero>();
            flyToHero.Initalize(mControl.dropConfig.kind, mControl.dropConfig.id);
        }
    }

    /// <summary>
    /// 爆头
    /// </summary>
    /// <returns></returns>
    IEnumerator DeadInAir()
    {
        // Each of the three phases scales its clip speed to clipLength / phaseTime, so the clip
        // fills the configured time. For example, a 1 s clip with upTime 0.5 plays at speed 2.
        float tmpTime = airConfig.upTime;
        selfAnimation[Ani_State_DeadUp].speed = AnimationExpend.GetLength(selfAnimation, Ani_State_DeadUp) / tmpTime;
        AnimationExpend.PlayAnimation(selfAnimation, Ani_State_DeadUp, false, false);
        Vector3 tmpTargetPos = Trans.position + airConfig.upDist * Vector3.up;
        if (mControl.openDieEffect)
        {
            tmpTargetPos += deadBackDist * mDieDir;
        }
        Trans.DOMove(tmpTargetPos, tmpTime, false);
        yield return new WaitForSeconds(tmpTime);
        //开始空中
        tmpTime = airConfig.airTime;
        selfAnimation[Ani_State_DeadAir].speed = AnimationExpend.GetLength(selfAnimation, Ani_State_DeadAir) / tmpTime;
        AnimationExpend.PlayAnimation(selfAnimation, Ani_State_DeadAir, false, false);
        yield return new WaitForSeconds(tmpTime);
        //开始下坠
        tmpTime = airConfig.downTime;
        selfAnimation[Ani_State_DeadDown].speed = AnimationExpend.GetLength(selfAnimation, Ani_State_DeadDown) / tmpTime;
        AnimationExpend.PlayAnimation(selfAnimation, Ani_State_DeadDown, false, false);
        yield return new WaitForSeconds(tmpTime);
        // Hands the body to ai_Fall. tmpSpeedY was zeroed in DestorySelf, and touching ground then
        // despawns it through SetToGround.
        type = AirEnemyMoveType.DeadFall;
    }

    /// <summary>
    /// 销毁实例
    /// </summary>
    public override void DestorySelf()
    {
        // Repeated calls are ignored once dead, so lifetime escape, SlowUpdate and OnHurt can all
        // call this without double cleanup.
        if (type == AirEnemyMoveType.WaitToDead || type == AirEnemyMoveType.DeadFall) return;
        base.DestorySelf();
        tmpSpeedY = 0;
        // While on the curve or falling, the body simply drops under gravity. Otherwise it plays
        // the DeadInAir sequence when a DeadUp clip exists, or else a push plus the Dead clip, and
        // returns to the pool after the clip's length.
        bool onGround = type == AirEnemyMoveType.Curve || type == AirEnemyMoveType.Fall;
        if (onGround)
        {
            AnimationExpend.PlayAnimation(selfAnimation, Ani_State_FlyDead, false, false);
            type = AirEnemyMoveType.DeadFall;
        }
        else
        {
            type = AirEnemyMoveType.WaitToDead;
            if (selfAnimation[Ani_State_DeadUp] != null)
            {
                StartCoroutine(DeadInAir());
            }
            else
            {
                if (mControl.openDieEffect)
                {
                    Trans.DOMove(Trans.position + deadBackDist * mDieDir, 0.2f, false);
                }
                string ani_state_str = Ani_State_Dead;
                AnimationExpend.PlayAnimation(selfAnimation, ani_state_str, false, false);
                BackgroundWorker.Instance.Play(AnimationExpend.GetLength(selfAnimation, ani_state_str), delegate
                {
                    LTPoolManager.Instance.Despawn(this.gameObject);
                    Utils.PlayParticle((LTPoolConfig.Kind_Particle)DisappearParticleId, Trans.position);
                });
            }
        }
        // Zeroing HP makes CheckDead true even when the enemy was removed without being killed,
        // which stops attacks and hurt handling in LateUpdate.
        mCurHp = 0;
        Trans.localScale = mInitScale;
        blood.gameObject.SetActive(false);
        Utils.SetGameObject_layer(Trans, 0);
        SetParachuteVisable(false);
        if (TutorialManager.instance.CurTutorialEnemy == this)
        {
            TutorialManager.instance.CurTutorialEnemy = null;
            if (GameRunUI.instance) GameRunUI.instance.HideFinger();
        }
    }

    public override bool CanShoot()
    {
        // Also false while the spawn particle keeps the body hidden.
        return !CheckDead() && selfAnimation.gameObject.activeSelf;
    }

    public override bool CheckDead()
    {
        return mCurHp <= 0;
    }
    //移除注册
    void OnDespawned()
    {
        EnemyManager.Instance.RemoveEnemy(this);
    }
    #endregion
    /// <summary>
    /// 更新当前地面
    /// </summary>
    private void UpdateGround()
    {
        if (null == mCurGround) return;
        // Moves to the next ground once the enemy passes the current ground's end in z, restarting
        // at its first segment.
        if (mCurGround.EndPoint.position.z <= Trans.position.z)
        {
            mCurGround = mCurGround.nextGround;
            mSegIndex = 0;
        }
        if (null == mCurGround) return;// 没有地面了
        Transform[] nodes = mCurGround.trackNode;
        // Both dot products being non-negative means the position projects between the two nodes
        // of segment i. The search starts at mSegIndex, so the index never moves backward; if no
        // segment matches, the old index is kept.
        for (int i = mSegIndex; i < nodes.Length - 1; ++i)
        {
            var dir = nodes[i + 1].position - nodes[i].position;
            if (Vector3.Dot(Trans.position - nodes[i].position, dir) >= 0
                && Vector3.Dot(Trans.position - nodes[i+1].position,-dir) >= 0)
            {
                mSegIndex = i;
                return;
            }
        }
    }
    /// <summary>
    /// 地面高度
    /// </summary>
    /// <returns></returns>
    private float GetGroundHeight()
    {
        if (null == mCurGround) return PlayerControl.Instance.trans.position.y;
        Transform[] nodes = mCurGround.trackNode;
        // Linear interpolation by z within the current segment. For example, nodes at (z 0, y 0)
        // and (z 10, y 2) with the enemy at z 5 give f 0.5 and height 1. f is not clamped, so
        // outside the segment the line is extrapolated.
        float f = (Trans.position.z - nodes[mSegIndex].position.z) /
            (nodes[mSegIndex + 1].position.z - nodes[mSegIndex].position.z);
        return nodes[mSegIndex].position.y + f * (nodes[mSegIndex + 1].position.y - nodes[mSegIndex].position.y);
    }
    /// <summary>
    /// 下落到地面
    /// </summary>
    private void SetToGround()
    {
        // Touching ground while dead removes the enemy and plays the disappear particle; a living
        // enemy starts running with the parachute hidden.
        if (type == AirEnemyMoveType.WaitToDead || type == AirEnemyMoveType.DeadFall)
        {
            LTPoolManager.Instance.Despawn(this.gameObject);
            Utils.PlayParticle((LTPoolConfig.Kind_Particle)DisappearParticleId, Trans.position);
        }else
        {
            type = AirEnemyMoveType.Running;
            SetParachuteVisable(false);
            AnimationExpend.PlayAnimation(selfAnimation, Ani_State_Run, true, false);
        }
    }
    /// <summary>
    /// 恢复默认动画
    /// </summary>
    private void PlayDefaultAnimation()
    {
        if (AirEnemyMoveType.Running == type)
        {
            AnimationExpend.PlayAnimation(selfAnimation, Ani_State_Run, true, false);
        }
        else
        {
            // The Fly clip is used only while a parachute is visible; a parachute-less airborne
            // enemy plays Run.
            if (parachuteAnimation && parachuteAnimation.gameObject.activeSelf)
            {
                AnimationExpend.PlayAnimation(parachuteAnimation, Ani_State_Fly, true, false);
                AnimationExpend.PlayAnimation(selfAnimation, Ani_State_Fly, true, false);
            }
            else
            {
                AnimationExpend.PlayAnimation(selfAnimation, Ani_State_Run, true, false);
            }
        }
    }
    /// <summary>
    /// 播受击动画
    /// </summary>
    /// <param name="dir">受击方向</param>
    private void PlayHurtAnimation(Vector3 dir)
    {
        // Starts the knockback timer that LateUpdate consumes.
        mHurtTime = hurt.duration;
        mHurtDir = dir;
        Utils.PlayClip(hurtClip);
        if (AirEnemyMoveType.Running == type)
        {
            if (mControl.openHurtPause)
            {
                StartCoroutine(AnimationExpend.PlayPause
                    (selfAnimation, Ani_State_GroundHurt, hurtPause.percent, hurtPause.duration, hurtPause.speed));
            }
            else
            {
                AnimationExpend.PlayAnimation(selfAnimation, Ani_State_GroundHurt, false, false);
            }
        }
        else
        {
            AnimationExpend.PlayAnimation(selfAnimation, Ani_State_FlyHurt, false, false);
        }

        if (!mControl.openHurtEffect || hurt.duration <= float.Epsilon) return;
        // Completes any tween on this transform before starting a new one, so scale and height
        // snap to their end values instead of stacking.
        if (DOTween.IsTweening(Trans))
        {
            DOTween.Kill(Trans, true);
        }
        Sequence sq;
        if (AirEnemyMoveType.Running == type)
        {
            sq = DOTween.Sequence();
            // Hop up by hurt.height while scaling, hold for inAirTime, then return to the height
            // captured when the sequence was built. The total time is 2·duration + inAirTime.
            // SetId(Trans) lets the next hit find this sequence through DOTween.Kill(Trans, true).
            sq.Append(Trans.DOMoveY(Trans.position.y + hurt.height, hurt.duration, false))
                .Join(Trans.DOScale(hurt.scale * mInitScale, hurt.duration))
                .AppendInterval(hurt.inAirTime)
                .Append(Trans.DOMoveY(Trans.position.y, hurt.duration, false))
                .Join(Trans.DOScale(mInitScale, hurt.duration))
                .SetId(Trans);
        }
        else
        {
            sq = DOTween.Sequence();
            sq.Append(Trans.DOScale(hurt.scale * mInitScale, hurt.duration))
                .AppendInterval(hurt.inAirTime)
                .Append(Trans.DOScale(mInitScale, hurt.duration));
        }

    }
    /// <summary>
    /// 设置降落伞显示
    /// </summary>
    /// <param name="var"></param>
    private void SetParachuteVisable(bool var)
    {
        if (parachuteAnimation != null)
        {
            parachuteAnimation.gameObject.SetActive(var);
        }
    }

    #region 攻击
    public void SetAttackStep(List<float> data, float maxDelay, AttackConfig config)
    {
        // Null or empty data leaves the previous list untouched.
        if (null == data || 0 == data.Count) return;
        attackStepList.Clear();
        attackStepList.AddRange(data);
        // Adds maxDelay to every step, then pads with the last value up to attackCount. For
        // example, data [0.5, 1], maxDelay 0.2 and attackCount 4 give [0.7, 1.2, 1.2, 1.2].
        for (int i = 0; i < attackStepList.Count; i++)
        {
            attackStepList[i] = attackStepList[i] + maxDelay;
        }
        float lastValue = attackStepList[attackStepList.Count - 1];
        for (int i = attackStepList.Count; i < config.attackCount; i++)
        {
            attackStepList.Add(lastValue);
        }
    }

    float GetAttackStep()
    {
        // The first attack waits only attackDelay. Attack n then uses step n−1 while n is below
        // the list's length, and the last step afterwards. For example, with [0.7, 1.2, 1.2, 1.2],
        // after the first attack the gap is 0.7, and after the fourth it is 1.2.
        if (0 == mCurAttCount)
        {
            return 0;
        }
        else if (attackStepList.Count > 0)
        {
            return attackStepList.Count > mCurAttCount
                ? attackStepList[mCurAttCount - 1]
                : attackStepList[attackStepList.Count - 1];
        }
        else
        {
            return mControl.attConfig.attackDelay;
        }
    }

    void Weapon_Initalize(bool weaponActive)
    {
        if (weapon.weaponInHand != null) weapon.weaponInHand.SetActive(weaponActive);
        if (weapon.warning) weapon.warning.SetActive(false);
        mCurAttCount = 0;
        mNextAttackStep = GetAttackStep();
        mPreAttackTime = 0f;
        attackFlag = false;
    }
    /// <summary>
    /// 攻击
    /// </summary>
    /// <returns></returns>
    IEnumerator Weapon_Attack()
    {
        // Attacks only with a visible hand weapon and a positive weaponId. attackFlag stays true
        // from here until Attack runs, which lets OnHurt shorten the recovery.
        if (weapon.weaponInHand != null && weapon.weaponId > 0 &&
            weapon.weaponInHand.activeSelf)
        {
            attackFlag = true;
            if (weapon.warning) weapon.warning.SetActive(true);
            Utils.PlayParticleSystem(weapon.warning);
            yield return new WaitForSeconds(Utils.GetParticleLength(weapon.warning));
            //播放攻击动画
            if (weapon.warning) weapon.warning.SetActive(false);
            AnimationExpend.PlayAnimation(selfAnimation, Ani_State_AttackLeft, false, false);
        }
    }
    public override void Attack()
    {
        base.Attack();
        // The projectile spawns at the hand weapon and aims at the player. The hand weapon hides
        // once the started-attack count reaches attackCount.
        GameObject weaponObject = LTPoolManager.Instance.Spawn(LTPoolConfig.Kind_Prefab.Weapon.ToString(), weapon.weaponId);
        weaponObject.transform.position = weapon.weaponInHand.transform.position;
        weaponObject.transform.LookAt(PlayerControl.Instance.trans.position);
        weapon.weaponInHand.SetActive(mCurAttCount < mControl.attConfig.attackCount);
        bool flyWeaponFly = false;
        // With a positive attackFlyTime and both AttackTarget and AttackControl children present
        // on the control, the projectile receives those points as offsets from the control;
        // otherwise it uses its default flight.
        if (mControl.attackFlyTime > Mathf.Epsilon)
        {
            Transform attackTarget = mControl.transform.FindChild("AttackTarget");
            Transform attackControl = mControl.transform.FindChild("AttackControl");
            if (attackTarget && attackControl)
            {
                flyWeaponFly = true;

                weaponObject.GetComponent<FlyWeapon>()
                    .Init(mControl.attackFlyTime,
                    attackControl.position - mControl.Trans.position,
                    attackTarget.position - mControl.Trans.position);
            }
        }

        if (!flyWeaponFly)
        {
            weaponObject.GetComponent<FlyWeapon>().Init();
        }
        attackFlag = false;
    }
    #endregion
    void OnTriggerEnter(Collider collider)
    {
        // Falling or dead bodies that touch an obstacle snap to the top of the collider and land,
        // or despawn if dead. Because of the else-if, a Running enemy touching an obstacle only
        // reaches the player check.
        if ((type == AirEnemyMoveType.Fall
            || type == AirEnemyMoveType.DeadFall
            || type == AirEnemyMoveType.WaitToDead)
            && collider.gameObject.layer == LayerManager.Instance.ObstacleLayer)
        {
            tmpPosition = Trans.position;
            tmpPosition.y = collider.bounds.max.y;
            Trans.position = tmpPosition;
            SetToGround();
        }
        else if (collider.CompareTag("Player"))
        {
            if (!CheckDead())
            {
                // A living enemy that touches the player raises the obstacle event and dies, and
                // is counted as a kill without dropping items.
                GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(this, PlayerControl.Instance));
                Utils.PlayClip(dieClip);
                DestorySelf();
                LevelModelManager.Instance.KillEnemy(this);
            }
        }
    }
}
