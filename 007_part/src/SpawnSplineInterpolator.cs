using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Hermite curve through timed points: each point is reached at its time, the curve passes
/// smoothly from one to the next, and rotations turn from point to point. Once past the last
/// point the curve holds there, or starts over when it loops; a closed curve runs back to its
/// first point.
/// </summary>
public class SpawnSplineInterpolator
{
    private class Node
    {
        public Vector3 point;
        public Quaternion rotation;
        public float time;
        public Vector2 easeInOut;
    }

    private List<Node> m_nodes = new List<Node>();
    private bool m_rotations;
    private SpawnWrapMode m_wrapMode = SpawnWrapMode.ONCE;
    private bool m_closed;

    public void Reset()
    {
        m_nodes.Clear();
        m_closed = false;
    }

    public void AddPoint(Vector3 pos, Quaternion rotation, float time, Vector2 easeInOut)
    {
        Node node = new Node();
        node.point = pos;
        node.rotation = rotation;
        node.time = time;
        node.easeInOut = easeInOut;
        m_nodes.Add(node);
    }

    public void StartInterpolation(bool rotations, SpawnWrapMode mode)
    {
        m_rotations = rotations;
        m_wrapMode = mode;
    }

    /// <summary>
    /// Closes the curve: it returns to its first point at joiningPointTime.
    /// </summary>
    public void SetAutoCloseMode(float joiningPointTime)
    {
        if (m_nodes.Count == 0 || m_closed)
        {
            return;
        }
        m_closed = true;
        AddPoint(m_nodes[0].point, m_nodes[0].rotation, joiningPointTime, new Vector2(0, 1));
    }

    public Vector3 GetHermiteAtTime(float time)
    {
        if (m_nodes.Count == 0)
        {
            return Vector3.zero;
        }
        int i;
        float t;
        if (!FindSegment(time, out i, out t))
        {
            return m_nodes[i].point;
        }
        Vector3 p0 = m_nodes[i].point;
        Vector3 p1 = m_nodes[i + 1].point;
        Vector3 m0 = Tangent(i);
        Vector3 m1 = Tangent(i + 1);
        float t2 = t * t;
        float t3 = t2 * t;
        return (2 * t3 - 3 * t2 + 1) * p0 + (t3 - 2 * t2 + t) * m0 + (-2 * t3 + 3 * t2) * p1 + (t3 - t2) * m1;
    }

    /// <summary>
    /// The rotation at that time; identity when rotations were not asked for.
    /// </summary>
    public Quaternion GetQuaternionAtTime(float time)
    {
        if (m_nodes.Count == 0 || !m_rotations)
        {
            return Quaternion.identity;
        }
        int i;
        float t;
        if (!FindSegment(time, out i, out t))
        {
            return m_nodes[i].rotation;
        }
        return Quaternion.Slerp(m_nodes[i].rotation, m_nodes[i + 1].rotation, t);
    }

    /// <summary>
    /// The segment the time falls in and how far into it, eased by its start point's ease; false
    /// with just the node index when the time sits on a single node.
    /// </summary>
    private bool FindSegment(float time, out int index, out float t)
    {
        index = 0;
        t = 0;
        int last = m_nodes.Count - 1;
        if (last == 0)
        {
            return false;
        }
        float start = m_nodes[0].time;
        float end = m_nodes[last].time;
        if (m_wrapMode == SpawnWrapMode.LOOP && end > start)
        {
            time = start + Mathf.Repeat(time - start, end - start);
        }
        if (time <= start)
        {
            return false;
        }
        if (time >= end)
        {
            index = last;
            return false;
        }
        for (int i = 0; i < last; i++)
        {
            if (time < m_nodes[i + 1].time)
            {
                index = i;
                float span = m_nodes[i + 1].time - m_nodes[i].time;
                t = span > 0 ? (time - m_nodes[i].time) / span : 1;
                t = Ease(t, m_nodes[i].easeInOut.x, m_nodes[i].easeInOut.y);
                return true;
            }
        }
        index = last;
        return false;
    }

    /// <summary>
    /// Catmull-Rom tangent, scaled to the time between points; the ends of an open curve use
    /// their one neighbour, a closed curve wraps round.
    /// </summary>
    private Vector3 Tangent(int i)
    {
        int last = m_nodes.Count - 1;
        int prev = i - 1;
        int next = i + 1;
        if (m_closed)
        {
            if (prev < 0)
            {
                prev = last - 1;
            }
            if (next > last)
            {
                next = 1;
            }
        }
        prev = Mathf.Clamp(prev, 0, last);
        next = Mathf.Clamp(next, 0, last);
        if (prev == next)
        {
            return Vector3.zero;
        }
        return (m_nodes[next].point - m_nodes[prev].point) * (next - prev == 1 ? 1f : 0.5f);
    }

    /// <summary>
    /// Eases in over the first easeIn of the segment and out after easeOut; (0, 1) is no easing.
    /// </summary>
    private static float Ease(float t, float easeIn, float easeOut)
    {
        easeIn = Mathf.Clamp01(easeIn);
        easeOut = Mathf.Clamp(easeOut, easeIn, 1);
        float total = easeIn * 2 / Mathf.PI + easeOut - easeIn + (1 - easeOut) * 2 / Mathf.PI;
        float s;
        if (t < easeIn)
        {
            s = easeIn * 2 / Mathf.PI * (Mathf.Sin(t / easeIn * Mathf.PI / 2 - Mathf.PI / 2) + 1);
        }
        else if (t < easeOut)
        {
            s = easeIn * 2 / Mathf.PI + t - easeIn;
        }
        else if (easeOut >= 1)
        {
            s = total;
        }
        else
        {
            s = easeIn * 2 / Mathf.PI + easeOut - easeIn + (1 - easeOut) * 2 / Mathf.PI * Mathf.Sin((t - easeOut) / (1 - easeOut) * Mathf.PI / 2);
        }
        return total > 0 ? s / total : t;
    }
}
