/*
 * Shakes the object's local position with DOTween when the object is enabled. The shake repeats
 * every cycleTime seconds until the object is disabled, or runs once if oneTime is set. The first
 * enable records the rest position, and each later enable restores it before shaking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TweenShakePosition : MonoBehaviour
{
    public float delay = 0.2f;
    public float duration = 0.3f;
    public Vector3 strenth = new Vector3(15, 15);
    public int vibrato = 50;
    public float randomess = 90;
    public bool oneTime = false;
    public float cycleTime = 4f;
    Vector3 position = Vector3.zero;
    public void OnEnable() 
    {
        // A zero vector means the rest position is not yet recorded.
        if (position == Vector3.zero)
        {
            position = transform.localPosition;
        }
        transform.localPosition = position;
        StartCoroutine("coroutne_play");
    }
    IEnumerator coroutne_play()
    {
        while (true)
        {
            transform.DOShakePosition(duration, strenth, vibrato, randomess, false);
            if (oneTime)
            {
                break;
            }
            // After the wait, the loop stops if the component was disabled in the meantime.
            yield return new WaitForSeconds(cycleTime);
            if (!isActiveAndEnabled)
            {
                break;
            }
        }
    }
}
