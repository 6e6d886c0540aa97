/*
 * Shakes the object's local scale with DOTween each time the object is enabled, repeating every
 * cycleTime seconds unless oneTime is set. Each shake starts after delay seconds and invokes
 * m_event when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class TweenShakeScale : MonoBehaviour
{
    public float duration = 1.5f;
    public Vector3 strength = new Vector3(0.5f, 0.5f, 0.5f);
    public int vibrato = 7;
    public float randomess = 90;
    public float delay = 0.3f;
    public bool oneTime = false;
    public UnityEvent m_event;
    public float cycleTime = 4f;
    Vector3 m_vec3Scale = Vector3.zero;
    public void OnEnable()
    {
        if(m_vec3Scale == Vector3.zero)
        {
            // A zero scale means the rest scale is not yet recorded.
            m_vec3Scale = transform.localScale;
        }
        transform.localScale = m_vec3Scale;
        StartCoroutine("coroutne_play");
    }
    IEnumerator coroutne_play()
    {
        while (true)
        {
            // Resets to the recorded scale before every shake, so each cycle starts from the same
            // size.
            transform.localScale = m_vec3Scale;
            transform.DOShakeScale(duration, strength, vibrato, randomess).SetDelay(delay).OnComplete(() =>
            {
                // Fires once per finished shake, so in repeating mode the event is invoked every
                // cycle.
                m_event.Invoke();
            });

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
