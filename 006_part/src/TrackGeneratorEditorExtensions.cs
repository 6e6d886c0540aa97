/*
 * Lets particular track data types react while their DataSerializableBehavior objects are edited.
 * The base class has empty virtual hooks and three transform flags that default to false. The
 * factory picks a subclass from the data's runtime type. The chunk behavior snaps its object to
 * the matching built chunk, found through the parent SegmentSequence. The start position draws a
 * marker, and the waypoint behavior constrains the first and last waypoints of each chunk. Update
 * reports its edits by setting the ref dirty flag.
 */
using UnityEngine;

//自定义序列化行为
public class CustomDataSerializableBehavior
{
    public virtual void Init(DataSerializableBehavior dataBehavior, IDataSerializable data) { }

    /// <summary>
    /// The default returns the data as given and leaves dirty untouched; overrides set dirty to
    /// true only when they change something.
    /// </summary>
    public virtual IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty)
    {
        return data;
    }

    public virtual void OnGUI(DataSerializableBehavior dataBehavior, IDataSerializable data) { }

    public virtual void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data) { }

    public virtual void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data) { }

    public virtual bool UseTransformRotation() { return false; }

    public virtual bool UseTransformPosition() { return false; }

    public virtual bool UseTransformScale() { return false; }
}

public class CustomDataSerializableBehaviorFactory
{
    /// <summary>
    /// Tests run in order and the first match wins. Each call creates a new instance, and any other
    /// type, or null, yields null.
    /// </summary>
    public static CustomDataSerializableBehavior GetCustomBehavior(IDataSerializable data)
    {
        if (data is TrackWaypoint) return new CustomDataSerializableWaypointBehavior();
        if (data is TrackChunk) return new CustomDataSerializableTrackChunkBehavior();
        if (data is TrackChunkStartPosition) return new CustomDataSerializableTrackChunkStartPositionBehavior();
        if (data is ObstacleGroupData) return new CustomDataSerializableObstacleGroupBehavior();
        return null;
    }
}

//障碍物组
public class CustomDataSerializableObstacleGroupBehavior : CustomDataSerializableBehavior
{

}


//赛道片段
public class CustomDataSerializableTrackChunkBehavior : CustomDataSerializableBehavior
{
    /// <summary>
    /// Copies the chunk instance's position and rotation to the transform once; if no instance is
    /// found, the transform is left as it is.
    /// </summary>
    public override void Init(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        TrackChunk chunkInstance = FindFirstTrackChunkInstanceInGenerator(dataBehavior);
        if (chunkInstance != null)
        {
            dataBehavior.transform.localPosition = chunkInstance.position;
            dataBehavior.transform.localRotation = chunkInstance.rotation;
        }
    }

