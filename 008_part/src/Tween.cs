using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A curve-driven tween run by the frame loop of the object that owns it. Each run goes from time 0
/// to its duration and hands OnUpdate the curve's value at that point (from the end backward while
/// Revert is set). After RepeatTimes runs OnComplete is called, and the tween plays again when a
/// handler answers true.
/// </summary>
public class Tween
{
    public uint RepeatTimes = 1;
    public bool Revert;
    public event Action<float> OnUpdate;
    public event Func<bool> OnComplete;

    private float m_duration;
    private AnimationCurve m_curve;
    private float m_time;
    private uint m_runsLeft;
    private bool m_isPlaying;

    public static Tween AutoManagerTween(GameObject owner, float duration, AnimationCurve curve)
    {
        Tween tween = new Tween();
        tween.m_duration = duration;
        tween.m_curve = curve;
        Manager manager = owner.GetComponent<Manager>();
        if (manager == null)
        {
            manager = owner.AddComponent<Manager>();
        }
        manager.m_tweens.Add(tween);
        return tween;
    }

    public void Play()
    {
        m_time = 0;
        m_runsLeft = RepeatTimes > 0 ? RepeatTimes : 1;
        m_isPlaying = true;
        sendUpdate(0);
    }

    private void step(float deltaTime)
    {
        if (!m_isPlaying)
        {
            return;
        }
        m_time += deltaTime;
        float progress = m_duration > 0 ? Mathf.Clamp01(m_time / m_duration) : 1;
        sendUpdate(progress);
        if (progress < 1)
        {
            return;
        }
        m_runsLeft--;
        if (m_runsLeft > 0)
        {
            m_time = 0;
            return;
        }
        m_isPlaying = false;
        bool again = false;
        if (OnComplete != null)
        {
            foreach (Func<bool> handler in OnComplete.GetInvocationList())
            {
                again |= handler();
            }
        }
        if (again)
        {
            Play();
        }
    }

    private void sendUpdate(float progress)
    {
        float position = Revert ? 1 - progress : progress;
        if (OnUpdate != null)
        {
            OnUpdate(m_curve != null ? m_curve.Evaluate(position) : position);
        }
    }

    /// <summary>
    /// Steps the tweens of its object once a frame.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        public List<Tween> m_tweens = new List<Tween>();

        void Update()
        {
            for (int i = 0; i < m_tweens.Count; i++)
            {
                m_tweens[i].step(Time.deltaTime);
            }
        }
    }
}
