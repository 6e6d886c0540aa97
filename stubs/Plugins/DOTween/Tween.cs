// Plug-in stand-in for DOTween (DG.Tweening): tweens and sequences run on the frame loop (scaled time), with
// delays, eases, loops, From, and their callbacks, and reach their end values. A tween whose target object is
// destroyed is killed, as in DOTween's safe mode.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd,
    }

    public abstract class Tween
    {
        internal object m_id;
        internal object m_target;
        internal float m_delay;
        internal float m_delayElapsed;
        internal float m_duration;
        internal int m_loops = 1;
        internal LoopType m_loopType = LoopType.Restart;
        internal float m_elapsed;
        internal int m_completedLoops;
        internal bool m_playing = true;
        internal bool m_started;
        internal bool m_completed;
        internal bool m_killed;
        internal bool m_inSequence;
        internal Ease m_ease = Ease.OutQuad;
        internal AnimationCurve m_easeCurve;
        internal TweenCallback m_onComplete;
        internal TweenCallback m_onStepComplete;

        /// <summary>Takes the start values from the target, when the tween first plays.</summary>
        internal abstract void Startup();

        /// <summary>Shows the tween at a position (0..duration) of one of its loops.</summary>
        internal abstract void Render(float position, int loop);

        internal bool TargetLost
        {
            get { return m_target is UnityEngine.Object o && !o; }
        }

        internal int LoopCount
        {
            get { return m_loops < 0 && m_inSequence ? 1 : m_loops; }
        }

        internal float Eased(float share)
        {
            if (m_easeCurve != null)
            {
                return m_easeCurve.Evaluate(share);
            }
            return m_ease == Ease.Unset ? Easing.Evaluate("OutQuad", share) : Easing.Evaluate(m_ease.ToString(), share);
        }

        internal void Step(float dt)
        {
            if (m_killed || m_completed || !m_playing)
            {
                return;
            }
            if (TargetLost)
            {
                m_killed = true;
                return;
            }
            if (m_delayElapsed < m_delay)
            {
                m_delayElapsed += dt;
                if (m_delayElapsed < m_delay)
                {
                    return;
                }
                dt = m_delayElapsed - m_delay;
                m_delayElapsed = m_delay;
            }
            GotoElapsed(m_elapsed + dt);
        }

        /// <summary>Moves to a time past the delay, firing the step and complete callbacks passed on the way.</summary>
        internal void GotoElapsed(float elapsed)
        {
            if (m_completed)
            {
                return;
            }
            if (!m_started)
            {
                m_started = true;
                Startup();
            }
            m_elapsed = elapsed;
            int loops = LoopCount;
            while (true)
            {
                float loopEnd = (m_completedLoops + 1) * m_duration;
                if (m_duration > 0f && m_elapsed < loopEnd)
                {
                    Render(m_elapsed - m_completedLoops * m_duration, m_completedLoops);
                    return;
                }
                Render(m_duration, m_completedLoops);
                m_completedLoops++;
                if (m_onStepComplete != null)
                {
                    m_onStepComplete();
                }
                if (loops >= 0 && m_completedLoops >= loops || m_duration <= 0f)
                {
                    m_completed = true;
                    if (!m_inSequence)
                    {
                        m_killed = true;
                    }
                    if (m_onComplete != null)
                    {
                        m_onComplete();
                    }
                    return;
                }
            }
        }

        /// <summary>Jumps to the end of the last loop (one loop when they are endless).</summary>
        internal void Complete()
        {
            if (m_killed || m_completed)
            {
                return;
            }
            m_delayElapsed = m_delay;
            int loops = LoopCount < 0 ? 1 : LoopCount;
            GotoElapsed(Math.Max(m_elapsed, loops * m_duration));
        }

        internal void Rewind(bool includeDelay)
        {
            if (m_started)
            {
                Render(0f, 0);
            }
            m_elapsed = 0f;
            m_completedLoops = 0;
            m_completed = false;
            if (includeDelay)
            {
                m_delayElapsed = 0f;
            }
        }

        internal void Kill(bool complete)
        {
            if (complete)
            {
                Complete();
            }
            m_killed = true;
        }
    }

    public class Tweener : Tween
    {
        private readonly Action m_startup;
        private readonly Action<float, int> m_render;
        private readonly Action m_from;

        internal Tweener(Action startup, Action<float, int> render, Action from, float duration)
        {
            m_startup = startup;
            m_render = render;
            m_from = from;
            m_duration = duration;
            TweenRunner.Add(this);
        }

        /// <summary>A tween of a value from its getter's value at start to an end value.</summary>
        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            T start = default(T);
            T end = endValue;
            Tweener tween = null;
            tween = new Tweener(
                () => start = getter(),
                (position, loop) =>
                {
                    float share = tween.m_duration <= 0f ? 1f : position / tween.m_duration;
                    if (tween.m_loopType == LoopType.Yoyo && loop % 2 == 1)
                    {
                        share = 1f - share;
                    }
                    T value = share >= 1f ? end : share <= 0f ? start : lerp(start, end, tween.Eased(share));
                    if (tween.m_loopType == LoopType.Incremental)
                    {
                        for (int i = 0; i < loop; i++)
                        {
                            value = add(value, sub(end, start));
                        }
                    }
                    setter(value);
                },
                () =>
                {
                    start = end;
                    end = getter();
                    setter(start);
                },
                duration);
            return tween;
        }

        internal override void Startup()
        {
            m_startup();
        }

        internal override void Render(float position, int loop)
        {
            m_render(position, loop);
        }

        /// <summary>Turns the tween round: the target jumps to the end value now and tweens back to where it was.</summary>
        internal void MakeFrom()
        {
            if (m_started || m_from == null)
            {
                return;
            }
            m_from();
            m_started = true;
        }

        public void Restart(bool includeDelay = true)
        {
            if (m_killed)
            {
                return;
            }
            Rewind(includeDelay);
            m_playing = true;
        }
    }

    /// <summary>Tweens and callbacks laid out on one timeline; the nested tweens are driven by it.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Item> m_items = new List<Item>();
        private float m_lastStart;
        private int m_lastLoop = -1;

        internal Sequence()
        {
            m_ease = Ease.Linear;
            TweenRunner.Add(this);
        }

        private Sequence Insert(float at, Tween t)
        {
            t.m_inSequence = true;
            t.m_playing = true;
            m_items.Add(new Item { Start = at, Tween = t });
            m_lastStart = at;
            m_duration = Math.Max(m_duration, at + t.m_delay + Math.Max(t.LoopCount, 1) * t.m_duration);
            return this;
        }

        public Sequence Append(Tween t)
        {
            return Insert(m_duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(m_lastStart, t);
        }

        public Sequence AppendInterval(float interval)
        {
            m_lastStart = m_duration;
            m_duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_lastStart = m_duration;
            m_items.Add(new Item { Start = m_duration, Callback = callback });
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Render(float position, int loop)
        {
            if (loop != m_lastLoop)
            {
                m_lastLoop = loop;
                foreach (Item item in m_items)
                {
                    item.Fired = false;
                    if (item.Tween != null && loop > 0)
                    {
                        item.Tween.Rewind(true);
                    }
                }
            }
            float p = m_loopType == LoopType.Yoyo && loop % 2 == 1 ? m_duration - position : position;
            foreach (Item item in m_items.ToArray())
            {
                if (item.Callback != null)
                {
                    if (!item.Fired && p >= item.Start)
                    {
                        item.Fired = true;
                        item.Callback();
                    }
                    continue;
                }
                Tween t = item.Tween;
                float local = p - item.Start - t.m_delay;
                if (local < 0f && !t.m_started)
                {
                    continue;
                }
                t.m_delayElapsed = t.m_delay;
                if (t.m_completed && local < t.m_elapsed)
                {
                    t.Rewind(false);
                }
                t.GotoElapsed(Math.Max(local, 0f));
            }
        }

        private class Item
        {
            public float Start;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float value = startValue;
            return Tweener.Create(() => value, v => setter(value = v), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        private static bool Matches(Tween tween, object targetOrId)
        {
            return !tween.m_killed && !tween.m_inSequence && (Equals(tween.m_id, targetOrId) || Equals(tween.m_target, targetOrId));
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween tween in TweenRunner.Tweens)
            {
                if (Matches(tween, targetOrId))
                {
                    return true;
                }
            }
            return false;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween tween in TweenRunner.Tweens)
            {
                if (Matches(tween, targetOrId))
                {
                    tween.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween tween in TweenRunner.Tweens)
            {
                if (Matches(tween, targetOrId) && tween.m_playing)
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

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_loops = loops == 0 ? 1 : loops;
            t.m_loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_ease = ease;
            t.m_easeCurve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.m_easeCurve = animCurve;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onStepComplete = action;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.MakeFrom();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target)
        {
            Tweener t = Tweener.Create(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, (a, b) => a - b);
            t.m_target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.position, v => target.position = v, endValue, duration, target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Tweener t = Tweener.Create(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, (a, b, s) => a + (b - a) * s, (a, b) => a + b, (a, b) => a - b);
            t.m_target = target;
            return t;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(() => target.localScale, v => target.localScale = v, endValue, duration, target);
        }

        /// <summary>Fast: each angle takes the short way round, so no axis turns more than 180 degrees.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener t = Tweener.Create(
                () => target.localEulerAngles,
                v => target.localRotation = Quaternion.Euler(v),
                endValue,
                duration,
                (a, b, s) =>
                {
                    if (mode == RotateMode.Fast)
                    {
                        b = new Vector3(a.x + ShortWay(a.x, b.x), a.y + ShortWay(a.y, b.y), a.z + ShortWay(a.z, b.z));
                    }
                    return Vector3.LerpUnclamped(a, b, s);
                },
                (a, b) => a + b,
                (a, b) => a - b);
            t.m_target = target;
            return t;
        }

        private static float ShortWay(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        /// <summary>Moves by an offset, adding only its own change each step, so other tweens of the position still add theirs.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = Vector3.zero;
            Tweener t = Tweener.Create(
                () => Vector3.zero,
                v =>
                {
                    target.localPosition += v - applied;
                    applied = v;
                },
                byValue,
                duration,
                Vector3.LerpUnclamped,
                (a, b) => a + b,
                (a, b) => a - b);
            t.m_target = target;
            return t;
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Tweener t = Tweener.Create(() => target.color, c => target.color = c, endValue, duration, (a, b, s) => a + (b - a) * s, (a, b) => a + b, (a, b) => a - b);
            t.m_target = target;
            return t;
        }

        /// <summary>Shakes around the start value and ends back on it.</summary>
        private static Tweener Shake(Transform target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato)
        {
            Vector3 start = Vector3.zero;
            Tweener t = null;
            t = new Tweener(
                () => start = get(),
                (position, loop) =>
                {
                    float share = t.m_duration <= 0f ? 1f : position / t.m_duration;
                    float fade = 1f - share;
                    float wave = Mathf.Sin(share * Mathf.PI * 2f * Math.Max(vibrato, 1));
                    set(share >= 1f ? start : start + strength * (wave * fade));
                },
                null,
                duration);
            t.m_ease = Ease.Linear;
            t.m_target = target;
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            return Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Shake(target, () => target.localScale, v => target.localScale = v, duration, strength, vibrato);
        }
    }

    /// <summary>The hidden object whose Update steps every live top-level tween once a frame.</summary>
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
                if (!tween.m_inSequence)
                {
                    tween.Step(Time.deltaTime);
                }
            }
            s_tweens.RemoveAll(t => t.m_killed || t.m_inSequence);
        }
    }
}
