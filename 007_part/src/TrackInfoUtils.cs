using UnityEngine;

/// <summary>
/// Moves a place on the track (EnemyTrackInfo: a ground, its nodes, a node index and the distance
/// past that node) along the track, over into the next or previous ground at the ends.
/// </summary>
public static class TrackInfoUtils
{
    /// <summary>
    /// Brings the index and distance back onto a stretch of the ground (or a neighbouring one) and
    /// fills start, moveDir and wayPointDis from that stretch.
    /// </summary>
    public static void UpdateInformation(EnemyTrackInfo info)
    {
        if (info.curGround == null)
        {
            return;
        }
        if (info.curGroundNodes == null)
        {
            info.curGroundNodes = info.curGround.trackNode;
        }
        Transform[] nodes = info.curGroundNodes;
        if (nodes == null || nodes.Length < 2)
        {
            return;
        }
        TrackIndexAndOffset point = info.trackPoint;
        point.curIndex = Mathf.Clamp(point.curIndex, 0, nodes.Length - 2);

        while (true)
        {
            float length = Vector3.Distance(nodes[point.curIndex].position, nodes[point.curIndex + 1].position);
            if (point.deltaDistance > length)
            {
                if (point.curIndex + 2 < nodes.Length)
                {
                    point.deltaDistance -= length;
                    point.curIndex++;
                }
                else if (info.curGround.nextGround != null && NodesOf(info, info.curGround.nextGround) != null)
                {
                    point.deltaDistance -= length;
                    nodes = NodesOf(info, info.curGround.nextGround);
                    info.curGround = info.curGround.nextGround;
                    info.curGroundNodes = nodes;
                    point.curIndex = 0;
                }
                else
                {
                    break;
                }
            }
            else if (point.deltaDistance < 0)
            {
                if (point.curIndex > 0)
                {
                    point.curIndex--;
                    point.deltaDistance += Vector3.Distance(nodes[point.curIndex].position, nodes[point.curIndex + 1].position);
                }
                else if (info.curGround.preGround != null && NodesOf(info, info.curGround.preGround) != null)
                {
                    nodes = NodesOf(info, info.curGround.preGround);
                    info.curGround = info.curGround.preGround;
                    info.curGroundNodes = nodes;
                    point.curIndex = nodes.Length - 2;
                    point.deltaDistance += Vector3.Distance(nodes[point.curIndex].position, nodes[point.curIndex + 1].position);
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        Vector3 a = nodes[point.curIndex].position;
        Vector3 b = nodes[point.curIndex + 1].position;
        info.start = a;
        info.wayPointDis = Vector3.Distance(a, b);
        info.moveDir = info.wayPointDis > 0 ? (b - a) / info.wayPointDis : Vector3.forward;
    }

    /// <summary>
    /// Moves the place distance along the track (back for a negative distance) and returns how far
    /// it moved in the world.
    /// </summary>
    public static Vector3 Move(EnemyTrackInfo info, float distance)
    {
        UpdateInformation(info);
        Vector3 from = GetPosition(info);
        info.trackPoint.deltaDistance += distance;
        UpdateInformation(info);
        return GetPosition(info) - from;
    }

    public static Vector3 MoveForward(EnemyTrackInfo info, float distance)
    {
        return Move(info, distance);
    }

    public static Vector3 MoveBack(EnemyTrackInfo info, float distance)
    {
        return Move(info, -distance);
    }

    /// <summary>
    /// The running direction at the place, turning from its stretch's direction to the next
    /// stretch's as the place nears the stretch's end.
    /// </summary>
    public static Vector3 GetDirectionLerp(EnemyTrackInfo info)
    {
        UpdateInformation(info);
        Transform[] nodes = info.curGroundNodes;
        if (nodes == null || nodes.Length < 2)
        {
            return Vector3.forward;
        }
        Vector3 dir = info.moveDir;
        Vector3 next = dir;
        int i = info.trackPoint.curIndex;
        if (i + 2 < nodes.Length)
        {
            next = (nodes[i + 2].position - nodes[i + 1].position).normalized;
        }
        else if (info.curGround.nextGround != null)
        {
            Transform[] nextNodes = NodesOf(info, info.curGround.nextGround);
            if (nextNodes != null)
            {
                next = (nextNodes[1].position - nextNodes[0].position).normalized;
            }
        }
        float percent = info.wayPointDis > 0 ? Mathf.Clamp01(info.trackPoint.deltaDistance / info.wayPointDis) : 0;
        Vector3 result = Vector3.Lerp(dir, next, percent);
        return result == Vector3.zero ? dir : result.normalized;
    }

    private static Vector3 GetPosition(EnemyTrackInfo info)
    {
        return info.start + info.moveDir * info.trackPoint.deltaDistance;
    }

    /// <summary>
    /// The same kind of node list of another ground: its track, or its full node list when the
    /// place follows the full list.
    /// </summary>
    private static Transform[] NodesOf(EnemyTrackInfo info, Ground ground)
    {
        ground.InitNodes();
        Transform[] nodes = ground.trackNode;
        if (info.curGroundNodes != info.curGround.trackNode && ground.trackNodes != null && ground.trackNodes.Length > 0)
        {
            nodes = ground.trackNodes[0].nodes;
        }
        return nodes != null && nodes.Length >= 2 ? nodes : null;
    }
}
