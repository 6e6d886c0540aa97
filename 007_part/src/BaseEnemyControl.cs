/*
 * Base for one stretch of enemies on the map. Inspector fields set the enemy, its spawn delay,
 * lifetime, level and HP. Init clears the IsCreated flag, CreateEnemy does nothing here and is
 * left for subclasses, and Trans caches the transform on first use.
 */
using UnityEngine;

/// <summary>
/// 地图上的一段怪物控制器
/// </summary>
public class BaseEnemyControl : MonoBehaviour
{
    [UniName("容器ID", enable = false)]
    public int containerId = 0;

    [UniName("怪物ID")]
    public int enemyId = 0;

    [UniName("出生延迟时间")]
    public float bornDelay = 0.0f;

    [UniName("存活时间")]
    public float lifeTime = 30.0f;

    [UniName("等级")]
    public int level = 1;

    [UniName("血量")]
    public int HP = 100;

    private bool mIsCreated = false;
    public bool IsCreated
    {
        get { return mIsCreated; }
        set { mIsCreated = value; }
    }

    private Transform mTransSelf;
    public Transform Trans
    {
        get
        {
            if (null == mTransSelf)
            {
                mTransSelf = transform;
            }

            return mTransSelf;
        }
    }

    public virtual void Init()
    {
        IsCreated = false;
    }

    public virtual void CreateEnemy(EnemyContainer container, EnemyControl firstEnemy)
    {

    }
}
