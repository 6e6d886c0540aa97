/*
 * Base behaviour for enemies. It caches the Transform in Awake and supplies virtual hooks that
 * subclasses override. By default an enemy can always shoot and is never dead, and hurt, attack,
 * escape and destroy calls do nothing.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour {
    protected delegate void voidCall();
    /// <summary>
    /// 记录本实例的Transform组建
    /// </summary>
	protected Transform Trans;

	public Transform CenterPoint;

	[UniName("受伤音效")]
	public AudioClip hurtClip;

	[UniName("死亡音效")]
	public AudioClip dieClip;

    bool isInGroup;
    public bool IsInGroup {
        get { return isInGroup; }
        set { isInGroup = value; }
    }
    /// <summary>
    /// 初始化实例
    /// </summary>
    public virtual void Awake(){
        // Trans stays null until this runs; code that reads Trans, such as EnemyAttackBoss.Init,
        // depends on it.
        Trans = transform;
    }

    public virtual bool CanShoot() {
        return true;
    }

    /// <summary>
    /// 受击
    /// </summary>
    /// <param name="damage">伤害</param>
    /// <param name="hurtDir">受击方向</param>
    public virtual void OnHurt(int damage, Vector3 hurtDir)
    {
        
    }

    /// <summary>
    /// 攻击
    /// </summary>
    public virtual void Attack() 
    { 

    }
    /// <summary>
    /// 检查是否已经死亡
    /// </summary>
    /// <returns>True：已经死亡，False：尚未死亡</returns>
    public virtual bool CheckDead() 
    { 
        return false; 
    }

    public virtual void SetEscapeState()
    { 

    }

    public virtual void DestorySelf()
    {

    }
}
