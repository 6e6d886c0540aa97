/*
 * Shakes the object's local rotation with DOTween each time the object is enabled. Each shake
 * starts after delay seconds and repeats every cycleTime seconds, or runs once if oneTime is set.
 * The first enable records the rest rotation, and later enables restore it, so a shake cut off by
 * disabling does not leave the object tilted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TweenShakeRotation : MonoBehaviour
{
    public float delay = 0.2f;
    public float duration = 0.3f;
    public Vector3 strength = new Vector3(0, 0, 45);
    public int vibrato = 50;
    public float randomess = 90;
    public float cycleTime = 4f;
    public bool oneTime = false;
    Quaternion rotation = Quaternion.Euler(Vector3.zero);
    public void OnEnable()
    {
        // The identity rotation means the rest rotation is not yet recorded.
        if (rotation == Quaternion.Euler(Vector3.zero))
        {
            rotation = transform.localRotation;
        }
        transform.localRotation = rotation;
        StartCoroutine("coroutne_play");
    }
    IEnumerator coroutne_play()
    {
        while (true)
        {
            // The delay runs inside the cycleTime wait, so with the defaults each shake starts 0.2
            // s into a 4 s cycle.
            transform.DOShakeRotation(duration, strength, vibrato, randomess).SetDelay(delay);
            if (oneTime)
            {
                break;
            }
            yield return new WaitForSeconds(cycleTime);
            if (!isActiveAndEnabled)
            {
                break;
            }
        }
    }
}
