/*
 * Base for pooled bullets: Awake caches the BulletConfig, OnSpawned resets lifetime, target and
 * effects, and Initalize records where on the target the bullet aims. The owner calls IsCanRecycle
 * each frame, which runs Logic while the bullet flies. Once DestorySelf has played the hit effect,
 * it instead times that effect until the bullet can be returned. OnSpawned clears Target, so
 * Target and TargetPos must be set after it and before Initalize.
 */
using UnityEngine;

///<summary>
/// 子弹的基类
/// </summary>
[RequireComponent(typeof(BulletConfig))]
public class Bullet : MonoBehaviour
{
    protected BulletConfig mConfig;
    protected Transform mTransSelf;
    private Vector3 mDirection;
    
    private int mDamage;
    protected float mLifeTime;
    protected float mCurrentDist;
    protected float MaxDistance = 200;
    [HideInInspector]
    public EnemyBase Target;
    /// <summary>
    /// Offset from the target's center to the aimed point, kept so the aim follows a moving target.
    /// </summary>
    Vector3 targetOffsetPos;
    [HideInInspector]
    public Vector3 TargetPos;
    [HideInInspector]
    public IBulletHost mHost;

    virtual public void Awake()
    {
        mTransSelf = transform;
        mConfig = gameObject.GetComponent<BulletConfig>();
        mConfig.Initalize();
    }

    virtual public void OnSpawned()
    {
        mLifeTime = 0;
        mCurrentDist = 0;
        Target = null;
        mConfig.ResetParticle();
    }

    virtual public void Initalize()
    {
        if (Target != null)
        {
            // Example: TargetPos (5,1,0) and center (4,1,0) give offset (1,0,0); if the enemy
            // moves to (10,1,0), GetTargetPos returns (11,1,0).
            targetOffsetPos = TargetPos - Target.CenterPoint.position;
        }
        // mHost is cleared here, so a host must be assigned after Initalize.
        mHost = null;
    }

    public UnityEngine.Vector3 GetTargetPos()
    {
        if (Target != null)
        {
            return Target.CenterPoint.position + targetOffsetPos;
        }
        return TargetPos;
    }

    /// <summary>
    /// 每帧调用该方法
    /// </summary>
    /// <returns></returns>
    public bool IsCanRecycle()
    {
        mLifeTime += Time.deltaTime;
        
        // Once dead the bullet stops running Logic, and recycling depends only on the hit-effect
        // timer.
        if (mConfig.IsDead)
            return mConfig.IsCanRecycle(Time.deltaTime);

        Logic();
        return false;
    }

    /// <summary>
    /// 子弹逻辑
    /// </summary>
    virtual protected void Logic()
    {
        // The base class only turns the bullet toward its target; moving it is left to subclasses.
        if (Target != null)
            mTransSelf.LookAt(Target.CenterPoint.position);
        else
            mTransSelf.LookAt(TargetPos);
    }

    virtual public void DestorySelf()
    {
        // Skipping when already dead keeps a second hit from replaying the effect.
        if (mConfig.IsDead)
            return;

        mConfig.PlayParticle();
    }

    /// <summary>
    /// 攻击目标对象
    /// </summary>
    /// <param name="enemy"></param>
    protected void AttackObject(EnemyBase enemy)
    {
        if (enemy)
        {
            // Only enemies that accept shots take damage, using the Damage and Direction set
            // beforehand.
            if (enemy.CanShoot())
            {
                enemy.OnHurt(Damage, Direction);
            }
        }
    }


    protected void PlayDestoryClip()
    {
        Utils.PlayClip(mConfig.dieClip);
    }

    public Vector3 Direction
    {
        get { return mDirection; }
        set { mDirection = value; }
    }

    public int Damage
    {
        get { return mDamage; }
        set { mDamage = value; }
    }
}