    /// <summary>
    /// Re-applies position and rotation on every call, raising dirty only for a value that actually
    /// differed; the data object is returned unchanged.
    /// </summary>
    public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty)
    {
        TrackChunk chunkInstance = FindFirstTrackChunkInstanceInGenerator(dataBehavior);
        if (chunkInstance != null)
        {
            if (dataBehavior.transform.localPosition != chunkInstance.position)
            {
                dataBehavior.transform.localPosition = chunkInstance.position;
                dirty = true;
            }

            if (dataBehavior.transform.localRotation != chunkInstance.rotation)
            {
                dataBehavior.transform.localRotation = chunkInstance.rotation;
                dirty = true;
            }
        }
        return data;
    }

    /// <summary>
    /// Needs an ancestor holding a SegmentSequence and a "waypoints" array under this object. This
    /// object's index among the sorted "chunks" proxies then indexes segmentSequence.chunks: third
    /// in sorted order picks chunks[2]. GetFirstTrackChunkNumber turns that entry into a number for
    /// GetTrackChunkByNumber. A missing piece, an out-of-range index or a negative number gives
    /// null.
    /// </summary>
    private TrackChunk FindFirstTrackChunkInstanceInGenerator(DataSerializableBehavior dataBehavior)
    {
        DataSerializableBehavior segmentSequenceBehavior = dataBehavior.FindParentWithDataOfType(typeof(SegmentSequence));
        DataSerializableArrayBehavior waypointsBehavior = dataBehavior.GetArrayBehavior("waypoints");

        if (segmentSequenceBehavior == null || waypointsBehavior == null) return null;

        var segmentSequence = (SegmentSequence)segmentSequenceBehavior.GetDataSerializable();
        var chunksBehavior = segmentSequenceBehavior.GetArrayBehavior("chunks");

        if (segmentSequence == null || segmentSequence.chunks == null || chunksBehavior == null)
            return null;

        var chunkProxies = chunksBehavior.GetSortedProxies();
        int chunkIndex = System.Array.IndexOf(chunkProxies, dataBehavior);

        if (chunkIndex < 0 || chunkIndex >= segmentSequence.chunks.Length)
            return null;

        var chunkNumber = segmentSequence.GetFirstTrackChunkNumber(segmentSequence.chunks[chunkIndex]);
        if (chunkNumber < 0) return null;

        return segmentSequence.GetTrackChunkByNumber(chunkNumber, false);
    }

    public override bool UseTransformPosition()
    {
        return true;
    }

    public override bool UseTransformRotation()
    {
        return true;
    }
}

//赛道起始点
public class CustomDataSerializableTrackChunkStartPositionBehavior : CustomDataSerializableBehavior
{
    /// <summary>
    /// A solid blue sphere of radius 1.5 at the object's origin, drawn the same whether or not it
    /// is selected.
    /// </summary>
    public override void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(Vector3.zero, 1.5f);
    }

    public override void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        OnDrawGizmos(dataBehavior, data);
    }

    public override bool UseTransformPosition()
    {
        return true;
    }
}

