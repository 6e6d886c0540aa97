/*
 * A bullet flies straight ahead and splits into Count child bullets of type bulletId, either after
 * blastDelay seconds or on hitting an enemy. Initalize starts the DelayBomb timer, and Logic moves
 * the bullet each frame. Both the timer and OnTriggerEnter end in DestorySelf, which runs the base
 * teardown and then createBullets, so any destroy path produces the split. Each child copies this
 * bullet's Damage and is registered with BulletManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GatlinBullet : Bullet
{
    [UniName("爆炸延迟",false)]
    public float blastDelay;
    [UniName("生成子弹数量", false)]
    public int Count;
    [UniName("生成子弹ID", false)]
    public int bulletId;
    public override void Initalize()
    {
        base.Initalize();
        StartCoroutine("DelayBomb");
    }
    protected override void Logic()
    {
        base.Logic();
        // Moves along Direction at mConfig.moveSpeed units per second and adds the same step to
        // mCurrentDist.
        var movedDiff = mConfig.moveSpeed * Time.deltaTime;
        mTransSelf.position += Direction * movedDiff;
        mCurrentDist += movedDiff;
    }
    void createBullets()
    {
        var list = EnemyManager.Instance.TotalList;
        // Integer half centres the fallback fan: with Count 5, half is 2 and i minus half runs
        // from -2 to 2.
        var half = Count / 2;
        // Start of the round-robin scan over enemies; it advances past each chosen enemy so later
        // children prefer different targets.
        int seedIndex = 0;
        for (int i = 0; i < Count; i++)
        {
            Bullet bullet = null;
            // The first child keeps the parent's Target, but only if it can still be shot and is
            // an Animal.
            if(i == 0 && null != Target && Target.CanShoot() &&  Target is Animal)
            {
                bullet = BulletCreateUtils.Instance.CreateBullet(bulletId, mTransSelf, Target, Target.CenterPoint.position);
            }
            else
            {
                // Visits every enemy once, wrapping from seedIndex, and takes the first that can
                // be shot and lies in front (positive dot with forward). An empty list skips the
                // loop.
                for (int j = seedIndex; j < seedIndex + list.Count; j++)
                {
                    var index = j % list.Count;
                    if (list[index].CanShoot() && Vector3.Dot(mTransSelf.forward, list[index].transform.position - mTransSelf.position) > 0)
                    {
                        bullet = BulletCreateUtils.Instance.CreateBullet(bulletId, mTransSelf, list[index], list[index].CenterPoint.position);
                        seedIndex = index + 1 >= list.Count ? 0 : index + 1;
                        break;
                    }
                }
            }
            if(null == bullet)
            {
                // No target found: aims at 15 degrees times (i minus half) around the up axis, so
                // Count 5 gives -30, -15, 0, 15 and 30 degrees. The point is MaxDistance away at
                // TargetPos height.
                var dir = (Quaternion.AngleAxis(15 * (i - half), Vector3.up) * Direction).normalized;
                var pos = mTransSelf.position + dir * MaxDistance;
                pos.y = TargetPos.y;
                bullet = BulletCreateUtils.Instance.CreateBullet(bulletId, mTransSelf,i == 0 ?  Target : null, pos);
            }
            bullet.Damage = Damage;
            BulletManager.instance.AddBullet(bullet);
        }
    }
    IEnumerator DelayBomb()
    {
        yield return new WaitForSeconds(this.blastDelay);
        //爆炸逻辑  
        if (!mConfig.IsDead)
        {
            DestorySelf();
        }
    }

    public override void DestorySelf()
    {
        base.DestorySelf();
        createBullets();
    }
    void OnTriggerEnter(Collider collider)
    {
        if (mConfig.IsDead)
            return;
        var go = collider.gameObject;
        // Only enemy-layer colliders damage and split the bullet; other contacts are ignored.
        if (go.layer == LayerManager.Instance.EnemyLayer)
        {
            AttackObject(go.GetComponent<EnemyBase>());
            DestorySelf();
        }
    }  
}
