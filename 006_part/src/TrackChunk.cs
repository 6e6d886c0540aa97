using UnityEngine;

/// <summary>
/// A piece of road: its waypoints in the chunk's own space, its road type and start position.
/// Init cuts the waypoints into the finer interpolated waypoints that the road is built along;
/// position and rotation are where the segment lays the chunk.
/// </summary>
public class TrackChunk : IDataSerializable
{
    [DataSerializable(visible = false)]
    public TrackWaypoint[] waypoints = new TrackWaypoint[0];

    [DataSerializable]
    public TrackMaterialType trackType;

    [DataSerializable]
    public TrackChunkStartPosition startPosition = new TrackChunkStartPosition();

    public Segment segment;
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public TrackWaypoint[] interpolatedWaypoints;

    /// <summary>
    /// resolution is the longest distance between two interpolated waypoints.
    /// </summary>
    public void Init(float resolution)
    {
        interpolatedWaypoints = new WaypointInterpolatorLinear().Generate(waypoints, Mathf.CeilToInt(resolution));
    }

    public TrackWaypoint LastWaypoint()
    {
        return waypoints[waypoints.Length - 1];
    }

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize<TrackWaypoint>("waypoints", ref waypoints, DefaultDataSerializableFactory<TrackWaypoint>.Instance);
        dataSerializer.Serialize<TrackMaterialType>("trackType", ref trackType);
        dataSerializer.Serialize<TrackChunkStartPosition>("startPosition", ref startPosition, DefaultDataSerializableFactory<TrackChunkStartPosition>.Instance);
    }
}
