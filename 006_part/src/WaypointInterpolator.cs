/// <summary>
/// Base for waypoint interpolators tagged with a type; Generate returns null here.
/// NormalizeTrackDistance turns each absolute track distance into a 0..1 fraction by multiplying by
/// the reciprocal of the total; 50 of 200 gives 0.25. It does this for both the source and
/// interpolated arrays, then pins the first entries to 0 and the last entries to 1 and the total.
/// It does nothing when the total is not positive or either array has fewer than two entries.
/// </summary>
public class WaypointInterpolator
{
    public WaypointInterpolatorType type;

    public WaypointInterpolator(WaypointInterpolatorType type)
    {
        this.type = type;
    }

    public virtual TrackWaypoint[] Generate(TrackWaypoint[] waypoints, int resolution)
    {
        return null;
    }

    protected static void NormalizeTrackDistance(float distanceAbsolute, TrackWaypoint[] waypoints,
        TrackWaypoint[] interpolatedWaypoints)
    {
        if (distanceAbsolute > 0 && interpolatedWaypoints.Length > 1 && waypoints.Length > 1)
        {
            float distanceAbsoluteMul = 1.0f / distanceAbsolute;

            for (int i = interpolatedWaypoints.Length - 1; i >= 0; i--)
            {
                interpolatedWaypoints[i].trackDistanceNormalized =
                    interpolatedWaypoints[i].trackDistanceAbsolute * distanceAbsoluteMul;
            }

            for (int i = waypoints.Length - 1; i >= 0; i--)
            {
                waypoints[i].trackDistanceNormalized =
                    waypoints[i].trackDistanceAbsolute * distanceAbsoluteMul;
            }

            interpolatedWaypoints[0].trackDistanceNormalized = 0;
            interpolatedWaypoints[0].trackDistanceAbsolute = 0;
            interpolatedWaypoints[interpolatedWaypoints.Length - 1].trackDistanceNormalized = 1;
            interpolatedWaypoints[interpolatedWaypoints.Length - 1].trackDistanceAbsolute = distanceAbsolute;

            waypoints[0].trackDistanceNormalized = 0;
            waypoints[0].trackDistanceAbsolute = 0;
            waypoints[waypoints.Length - 1].trackDistanceNormalized = 1;
            waypoints[waypoints.Length - 1].trackDistanceAbsolute = distanceAbsolute;
        }
    }
}