//赛道节点
public class CustomDataSerializableWaypointBehavior : CustomDataSerializableBehavior
{
    /// <summary>
    /// Locates the waypoint by its parent chunk's index among the sorted chunk proxies and its own
    /// index among that chunk's sorted waypoint proxies. If either ancestor, either array or either
    /// index is missing, the data comes back untouched.
    /// </summary>
    public override IDataSerializable Update(DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty)
    {
        TrackWaypoint waypoint = (TrackWaypoint)data;

        var segmentSequenceBehavior = dataBehavior.FindParentWithDataOfType(typeof(SegmentSequence));
        var chunkBehavior = dataBehavior.FindParentWithDataOfType(typeof(TrackChunk));

        if (chunkBehavior == null || segmentSequenceBehavior == null)
        {
            return data;
        }

        var waypointsBehavior = chunkBehavior.GetArrayBehavior("waypoints");
        var chunksBehavior = segmentSequenceBehavior.GetArrayBehavior("chunks");

        if (waypointsBehavior == null || chunksBehavior == null)
        {
            return data;
        }

        var chunkProxies = chunksBehavior.GetSortedProxies();
        int chunkIndex = System.Array.IndexOf(chunkProxies, chunkBehavior);
        var waypointProxies = waypointsBehavior.GetSortedProxies();
        int waypointIndex = System.Array.IndexOf(waypointProxies, dataBehavior);

        if (chunkIndex < 0 || waypointIndex < 0)
        {
            return data;
        }

        // The first waypoint of every chunk is pinned to the chunk's local origin.
        if (waypointIndex == 0)
        {
            if (waypoint.position != Vector3.zero)
            {
                waypoint.position = Vector3.zero;
                dataBehavior.transform.localPosition = waypoint.position;
                dirty = true;
            }
        }

        // Identity rotation is forced only on the very first waypoint of the whole sequence. First
        // waypoints of later chunks fall under the roll rule further down.
        if ((waypointIndex == 0) && (chunkIndex == 0))
        {
            if (waypoint.rotation != Quaternion.identity)
            {
                waypoint.rotation = Quaternion.identity;
                dataBehavior.transform.localRotation = waypoint.rotation;
                dirty = true;
            }
        }

        // The last waypoint of the last chunk keeps yaw only, so Euler(10, 90, 5) becomes Euler(0,
        // 90, 0). eulerAngles lie in 0 to 360, so a tiny negative pitch reads near 359.9 and is
        // still cleared.
        if (waypointIndex == waypointProxies.Length - 1
            && (chunkIndex == chunkProxies.Length - 1))
        {
            if (waypoint.rotation.eulerAngles.x != 0 ||
                waypoint.rotation.eulerAngles.z != 0)
            {
                waypoint.rotation = Quaternion.Euler(0, waypoint.rotation.eulerAngles.y, 0);
                dataBehavior.transform.localRotation = waypoint.rotation;
                dirty = true;
            }
        }

        // The last waypoint of an earlier chunk drops pitch but keeps yaw and roll: Euler(10, 90,
        // 5) becomes Euler(0, 90, 5).
        if (waypointIndex == waypointProxies.Length - 1
            && (chunkIndex < chunkProxies.Length - 1))
        {
            if (waypoint.rotation.eulerAngles.x != 0)
            {
                waypoint.rotation = Quaternion.Euler(0, waypoint.rotation.eulerAngles.y, waypoint.rotation.eulerAngles.z);
                dataBehavior.transform.localRotation = waypoint.rotation;
                dirty = true;
            }
        }

        /*自动修正路的位置*/
        if (waypointIndex == 0
            && chunkIndex > 0)
        {
            // The rule compares against the previous chunk's last waypoint proxy, and applies only
            // when that chunk has more than one waypoint.
            var prevChunk = chunkProxies[chunkIndex - 1];
            var prevWaypointBehavior = prevChunk.GetArrayBehavior("waypoints");
            if (prevWaypointBehavior != null)
            {
                var prevWaypointProxies = prevWaypointBehavior.GetSortedProxies();
                if (prevWaypointProxies.Length > 1)
                {
                    var prevWaypoint = prevWaypointProxies[prevWaypointProxies.Length - 1];
                    var prevWaypointRotation = prevWaypoint.transform.localRotation;
                    // The rotation shrinks to roll alone, taken from the previous last waypoint's
                    // transform. With a previous roll of 15, Euler(0, 30, 0) becomes Euler(0, 0,
                    // 15). The floats are compared exactly, so any tiny difference counts.
                    if (waypoint.rotation.eulerAngles.y != 0 || waypoint.rotation.eulerAngles.x != 0
                        || waypoint.rotation.eulerAngles.z != prevWaypointRotation.eulerAngles.z)
                    {
                        waypoint.rotation = Quaternion.Euler(0, 0, prevWaypointRotation.eulerAngles.z);
                        dataBehavior.transform.localRotation = waypoint.rotation;
                        dirty = true;
                    }
                }
            }
        }

        // When dirty is set, by this call or already on entry, the edited waypoint is returned;
        // otherwise the original data.
        return dirty ? (IDataSerializable)waypoint : data;
    }

    public override void OnDrawGizmos(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        TrackWaypoint waypoint = (TrackWaypoint)data;

        Gizmos.matrix = dataBehavior.transform.localToWorldMatrix;
        Gizmos.color = Color.magenta;
        // The magenta bar is twice halfWidth wide along local x, and the green cube sits one unit
        // ahead along local z.
        Gizmos.DrawCube(Vector3.zero, new Vector3(waypoint.halfWidth * 2, 1, 1));
        Gizmos.color = Color.green;
        Gizmos.DrawCube(new Vector3(0, 0, 1), new Vector3(0.5f, 0.5f, 1));
    }

    public override void OnDrawGizmosSelected(DataSerializableBehavior dataBehavior, IDataSerializable data)
    {
        OnDrawGizmos(dataBehavior, data);
    }

    public override bool UseTransformPosition()
    {
        return true;
    }

    public override bool UseTransformRotation()
    {
        return true;
    }
}
