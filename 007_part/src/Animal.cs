/*
 * Drives a pooled, shootable animal that loses one hit point per hit, whatever damage is passed
 * in. Each time the object is enabled, OnEnable restores full health, the enemy layer and the
 * looping idle clip, so a reused instance starts fresh. A hit it survives plays the hurt clip once
 * and then resumes the previous clip. The killing hit stops those coroutines, plays the die clip
 * and drops pickups. After the die clip's length it hides the model, plays the disappear particle
 * and despawns.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;
using System;
public class Animal : EnemyBase
{
    private const string Ani_State_Idle = "idle";
    private const string Ani_State_Hurt = "hurt";
    private const string Ani_State_Die = "die";

    private int curHp;

    public GameObject model;
    public Animation mAnim;
    public GameObject disappearParticle;
    public UISliderBlood blood;
    public int maxHp;
    public LostSet[] losts;

    public void ReSetHp(int hp)
    {
        maxHp = hp;
        // Keeps current health within the new maximum: with curHp 10, ReSetHp(6) gives 6, while
        // ReSetHp(15) leaves 10.
        curHp = Mathf.Min(curHp, maxHp);
    }

    public override void Awake()
    {
        base.Awake();
        if (blood != null)
        {
            blood.gameObject.SetActive(true);
            blood.init(1, curHp, maxHp, 0);
        }

    }
    void OnEnable()
    {
        curHp = maxHp;
        if (blood != null)
        {
            blood.init(1, curHp, maxHp, 0);
        }
        model.SetActive(true);
        Utils.SetGameObject_layer(Trans, LayerManager.Instance.EnemyLayer);

        AnimationExpend.SafePlayAnim(mAnim, Ani_State_Idle, true);
        if (disappearParticle)
        {
            disappearParticle.SetActive(false);
        }
    }

    public override bool CanShoot()
    {
        return !CheckDead();
    }

    public override bool CheckDead()
    {
        return curHp <= 0;
    }



    public override void OnHurt(int damage, Vector3 hurtDir)
    {
        if (CheckDead())
            return;

        damage = 1;

        if (blood != null)
        {
            blood.hurtBlood(damage);
        }

        if ((curHp -= damage) > 0)
        {

            // The hurt clip plays once, then the clip that was playing before the hit resumes
            // looping, or idle if that clip was the hurt clip.
            string prevClip = mAnim.GetCurrentClipName();
            StartCoroutine(AnimPlayOnceCoroutine(Ani_State_Hurt, prevClip == Ani_State_Hurt ? Ani_State_Idle : prevClip));
        }
        else
        {
            // Stops any pending hurt coroutine so it cannot restart a looping clip over the die
            // animation.
            StopAllCoroutines();
            if (dieClip != null && MusicManager.instance != null)
            {
                MusicManager.instance.Play(dieClip);
            }
            AnimationExpend.SafePlayAnim(mAnim, Ani_State_Die, false);
            // Moving to layer 0 takes the body off the enemy layer once it is dying.
            Utils.SetGameObject_layer(Trans, 0);

            DropItem();
            BackgroundWorker.Instance.Play(mAnim.GetLength(Ani_State_Die), () =>
            {
               
                float timeToDel = 0;
                model.SetActive(false);

                if (disappearParticle)
                {
                    disappearParticle.SetActive(true);
                    Utils.PlayParticleSystem(disappearParticle);
                    timeToDel = Utils.GetParticleLength(disappearParticle);
                }

                // Despawn waits for the particle's length, or happens at once when there is no
                // disappear particle.
                LTPoolManager.Instance.Despawn(gameObject, timeToDel);
            });
        }
    }

    void DropItem()
    {
        if (losts == null)
            return;

        for (int i = 0; i < losts.Length; i++)
        {
            LostSet lost = losts[i];
            // Random.Range with ints excludes its upper bound, so the +1 makes maxCount inclusive:
            // min 1 and max 3 yields 1 to 3 pickups.
            int randCount = UnityEngine.Random.Range(lost.minCount, lost.maxCount + 1);
            for (int j = 0; j < randCount; j++)
            {
                GameObject go = LTPoolManager.Instance.Spawn("PickUp", (int)lost.type);
                if (null == go)
                {
                    continue;
                }

                go.transform.rotation = Quaternion.identity;
                go.transform.position = Trans.position + Vector3.up;
                go.SetActive(true);
                PickupSpawn ps = go.GetComponent<PickupSpawn>();
                ps.Init(true, null);

                ps.coinFlyEffect.ShowCoinEffect(Trans.position + Vector3.up);
            }
        }
    }

    IEnumerator AnimPlayOnceCoroutine(string clipName, string nextClipName)
    {
        AnimationExpend.SafePlayAnim(mAnim, clipName, false);
        yield return new WaitForSeconds(mAnim.GetLength(clipName));
        // If the previous clip name was empty or unknown, nothing is resumed after the one-shot
        // clip.
        if (mAnim[nextClipName] != null)
        {
            AnimationExpend.SafePlayAnim(mAnim, nextClipName, true);
        }
    }
}
