/*
 * Drives a pooled enemy along a path, pauses it to attack, and then sends it back. Initalize
 * builds a ZPStudio.CurvePath from the controller and picks the first state. Each LateUpdate then
 * advances stateTime and calls the handler that Awake stored in StateUpdateFun for the current
 * WalkerState. The usual cycle is an optional Bezier entry, a walk out, an attack pause of
 * mControl.stayTime, and the same curve walked in reverse, ending in DestorySelf. Lethal hits and
 * leaving the player's front also lead to DestorySelf, which marks the state Dead and hands the
 * object back to LTPoolManager after the death clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Walker : EnemyBase
{
    const string Ani_State_Idle = "Run";
    const string Ani_State_Attack = "Attack_Right";
    const string Ani_State_Hurt = "GroundHurt";
    const string Ani_State_Die = "Dead";

    public Animation mAnim;
    public AnimationCurve speedCurve;

    WalkerControl mControl;
    public UISliderBlood blood;

    int mCurHp;
    bool isBack = false;
    Vector3 startPos;
    Vector3 endPos;
    float curMoveTime;
    BezierUtil mBeizer;
    ZPStudio.CurvePath mCurve;

    float attackTime;
    float stateTime;
    public float attackStep = 3f;
    public int weaponId = -1;
    /// <summary>
    /// Starts as Dead, so LateUpdate does nothing until Initalize picks a live state.
    /// </summary>
    WalkerState _State = WalkerState.Dead;

    WalkerState State
    {
        get { return _State; }
        // Every state change restarts stateTime, which the Bezier and curve handlers use as their
        // clock.
        set { _State = value; stateTime = 0; }
    }

    public override void Awake()
    {
        base.Awake();
        AnimationExpend.SafePlayAnim(mAnim, Ani_State_Idle, true);
        mBeizer = gameObject.GetComponentOK<BezierUtil>();

        // Indexes follow the WalkerState order, so a new state needs both an enum member and a
        // larger array than the current four slots.
        StateUpdateFun[(int)WalkerState.Beizer] = ai_Beizer;
        StateUpdateFun[(int)WalkerState.Walk] = ai_Curve;
        StateUpdateFun[(int)WalkerState.Attack] = ai_Attack;
        StateUpdateFun[(int)WalkerState.Dead] = () => { };
    }

    public void Initalize(WalkerControl _control)
    {
        mControl = _control;
        isBack = false;
        attackTime = 0;
        curMoveTime = 0;

        Utils.SetGameObject_layer(Trans, LayerManager.Instance.EnemyLayer);

        if (_control.moveType == MoveType.Curve)
        {
            mCurve = new ZPStudio.CurvePath(_control.moveTime, _control.curvePivots,
                speedCurve);
        }
        else
        {
            // Without curve pivots, a three-point path runs from the current position to the
            // controller's Dest child through their midpoint, e.g. (0,0,0) to (10,0,0) puts the
            // middle point at (5,0,0).
            Vector3[] Points = new Vector3[3];
            Points[0] = Trans.position;
            Points[2] = _control.transform.FindChild("Dest").position;
            Points[1] = (Points[0] + Points[2]) / 2;
            mCurve = new ZPStudio.CurvePath(_control.moveTime,
                Points, speedCurve);
        }

        startPos = mCurve.GetPositionAtTime(0);
        endPos = mCurve.GetPositionAtTime(1);
        // When a Bezier is registered for curveId, the walker first follows it offset by startPos
        // and switches to Walk when it finishes; otherwise a path whose ends coincide means a
        // stationary enemy that starts by attacking.
        if (BezierCurveManager.Instance.SetBezierUtil(_control.curveId, ref mBeizer))
        {
            State = WalkerState.Beizer;

            Trans.position = mBeizer.GetPointAtDistance(0) + startPos;
            mBeizer.OnFinished(delegate(BezierUtil bezier)
            {
                State = WalkerState.Walk;
            });
        }
        else
        {
            if (startPos == endPos)
            {
                State = WalkerState.Attack;
            }
            else
            {
                State = WalkerState.Walk;
            }
        }

        // Health is refilled from the controller on every Initalize, since the same pooled
        // instance can be reused.
        mCurHp = _control.HP;
        blood.init(_control.level, mCurHp, _control.HP, 0);
        blood.gameObject.SetActive(true);

        AnimationExpend.SafePlayAnim(mAnim, Ani_State_Idle, true);
    }

    public override void OnHurt(int damage, Vector3 hurtDir)
    {
        // A crit doubles the damage and resets the shared crit counter, e.g. 20 becomes 40.
        bool isCrit = BulletCreateUtils.Instance && BulletCreateUtils.Instance.IsCrit();
        if (isCrit)
        {
            damage *= 2;
            BulletCreateUtils.Instance.ResetCritCount();
        }

        // The bar only loses what health remains, so with 30 left a 40 hit drains 30 while mCurHp
        // drops to -10 and the enemy dies.
        blood.hurtBlood(Mathf.Min(damage, mCurHp));
        if ((mCurHp -= damage) > 0)
        {
            // Stopping coroutines also cancels a StartAttack in progress, so a hit before its
            // midpoint spawns no weapon.
            StopAllCoroutines();
            StartCoroutine(AnimPlayOnceCoroutine(Ani_State_Hurt, Ani_State_Idle));
        }
        else
        {
            DestorySelf();
            LevelModelManager.Instance.KillEnemy(this);
        }

        Utils.ShowUIHurt(isCrit, -damage, Trans.position);
    }

    public void LateUpdate()
    {
        if (Master.GameState != GameState.Running || _State == WalkerState.Dead) return;

        // Enemies no longer in front of the player are removed without counting as a kill.
        if (!Utils.IsInFrontOfPlayer(Trans.position))
        {
            DestorySelf();
        }
        else
        {
            stateTime += Time.deltaTime;
            StateUpdateFun[(int)_State]();
        }
    }

    void ai_Beizer()
    {
        Trans.position = mBeizer.GetPointAtDistance(stateTime) + startPos;
    }
    void ai_Walk()
    {
        curMoveTime += Time.deltaTime;
        Trans.position = Vector3.Lerp(StartPos, EndPos,
            curMoveTime / mControl.moveTime);

        if (Vector3.Distance(Trans.position, EndPos) <= Mathf.Epsilon)
        {
            ai_WalkOver();
        }
    }

    /// <summary>
    /// The first arrival flips isBack to true and pauses to attack; the second, after the reverse
    /// walk, removes the enemy.
    /// </summary>
    void ai_WalkOver()
    {
        isBack = !isBack;

        if (isBack)
        {
            State = WalkerState.Attack;
        }
        else
        {
            DestorySelf();
        }
    }

    void ai_Curve()
    {
        curMoveTime += Time.deltaTime;
        // On the way back the curve is sampled from its end toward its start, e.g. with duration 4
        // and stateTime 1 the position is taken at time 3.
        float posTime = isBack ? mCurve.GetDuration() - stateTime
            : stateTime;
        Trans.position = mCurve.GetPositionAtTime(posTime);
        // curMoveTime, not stateTime, decides when the walk ends; ai_Attack zeroes it before the
        // return trip.
        if (mCurve.IsOver(curMoveTime))
        {
            ai_WalkOver();
        }
    }


    void ai_Attack()
    {
        // attackTime is only zeroed by Initalize and after each shot, so time left from the first
        // attack pause counts toward the first shot of the second.
        attackTime += Time.deltaTime;
        if (stateTime >= mControl.stayTime)
        {
            State = WalkerState.Walk;
            curMoveTime = 0;
        }
        else if (attackTime >= attackStep)
        {
            attackTime = 0;
            // With weaponId left at -1 the walker waits out stayTime without firing.
            if (weaponId > 0)
            {
                StartCoroutine(StartAttack());
            }
        }
    }

    Vector3 StartPos
    {
        get
        {
            return isBack ? endPos : startPos;
        }
    }

    Vector3 EndPos
    {
        get
        {
            return isBack ? startPos : endPos;
        }
    }

    IEnumerator StartAttack()
    {
        // The weapon leaves halfway through the attack clip, and idle resumes once the clip's full
        // length has passed.
        float animLength = AnimationExpend.GetLength(mAnim, Ani_State_Attack);
        AnimationExpend.SafePlayAnim(mAnim, Ani_State_Attack);
        yield return new WaitForSeconds(0.5f * animLength);
        GameObject go = LTPoolManager.Instance.Spawn(LTPoolConfig.Weapon, weaponId, true);
        go.transform.position = Trans.position;
        // The projectile is aimed at where the player stands at the moment of spawning.
        go.transform.LookAt(PlayerControl.Instance.trans.position);
        go.GetComponent<FlyWeapon>().Init();

        yield return new WaitForSeconds(0.5f * animLength);
        AnimationExpend.SafePlayAnim(mAnim, Ani_State_Idle, true);
    }

    void OnDespawned()
    {
        EnemyManager.Instance.RemoveEnemy(this);
    }

    public override void DestorySelf()
    {
        // The Dead guard keeps repeated calls from playing the death clip and despawning twice.
        if (_State == WalkerState.Dead)
            return;
        base.DestorySelf();
        _State = WalkerState.Dead;
        AnimationExpend.SafePlayAnim(mAnim, Ani_State_Die);
        // Despawn is delayed by the death clip's length so the clip can play, while layer 0 takes
        // the body off the enemy layer set in Initalize.
        LTPoolManager.Instance.Despawn(gameObject, AnimationExpend.GetLength(mAnim, Ani_State_Die));
        Utils.SetGameObject_layer(Trans, 0);
    }

    /// <summary>
    /// Plays clipName once, then loops nextClipName after that clip's length.
    /// </summary>
    IEnumerator AnimPlayOnceCoroutine(string clipName, string nextClipName)
    {
        AnimationExpend.SafePlayAnim(mAnim, clipName);
        yield return new WaitForSeconds(AnimationExpend.GetLength(mAnim, clipName));
        AnimationExpend.SafePlayAnim(mAnim, nextClipName, true);
    }

    enum WalkerState
    {
        Beizer,
        Walk,
        Attack,
        Dead,
    }
    static voidCall md;
    voidCall[] StateUpdateFun = new voidCall[4];
}
