using UnityEngine;

namespace ZPStudio
{
    /// <summary>
    /// A timed path along the Bezier curve of its pivots: it starts on the first pivot and ends on
    /// the last one after duration seconds, the middle pivots pulling it toward them. The speed
    /// curve maps the share of time gone to the share of the path covered.
    /// </summary>
    public class CurvePath
    {
        private float m_duration;
        private Vector3[] m_pivots;
        private AnimationCurve m_speedCurve;

        public CurvePath(float duration, Vector3[] pivots, AnimationCurve speedCurve)
        {
            m_duration = duration;
            m_pivots = (Vector3[])pivots.Clone();
            m_speedCurve = speedCurve;
        }

        public CurvePath(float duration, Transform[] pivots, AnimationCurve speedCurve)
        {
            m_duration = duration;
            m_pivots = new Vector3[pivots.Length];
            for (int i = 0; i < pivots.Length; i++)
            {
                m_pivots[i] = pivots[i].position;
            }
            m_speedCurve = speedCurve;
        }

        public float GetDuration()
        {
            return m_duration;
        }

        public bool IsOver(float time)
        {
            return time >= m_duration;
        }

        /// <summary>
        /// Moves the last pivot, so a path can end on a target that moves.
        /// </summary>
        public void AdjustEndPoint(Vector3 end)
        {
            if (m_pivots.Length > 0)
            {
                m_pivots[m_pivots.Length - 1] = end;
            }
        }

        public Vector3 GetPositionAtTime(float time)
        {
            if (m_pivots.Length == 0)
            {
                return Vector3.zero;
            }
            float t = m_duration > 0 ? Mathf.Clamp01(time / m_duration) : 1;
            if (m_speedCurve != null)
            {
                t = m_speedCurve.Evaluate(t);
            }
            return BezierUtil.Evaluate(m_pivots, t);
        }
    }
}
