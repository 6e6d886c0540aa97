/*
 * Builds the point list of a Bezier path and the running path length at every point. Init marks
 * each point as on-path or control, then walks the segments. It measures each segment by sampling
 * GetBezierPoint SEGMENT_STEPS times and summing the straight distances between the samples.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path of cubic Bezier segments: points 0, 3, 6 ... lie on the path and the two between each
/// pair are control points. The last point always ends the path, so a shorter last segment is
/// quadratic or straight.
/// </summary>
public class HowinSplineLogic
{
    /// <summary>
    /// Samples per segment. The summed chords never exceed the true curve length, and more steps
    /// bring them closer.
    /// </summary>
    private const int SEGMENT_STEPS = 20;

    public List<HowinSplinePointVO> pointList = new List<HowinSplinePointVO>();

    public void Init(List<Vector3> positions)
    {
        pointList.Clear();
        int count = positions.Count;
        for (int i = 0; i < count; i++)
        {
            HowinSplinePointVO point = new HowinSplinePointVO();
            point.position = positions[i];
            // With 7 points, points 1, 2, 4 and 5 are control points; with 6 points, point 5 is
            // the last and so lies on the path.
            point.isControl = (i % 3 != 0) && (i != count - 1);
            pointList.Add(point);
        }
        float distance = 0f;
        int start = 0;
        while (start < count - 1)
        {
            // With 6 points the segments are 0–3 and 3–5. Fewer than two points give no segment,
            // and every distance stays 0.
            int end = Mathf.Min(start + 3, count - 1);
            for (int i = start + 1; i < end; i++)
            {
                pointList[i].distance = distance;
            }
            distance += GetSegmentLength(positions, start, end);
            pointList[end].distance = distance;
            start = end;
        }
    }

    private static float GetSegmentLength(List<Vector3> positions, int start, int end)
    {
        float length = 0f;
        Vector3 prev = positions[start];
        for (int step = 1; step <= SEGMENT_STEPS; step++)
        {
            Vector3 current = GetBezierPoint(positions, start, end, (float) step / SEGMENT_STEPS);
            length += Vector3.Distance(prev, current);
            prev = current;
        }
        return length;
    }

    private static Vector3 GetBezierPoint(List<Vector3> positions, int start, int end, float t)
    {
        // Repeated linear interpolation (de Casteljau) works for any point count: two points give
        // a straight line, three a quadratic and four a cubic.
        Vector3[] points = new Vector3[end - start + 1];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = positions[start + i];
        }
        for (int n = points.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                points[i] = points[i] + (points[i + 1] - points[i]) * t;
            }
        }
        return points[0];
    }
}
