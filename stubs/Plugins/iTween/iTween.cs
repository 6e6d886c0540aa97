// Plug-in stand-in for iTween: MoveTo and ScaleTo run on the frame loop as components on their target, after
// their delay, with their ease, reach their end values and send their oncomplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        linear,
        spring,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        punch,
    }

    private string m_method;
    private Hashtable m_args;
    private float m_time = 1f;
    private float m_delay;
    private EaseType m_ease = EaseType.easeOutExpo;
    private bool m_local;
    private bool m_running;
    private float m_percent;
    private Vector3 m_from;
    private Vector3 m_to;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Hashtable args = new Hashtable();
        args["scale"] = scale;
        args["time"] = time;
        Launch(target, "scale", args);
    }

    /// <summary>A new tween of one kind replaces the one of that kind running on the target.</summary>
    private static void Launch(GameObject target, string method, Hashtable args)
    {
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.m_method == method)
            {
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_method = method;
        tween.m_args = clean;
        if (clean.Contains("time"))
        {
            tween.m_time = Convert.ToSingle(clean["time"]);
        }
        if (clean.Contains("delay"))
        {
            tween.m_delay = Convert.ToSingle(clean["delay"]);
        }
        if (clean.Contains("easetype"))
        {
            object ease = clean["easetype"];
            tween.m_ease = ease is EaseType type ? type : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
        if (clean.Contains("islocal"))
        {
            tween.m_local = (bool)clean["islocal"];
        }
    }

    /// <summary>A copy made by Instantiate carries no tween, as nothing of it is serialized.</summary>
    private IEnumerator Start()
    {
        if (m_args == null)
        {
            Destroy(this);
            yield break;
        }
        if (m_delay > 0f)
        {
            yield return new WaitForSeconds(m_delay);
        }
        m_from = Current();
        m_to = Target(m_from);
        m_running = true;
    }

    private Vector3 Current()
    {
        if (m_method == "scale")
        {
            return transform.localScale;
        }
        return m_local ? transform.localPosition : transform.position;
    }

    private Vector3 Target(Vector3 from)
    {
        Vector3 to = from;
        string key = m_method == "scale" ? "scale" : "position";
        if (m_args.Contains(key))
        {
            object value = m_args[key];
            to = value is Transform t ? (m_method == "scale" ? t.localScale : t.position) : (Vector3)value;
        }
        if (m_args.Contains("x"))
        {
            to.x = Convert.ToSingle(m_args["x"]);
        }
        if (m_args.Contains("y"))
        {
            to.y = Convert.ToSingle(m_args["y"]);
        }
        if (m_args.Contains("z"))
        {
            to.z = Convert.ToSingle(m_args["z"]);
        }
        return to;
    }

    private void Apply(Vector3 value)
    {
        if (m_method == "scale")
        {
            transform.localScale = value;
        }
        else if (m_local)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    private void Update()
    {
        if (!m_running)
        {
            return;
        }
        m_percent = m_time <= 0f ? 1f : Mathf.Clamp01(m_percent + Time.deltaTime / m_time);
        if (m_percent < 1f)
        {
            Apply(Vector3.LerpUnclamped(m_from, m_to, Eased(m_percent)));
            return;
        }
        Apply(m_to);
        m_running = false;
        if (m_args.Contains("oncomplete"))
        {
            GameObject receiver = m_args["oncompletetarget"] as GameObject ?? gameObject;
            receiver.SendMessage(m_args["oncomplete"].ToString(), m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
        Destroy(this);
    }

    private float Eased(float t)
    {
        string name = m_ease.ToString();
        if (m_ease == EaseType.spring)
        {
            return Easing.Evaluate("Spring", t);
        }
        return name.StartsWith("ease") ? Easing.Evaluate(name.Substring(4), t) : t;
    }
}
