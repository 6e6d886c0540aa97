/*
 * Holds a bullet's fly, delayed-fly and hit effects, sounds and speed, and tracks its hit phase
 * for Bullet. ResetParticle turns the fly effects on for a new shot. PlayParticle switches to the
 * hit effect once and sets IsDead. IsCanRecycle then adds up time until the hit effect's length,
 * measured in Initalize, has passed. Trails under the fly effect are cleared for one frame on hit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 子弹特效配置
/// </summary>
public class BulletConfig : MonoBehaviour
{
    /// <summary>
    /// 飞行特效
    /// </summary>
    public GameObject flyParticle;
    
    /// <summary>
    /// 延迟显示飞行特效
    /// </summary>
    public GameObject delayShowFlyParticle;
    public float delayTime = 0;          //延迟显示飞行特效时间

    /// <summary>
    /// 击中特效
    /// </summary>
    public GameObject hitParticle;

    /// <summary>
    /// 子弹创建音效
    /// </summary>
    public AudioClip createClip;

    /// <summary>
    /// 子弹销毁音效
    /// </summary>
    public AudioClip dieClip;

    /// <summary>
    /// 子弹飞行速度
    /// </summary>
    public float moveSpeed = 120;

    /// <summary>
    /// Length of the hit effect in seconds, measured once in Initalize.
    /// </summary>
    float maxHitTime;

    float curHitTime;

    /// <summary>
    /// 子弹是否销毁
    /// </summary>
    [HideInInspector]
    public bool IsDead;

    float maxTrailTime;

    TrailRenderer[] trails;

    public void Initalize()
    {
        maxHitTime = Utils.GetParticleLength(hitParticle);
        InitTrailTime();
    }

    /// <summary>
    /// 设置子弹粒子到初始状态
    /// </summary>
    public void ResetParticle()
    {
        IsDead = false;
        curHitTime = 0;
        if (flyParticle) flyParticle.SetActive(true);

        if (delayShowFlyParticle)
        {
            delayShowFlyParticle.SetActive(false);
            // The delayed effect is hidden first and shown by a callback after delayTime seconds.
            BackgroundWorker.Instance.Play(delayTime, () =>
            {
               delayShowFlyParticle.SetActive(true);
            });
        }

        if (hitParticle) hitParticle.SetActive(false);
        Utils.PlayParticleSystem(flyParticle);
        Utils.PlayClip(createClip);
    }

    /// <summary>
    /// 播放击中效果
    /// </summary>
    public void PlayParticle()
    {
        // Only the first call per shot plays the hit effect; later calls return at once.
        if (IsDead) return;
        IsDead = true;

        HideTrail();

        if (hitParticle)
        {
            hitParticle.SetActive(true);
            Utils.PlayParticleSystem(hitParticle);
        }
    }

    //是否可回收
    public bool IsCanRecycle(float delta)
    {
        // The fly effect is turned off on the first call after the hit.
        if (flyParticle && flyParticle.activeSelf) flyParticle.SetActive(false);
        curHitTime += delta;
        // Example: with maxHitTime 0.45 and delta 0.1, the fifth call reaches 0.5 and returns
        // true.
        return curHitTime > maxHitTime;
    }

    void InitTrailTime()
    {
        // Without a fly effect, trails stays null, so HideTrail finds nothing to clear.
        if (null == flyParticle) return;

        maxTrailTime = 0;
        trails = flyParticle.GetComponentsInChildren<TrailRenderer>();
        for (int i = 0; trails != null && i < trails.Length; i++)
        {
            maxTrailTime = Mathf.Max(maxTrailTime, trails[i].time);
        }
    }

    void HideTrail()
    {
        if (null == flyParticle) return;

        for (int i = 0; trails != null && i < trails.Length; i++)
        {
            StartCoroutine(ResetTrail(trails[i]));
        }
    }
    /// <summary>
    /// Setting time to 0 for one frame wipes the trail's history, so a reused bullet doesn't draw a
    /// streak from its old position. The original time is then restored for the next flight.
    /// </summary>
    static IEnumerator ResetTrail(TrailRenderer trail)
    {
        float orignal = trail.time;
        trail.time = 0;

        yield return 0;

        trail.time = orignal;
    }
}
