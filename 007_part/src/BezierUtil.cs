using System;
using UnityEngine;

/// <summary>
/// A timed Bezier curve through its points' positions: GetPointAtDistance gives where the curve
/// is that many seconds in, from the first point at 0 to the last at duration; reaching the end
/// calls the OnFinished callback once. Init in Space.Self takes the points' positions relative
/// to the first, so callers add the curve to a start of their own.
/// </summary>
public class BezierUtil : MonoBehaviour
{
    public Transform[] points;
    public Vector3[] points_pos;
    /// <summary>
    /// How many straight lines draw the curve.
    /// </summary>
    public int lineCount = 20;
    public float duration = 1f;

    private Action<BezierUtil> m_onFinished;

    public void Init(Space space)
    {
        if (points == null || points.Length == 0)
        {
            return;
        }
        points_pos = new Vector3[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            if (space == Space.Self)
            {
                points_pos[i] = points[i].position - points[0].position;
            }
            else
            {
                points_pos[i] = points[i].position;
            }
        }
    }

    public void OnFinished(Action<BezierUtil> onFinished)
    {
        m_onFinished = onFinished;
    }

    public Vector3 GetPointAtDistance(float time)
    {
        if (points_pos == null || points_pos.Length == 0)
        {
            return Vector3.zero;
        }
        float t = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
        if (t >= 1 && m_onFinished != null)
        {
            Action<BezierUtil> onFinished = m_onFinished;
            m_onFinished = null;
            onFinished(this);
        }
        return Evaluate(points_pos, t);
    }

    public BezierData Clone()
    {
        BezierData data = new BezierData();
        data.points = points;
        data.points_pos = points_pos == null ? null : (Vector3[])points_pos.Clone();
        data.lineCount = lineCount;
        data.duration = duration;
        return data;
    }

    /// <summary>
    /// Draws the curve placed at position, turned by rotation.
    /// </summary>
    public void OnDrawGizmosSelectedInPlayingMode(Vector3 position, Quaternion rotation)
    {
        if (points_pos == null || points_pos.Length < 2)
        {
            return;
        }
        int count = Mathf.Max(1, lineCount);
        Vector3 from = position + rotation * Evaluate(points_pos, 0);
        Gizmos.color = Color.green;
        for (int i = 1; i <= count; i++)
        {
            Vector3 to = position + rotation * Evaluate(points_pos, (float)i / count);
            Gizmos.DrawLine(from, to);
            from = to;
        }
    }

    public static Vector3 Evaluate(Vector3[] points, float t)
    {
        Vector3[] p = (Vector3[])points.Clone();
        for (int n = p.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                p[i] = p[i] + (p[i + 1] - p[i]) * t;
            }
        }
        return p[0];
    }
}
