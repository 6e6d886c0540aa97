/*
 * Converts each waypoint into a track point by placing its edges and segment points in the
 * waypoint's own frame.
 */
using UnityEngine;

public class TrackPointGeneratorDefault : TrackPointGenerator
{
    public TrackPointGeneratorDefault() : base(TrackPointGeneratorType.Default)
    {
    }

    public override TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints)
    {
        return GeneratePointsDefault(waypoints);
    }

    /// <summary>
    /// A waypoint at the origin with identity rotation, halfWidth 17 and leftSegment (-5, -2) gives
    /// left (-17, 0, 0) and leftSegment (-5, -2, 0): x runs along the tangent, y along the normal.
    /// </summary>
    public static TrackPoint[] GeneratePointsDefault(TrackWaypoint[] waypoints)
    {
        TrackPointGenerator.trackPoints.Clear();
        TrackPoint p = new TrackPoint();
        for (int i = 0, c = waypoints.Length; i < c; i++)
        {
            TrackWaypoint w = waypoints[i];
            Vector3 tangent = w.tangent;
            Vector3 normal = w.normal;
            p.right = w.position + tangent * w.halfWidth;
            p.left = w.position - tangent * w.halfWidth;
            p.normal = normal;
            p.tangent = tangent;
            p.height = w.height;
            p.leftSegment = w.position + tangent * w.leftSegment.x + normal * w.leftSegment.y;
            p.rightSegment = w.position + tangent * w.rightSegment.x + normal * w.rightSegment.y;
            p.trackColor = w.trackColor;
            p.sidewallColor = w.sidewallColor;

            TrackPointGenerator.trackPoints.Add(p);
        }

        // ToArray copies the shared list, so later calls leave the returned array unchanged.
        return TrackPointGenerator.trackPoints.ToArray();
    }
}
