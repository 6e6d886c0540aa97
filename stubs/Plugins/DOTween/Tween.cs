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
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist in this stub, unlike DOTween's Ease, which has many more
    /// curves, such as InOutSine and OutBack.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>
    /// Only Fast exists in this stub, unlike DOTween, which also has FastBeyond360, WorldAxisAdd
    /// and LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        Fast,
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

        /// <summary>The share through the ease curve if one is set, else Linear or OutQuad, DOTween's default.</summary>
        internal float Eased(float share)
        {
            if (m_easeCurve != null)
            {
                return m_easeCurve.Evaluate(share);
            }
            return m_ease == Ease.Linear ? share : -share * (share - 2f);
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
                if (m_loops >= 0 && m_completedLoops >= m_loops || m_duration <= 0f)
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
            int loops = m_loops < 0 ? 1 : m_loops;
            GotoElapsed(Math.Max(m_elapsed, loops * m_duration));
        }

        public void Kill(bool complete = false)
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
        internal static Tweener Create<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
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
                    setter(share >= 1f ? end : share <= 0f ? start : lerp(start, end, tween.Eased(share)));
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
    }

    /// <summary>Tweens and callbacks laid out on one timeline; the nested tweens are driven by it.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Item> m_items = new List<Item>();
        private float m_lastStart;

        internal Sequence()
        {
            TweenRunner.Add(this);
        }

        private Sequence Insert(float at, Tween t)
        {
            t.m_inSequence = true;
            t.m_playing = true;
            m_items.Add(new Item { Start = at, Tween = t });
            m_lastStart = at;
            m_duration = Math.Max(m_duration, at + t.m_delay + t.m_duration);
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

        /// <summary>
        /// In this stub, a looped sequence fires its callbacks and plays its nested tweens only in
        /// its first loop. Callbacks stay marked as fired, and nested tweens stay completed, so
        /// later loops change nothing. DOTween, unlike this, replays them on every loop.
        /// </summary>
        internal override void Render(float position, int loop)
        {
            foreach (Item item in m_items.ToArray())
            {
                if (item.Callback != null)
                {
                    if (!item.Fired && position >= item.Start)
                    {
                        item.Fired = true;
                        item.Callback();
                    }
                    continue;
                }
                Tween t = item.Tween;
                float local = position - item.Start - t.m_delay;
                if (local < 0f && !t.m_started)
                {
                    continue;
                }
                t.m_delayElapsed = t.m_delay;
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
            return Tweener.Create(() => value, v => setter(value = v), endValue, duration, (a, b, t) => a + (b - a) * t);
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

        public static int Kill(object targetOrId, bool complete)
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
        private static Tweener Vector(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, object target)
        {
            Tweener t = Tweener.Create(getter, setter, endValue, duration, Vector3.LerpUnclamped);
            t.m_target = target;
            return t;
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.position, v => target.position = v, endValue, duration, target);
        }

        /// <summary>
        /// The snapping argument is ignored here as well, so the y value is never rounded to a
        /// whole number.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Tweener t = Tweener.Create(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, (a, b, s) => a + (b - a) * s);
            t.m_target = target;
            return t;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(() => target.localScale, v => target.localScale = v, endValue, duration, target);
        }

        /// <summary>Fast: each angle takes the short way round, so no axis turns more than 180 degrees.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Tweener t = Tweener.Create(
                () => target.localEulerAngles,
                v => target.localRotation = Quaternion.Euler(v),
                endValue,
                duration,
                (a, b, s) => Vector3.LerpUnclamped(a, new Vector3(a.x + ShortWay(a.x, b.x), a.y + ShortWay(a.y, b.y), a.z + ShortWay(a.z, b.z)), s));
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
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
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
                Vector3.LerpUnclamped);
            t.m_target = target;
            return t;
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Tweener t = Tweener.Create(() => target.color, c => target.color = c, endValue, duration, (a, b, s) => a + (b - a) * s);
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
            t.m_target = target;
            return t;
        }

        /// <summary>
        /// The randomness and snapping arguments are ignored in this stub. The offset swings back
        /// and forth along the strength vector on a fading sine wave, unlike DOTween, which shakes
        /// in random directions shaped by randomness.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            return Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato);
        }

        /// <summary>
        /// The randomness argument is ignored in this stub, so the angles swing only along the
        /// strength vector rather than in random directions.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato);
        }

        /// <summary>
        /// The randomness argument is ignored in this stub, so the scale swings only along the
        /// strength vector rather than in random directions.
        /// </summary>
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
