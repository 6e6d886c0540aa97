using UnityEngine;

/// <summary>
/// A boss whose body takes no hit: damage comes in through its BossWeakPoint children, which it
/// makes itself the host of. It has HP hit points and goes back to its pool when they run out.
/// </summary>
public class BossController : EnemyBase
{
    public int HP = 100;

    protected int curHP;

    public override void Awake()
    {
        base.Awake();
        curHP = HP;
        BossWeakPoint[] points = GetComponentsInChildren<BossWeakPoint>(true);
        for (int i = 0; i < points.Length; i++)
        {
            points[i].SetHost(this);
        }
    }

    void OnSpawned()
    {
        curHP = HP;
    }

    public virtual void OnRealHurt(int damage, Vector3 hurtDir, bool isCrited)
    {
        if (CheckDead()) return;
        curHP = Mathf.Max(0, curHP - damage);
        Utils.ShowUIHurt(isCrited, damage, Trans.position);
        if (curHP == 0)
        {
            EnemyManager.Instance.RemoveEnemy(this);
            LTPoolManager.Instance.Despawn(gameObject);
        }
    }

    public override bool CheckDead()
    {
        return curHP <= 0;
    }
}
