using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cuts the straight line between each two waypoints into equal steps no longer than the
/// resolution, blending every waypoint value along it, and records the distances along the chunk.
/// </summary>
public class WaypointInterpolatorLinear : WaypointInterpolator
{
    public WaypointInterpolatorLinear() : base(WaypointInterpolatorType.Linear)
    {
    }

    /// <summary>
    /// Each waypoint's interpolatedStartAt is set to its index among the interpolated ones; a
    /// resolution of 0 or less keeps only the waypoints themselves.
    /// </summary>
    public override TrackWaypoint[] Generate(TrackWaypoint[] waypoints, int resolution)
    {
        List<TrackWaypoint> interpolated = new List<TrackWaypoint>();
        float distance = 0;
        for (int i = 0; i < waypoints.Length; i++)
        {
            waypoints[i].interpolatedStartAt = interpolated.Count;
            waypoints[i].trackDistanceAbsolute = distance;
            if (i == waypoints.Length - 1)
            {
                interpolated.Add(waypoints[i]);
                break;
            }

            TrackWaypoint from = waypoints[i];
            TrackWaypoint to = waypoints[i + 1];
            float length = Vector3.Distance(from.position, to.position);
            int steps = resolution > 0 ? Mathf.Max(1, Mathf.CeilToInt(length / resolution)) : 1;
            for (int step = 0; step < steps; step++)
            {
                TrackWaypoint waypoint = Blend(from, to, (float)step / steps);
                waypoint.trackDistanceAbsolute = distance + length * step / steps;
                interpolated.Add(waypoint);
            }
            distance += length;
        }

        TrackWaypoint[] result = interpolated.ToArray();
        NormalizeTrackDistance(distance, waypoints, result);
        return result;
    }

    private static TrackWaypoint Blend(TrackWaypoint from, TrackWaypoint to, float t)
    {
        TrackWaypoint waypoint = from;
        waypoint.position = Vector3.Lerp(from.position, to.position, t);
        waypoint.rotation = Quaternion.Slerp(from.rotation, to.rotation, t);
        waypoint.halfWidth = Mathf.Lerp(from.halfWidth, to.halfWidth, t);
        waypoint.height = Mathf.Lerp(from.height, to.height, t);
        waypoint.leftSegment = Vector2.Lerp(from.leftSegment, to.leftSegment, t);
        waypoint.rightSegment = Vector2.Lerp(from.rightSegment, to.rightSegment, t);
        waypoint.trackColor = Color.Lerp(from.trackColor, to.trackColor, t);
        waypoint.sidewallColor = Color.Lerp(from.sidewallColor, to.sidewallColor, t);
        return waypoint;
    }
}
