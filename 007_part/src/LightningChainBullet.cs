/*
 * A homing bullet that flies at the nearest live enemy, hits it, then retargets to the nearest
 * enemy not yet hit, until attackCount hits are made. With no target it flies straight until
 * MaxDistance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>闪电链，追踪命中敌人后弹射</summary>
public class LightningChainBullet : Bullet
{
    /// <summary>被攻击过的敌人</summary>
    List<EnemyBase> attackedList = new List<EnemyBase>();

    [UniName("攻击数量", false)]
    public int attackCount = 3;
    [UniName("二次攻击飞行速度加成[0-1]", false)]
    public float speedAddPercent = 0f;

    public override void OnSpawned()
    {
        base.OnSpawned();
        // Pooled bullets are reused, so the hit list is emptied on each spawn.
        attackedList.Clear();
    }

    protected override void Logic()
    {
        base.Logic();

        // A target that died, became unshootable or was deactivated mid-flight is replaced.
        if (Target != null && (!Target.CanShoot() || Target.CheckDead() || !Target.gameObject.activeSelf))
            reGetNearestTarget();

        if (null == Target)
        {
            float distanceToTravel = Time.deltaTime * mConfig.moveSpeed;
            mTransSelf.position += Direction * distanceToTravel;
            mCurrentDist += distanceToTravel;
            if (mCurrentDist >= MaxDistance)
            {
                DestorySelf();
            }
        }
        else
        {
            TargetPos = GetTargetPos();
            float distance = Vector3.Distance(TargetPos, mTransSelf.position);
            // The Lerp fraction is the step length over the remaining distance, so the bullet
            // moves that many units toward the target. The step grows per hit: speedAddPercent 0.5
            // after two hits doubles it.
            Vector3 deltaPosition = Vector3.Lerp(mTransSelf.position, TargetPos, (1f + speedAddPercent * attackedList.Count) * mConfig.moveSpeed * Time.deltaTime / distance);
            mCurrentDist += Vector3.Distance(mTransSelf.position, deltaPosition);
            if (Vector3.Distance(mTransSelf.position, TargetPos) < 1.0f)
            {
                PlayDestoryClip();
                AttackObject(Target);
                attackedList.Add(Target);
                reGetNearestTarget();
                // Destroyed once the number of enemies hit reaches attackCount.
                if (attackCount == attackedList.Count)
                {
                    DestorySelf();
                }
            }

            mTransSelf.position=deltaPosition;
        }
    }

    void reGetNearestTarget()
    {
        Target = null;
        // The nearest candidate is measured from the player's model, not the bullet, and enemies
        // already hit are excluded.
        Target = EnemyManager.Instance.GetNearsetEnemy(PlayerControl.Instance.characterModelCtrl.ParentTrans, enemy =>
            {
                return enemy!=null && enemy.CanShoot() && !enemy.CheckDead() && !attackedList.Contains(enemy);
            }
        );
        if (Target != null)
        {
            Vector3 targetPos=Target.CenterPoint.position;
            float distanceToTarget = Vector3.Distance(targetPos, mTransSelf.position);
            Direction = (targetPos - mTransSelf.position).normalized;
        }
    }
}
