/*
 * Holds Bezier settings and copies its points, positions, line count and duration into a
 * BezierUtil, then calls Init with Space.Self.
 */
using UnityEngine;


public class BezierData
{
    public Transform[] points;
    public Vector3[] points_pos;
    public int lineCount;
    public float duration;
    public void TransformBezierUtil(BezierUtil bezier)
    {
        bezier.points = this.points;
        bezier.points_pos = this.points_pos;
        bezier.lineCount = this.lineCount;
        bezier.duration = this.duration;
        bezier.Init(Space.Self);
    }
}
