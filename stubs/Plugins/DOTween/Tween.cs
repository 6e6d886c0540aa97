// Plug-in stand-in for DOTween (DG.Tweening): tweens run on the frame loop, reach their end value and call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal float m_delay;
        internal float m_duration;
        internal float m_elapsed;
        internal bool m_playing = true;
        internal bool m_killed;
        internal object m_id;
        internal TweenCallback m_onComplete;

        /// <summary>Applies the value at a 0..1 share of the duration.</summary>
        internal abstract void Apply(float t);

        internal void Step(float dt)
        {
            if (!m_playing || m_killed)
            {
                return;
            }
            if (m_delay > 0f)
            {
                m_delay -= dt;
                if (m_delay > 0f)
                {
                    return;
                }
                dt = -m_delay;
            }
            m_elapsed += dt;
            float t = m_duration <= 0f ? 1f : Mathf.Clamp01(m_elapsed / m_duration);
            Apply(t);
            if (t >= 1f)
            {
                m_killed = true;
                if (m_onComplete != null)
                {
                    m_onComplete();
                }
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Action<float> m_apply;

        internal Tweener(Action<float> apply, float duration)
        {
            m_apply = apply;
            m_duration = duration;
            TweenRunner.Add(this);
        }

        internal override void Apply(float t)
        {
            m_apply(t);
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(t => setter(startValue + (endValue - startValue) * t), duration);
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween tween in TweenRunner.Tweens)
            {
                if (Equals(tween.m_id, targetOrId) && tween.m_playing)
                {
                    tween.m_playing = false;
                    n++;
                }
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.m_id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Shakes around the start value and ends back on it.</summary>
        private static Tweener Shake(Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato)
        {
            Vector3 start = get();
            return new Tweener(t =>
            {
                float fade = 1f - t;
                float wave = Mathf.Sin(t * Mathf.PI * 2f * Math.Max(vibrato, 1));
                set(t >= 1f ? start : start + strength * (wave * fade));
            }, duration);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            return Shake(() => target.localPosition, v => target.localPosition = v, duration, strength, vibrato);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Shake(() => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Shake(() => target.localScale, v => target.localScale = v, duration, strength, vibrato);
        }
    }

    /// <summary>The hidden object whose Update steps every live tween once a frame.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static readonly List<Tween> s_tweens = new List<Tween>();
        private static TweenRunner s_instance;

        internal static IEnumerable<Tween> Tweens
        {
            get { return s_tweens.ToArray(); }
        }

        internal static void Add(Tween tween)
        {
            if (!s_instance)
            {
                s_tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<TweenRunner>();
            }
            s_tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in s_tweens.ToArray())
            {
                tween.Step(Time.deltaTime);
            }
            s_tweens.RemoveAll(t => t.m_killed);
        }
    }
}
