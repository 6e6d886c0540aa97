// Plug-in stand-in for iTween: MoveTo and ScaleTo run on the frame loop as components on their target, after
// their delay, and reach their end values in their time, evenly (nothing is drawn, so the ease is not followed);
// then the oncomplete message is sent.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
    }

    private bool m_scale;
    private Vector3 m_to;
    private float m_time;
    private float m_delay;
    private string m_onComplete;
    private Vector3 m_from;
    private float m_percent;
    private bool m_running;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, false, (Vector3)args["position"], Convert.ToSingle(args["time"]));
        tween.m_delay = Convert.ToSingle(args["delay"]);
        tween.m_onComplete = (string)args["oncomplete"];
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, true, scale, time);
    }

    private static iTween Launch(GameObject target, bool scale, Vector3 to, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_scale = scale;
        tween.m_to = to;
        tween.m_time = time;
        return tween;
    }

    private IEnumerator Start()
    {
        if (m_delay > 0f)
        {
            yield return new WaitForSeconds(m_delay);
        }
        m_from = m_scale ? transform.localScale : transform.position;
        m_running = true;
    }

    private void Update()
    {
        if (!m_running)
        {
            return;
        }
        m_percent = m_time <= 0f ? 1f : Mathf.Clamp01(m_percent + Time.deltaTime / m_time);
        Vector3 value = Vector3.Lerp(m_from, m_to, m_percent);
        if (m_scale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.position = value;
        }
        if (m_percent < 1f)
        {
            return;
        }
        if (m_onComplete != null)
        {
            SendMessage(m_onComplete);
        }
        Destroy(this);
    }
}
