/*
 * Base for turning waypoints into track points; this base version returns null.
 */
using System.Collections.Generic;

public class TrackPointGenerator
{
    public TrackPointGeneratorType type = TrackPointGeneratorType.None;

    public TrackPointGenerator(TrackPointGeneratorType type)
    {
        this.type = type;
    }

    /// <summary>
    /// One list shared by every generator and cleared on each call.
    /// </summary>
    protected static List<TrackPoint> trackPoints = new List<TrackPoint>();

    public virtual TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints)
    {
        return null;
    }
}
