/*
 * Bullet that homes in on a live target, hits it when within one unit and otherwise flies straight
 * along its last direction. It is destroyed once its travelled distance reaches MaxDistance.
 */
using UnityEngine;

public class CommBullet : Bullet
{
    protected override void Logic()
    {
        base.Logic();
            
        if (Target != null && Target.gameObject.activeSelf)
        {
            TargetPos = GetTargetPos();
            float dist = Vector3.Distance(TargetPos, mTransSelf.position);

            // A lerp factor of moveSpeed*deltaTime/dist moves exactly moveSpeed*deltaTime units.
            // With speed 10, deltaTime 0.1 and dist 5 the factor is 0.2, so the bullet moves 1
            // unit.
            Vector3 newPos = Vector3.Lerp(mTransSelf.position, TargetPos, mConfig.moveSpeed * Time .deltaTime  / dist );
            mCurrentDist += Vector3.Distance(mTransSelf.position, newPos);

            Direction = (newPos - mTransSelf.position).normalized;

            mTransSelf.position = newPos;

            if (Vector3.Distance(mTransSelf.position, TargetPos) < 1f)
            {
                PlayDestoryClip();
                AttackObject(Target);
                DestorySelf();
            }
        }
        else
        {
            // With no active target, the bullet keeps its last homing direction at full speed.
            float dist = Time.deltaTime * mConfig.moveSpeed;
            mTransSelf.position = mTransSelf.position + Direction * dist;
            mCurrentDist += dist;
        }

        if (mCurrentDist >= MaxDistance)
        {
            DestorySelf();
        }
        
    }
}
