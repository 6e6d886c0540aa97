/*
 * Draws a layered laser in which each LaserBullet2Effect child renders one layer between the same
 * two points. Every frame the beam is re-aimed from the host's laser origin, or from the gun
 * muzzle when there is no host, to the target position. Damage is applied 0.1 s after
 * initialization, and the object schedules its own destruction after destroyTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//采用多层贴图实现的特殊激光武器
public class LaserBullet2 : Bullet
{
    public GameObject impactEffect;
    public GameObject muzzleEffect;
    public float destroyTime;

    private LaserBullet2Effect[] mRender;

    public override void Awake()
    {
        base.Awake();
        mRender = gameObject.GetComponentsInChildren<LaserBullet2Effect>();
    }

    public override void Initalize()
    {
        base.Initalize();
        mTransSelf.position = Vector3.zero;
        mTransSelf.localRotation = Quaternion.identity;

        // The layer effects reset their elapsed time and width here, so their fade starts over
        // each time the bullet is reused.
        if (mRender != null)
        {
            for (int i = 0; i < mRender.Length; i++)
            {
                mRender[i].Initalize();
            }

        }

        SetSecondPos(GetTargetPos());
        Utils.PlayParticleSystem(impactEffect);
        Utils.PlayParticleSystem(muzzleEffect);
        // The coroutine and the Invoke are started by method name, so renaming DelayAttack or
        // DestorySelf breaks these calls.
        StartCoroutine("DelayAttack");
        Invoke("DestorySelf", destroyTime);
    }

    protected override void Logic()
    {
        base.Logic();
        SetSecondPos(GetTargetPos());
    }

    IEnumerator DelayAttack()
    {
        yield return new WaitForSeconds(0.1f);
        AttackObject(Target);
    }

    private void SetSecondPos(Vector3 pos)
    {
        Vector3 FirstPos = mHost ==null?BulletCreateUtils.Instance.CurrentGunConfig.Point.position: mHost.GetLaserBornPos ();
        if (mRender != null)
        {
            for (int i = 0; i < mRender.Length; i++)
            {
                mRender[i].UpdatePosition(FirstPos, pos);
            }
        }
        // The object is moved to the beam's start and turned to face its end, and the impact
        // effect is placed at the end.
        mTransSelf.position = FirstPos;

        mTransSelf.rotation = Quaternion.LookRotation((pos - FirstPos).normalized);

        impactEffect.transform.position = pos;
    }
}
