/*
 * Works out, for an enemy placed beside a track, the point where the player should be when the
 * enemy's timed animation must start, then reports at runtime when the player has passed that
 * point. KeyFrameAnimLogic reads the segment generator's chunks in edit context. It finds the
 * segment the enemy sits beside and stores wayPointIndex, deltaDistance, targetPos and respondPos,
 * using GetPoint to walk back along the waypoints. InitTargetPos later recomputes targetPos on the
 * live ground's track nodes from those stored values. Update compares the player's track position
 * against that point on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class KeyframeAnimAttribute
{
    public KeyframeAnimType keyframeAnimType;
    public int keyframe;
    /// <summary>
    /// Frame count of the keyframe clip; keyframe / totalFrame is the fraction of the clip played
    /// before the key moment, so totalFrame must be non-zero whenever a keyframe clip name is set.
    /// </summary>
    public int totalFrame;
    /// <summary>
    /// Seconds of lead time, added to the keyframe time and the player's respondTime to give the
    /// total time the player runs before reaching the enemy.
    /// </summary>
    public float time;
    public Vector3 position;
    public Vector3 targetPos;
    /// <summary>
    /// Point playerSpeed * respondTime before the enemy; only KeyFrameAnimLogic computes it, and it
    /// is drawn only outside play mode.
    /// </summary>
    public Vector3 respondPos;
    public string runAnimName;
    public string keyframeAnimName;
    /// <summary>
    /// Speed used for the edit-time targetPos and respondPos; InitTargetPos uses ground.moveSpeed
    /// instead.
    /// </summary>
    public float playerSpeed;
    /// <summary>
    /// Index of the waypoint that starts the segment the enemy projects onto, or -1 when no segment
    /// qualifies.
    /// </summary>
    public int wayPointIndex;
    /// <summary>
    /// Distance along that segment from its start waypoint to the enemy's projection.
    /// </summary>
    public float deltaDistance;

    /// <summary>
    /// Track node index starting the segment that holds the runtime targetPos; Update compares it
    /// with the player's track id.
    /// </summary>
    private int index;
    /// <summary>
    /// True when the runtime targetPos lies on ground, false when it lies on ground.preGround.
    /// </summary>
    private bool isCurGound;
    private Ground ground;
    
    public void DrawGizmosSelected(ObstacleComponent obstacleComp)
    {
        Gizmos.color = Color.green;
        // position is relative to the obstacle, so it is rotated and offset by the obstacle's
        // transform to get a world point.
        Vector3 newPos = obstacleComp.transform.rotation * position + obstacleComp.transform.position;
        Gizmos.DrawSphere(newPos, 0.5f);

        // At runtime targetPos is the world point set by InitTargetPos; in the editor it is
        // relative to the obstacle's parent, the frame KeyFrameAnimLogic measured in through
        // localRotation and localPosition.
        if (Application.isPlaying)
            newPos = targetPos;
        else
            newPos = obstacleComp.transform.parent.rotation * targetPos + obstacleComp.transform.parent.position;
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(newPos, 0.5f);

        if (!Application.isPlaying)
        {
            Gizmos.color = Color.blue;
            newPos = obstacleComp.transform.parent.rotation * respondPos + obstacleComp.transform.parent.position;
            Gizmos.DrawSphere(newPos, 0.5f);
        }
    }

    public void InitTargetPos(Ground ground, Animation anim)
    {
        this.ground = ground;
        if (!string.IsNullOrEmpty(runAnimName))
        {
            anim.Play(runAnimName);
        }

        // The runtime walk-back uses only the ground's first track, and wayPointIndex from
        // KeyFrameAnimLogic indexes it directly.
        Transform[] trackNode = ground.trackNodes[0].nodes;

        // -1 means KeyFrameAnimLogic found no segment near the enemy, so targetPos keeps its
        // stored value, on this ground.
        isCurGound = true;
        if (wayPointIndex != -1)
        {
            float keyframeAnimTime = 0;
            if (keyframeAnimType == KeyframeAnimType.行走循环加关键帧动画)//有行走动作加关键帧
            {
                if (!string.IsNullOrEmpty(keyframeAnimName))
                {
                    // Time from clip start to the key frame: a 2 s clip with keyframe 15 of
                    // totalFrame 30 gives 1 s.
                    keyframeAnimTime = anim[keyframeAnimName].length * keyframe / totalFrame;
                }
            }
            float playerTime = time + keyframeAnimTime + PlayerControl.Instance.respondTime;
            float playerDistance = ground.moveSpeed * playerTime;

            Vector3 dir = Vector3.zero;
            // The target falls on the enemy's own segment, so step back from the enemy's
            // projection toward the segment start.
            if (playerDistance <= deltaDistance)
            {
                dir = (trackNode[wayPointIndex + 1].position - trackNode[wayPointIndex].position).normalized;
                targetPos = trackNode[wayPointIndex].position + dir * (deltaDistance - playerDistance);
                index = wayPointIndex;
                isCurGound = true;
            }
            else
            {
                // Distance still needed once the partial segment up to the enemy is used; each
                // loop step then adds one whole segment going backwards.
                playerDistance -= deltaDistance;
                float distance = 0f;
                for (int i = wayPointIndex; i >= 1; i--)
                {
                    distance += Vector3.Distance(trackNode[i].position, trackNode[i - 1].position);
                    if (distance >= playerDistance)
                    {
                        dir = (trackNode[i].position - trackNode[i - 1].position).normalized;
                        // The overshoot (distance - playerDistance) is measured forward from node
                        // i-1, so the target lands that far into segment i-1 to i.
                        targetPos = trackNode[i - 1].position + dir * (distance - playerDistance);
                        index = i - 1;
                        isCurGound = true;
                        break;
                    }
                }
                if (distance < playerDistance)
                {
                    // This ground ran out. Keep accumulating backwards from the last node of the
                    // previous ground's first track, and mark the target as lying on the previous
                    // ground.
                    if (ground.preGround != null && ground.preGround.trackNodes.Length > 0)
                    {
                        trackNode = ground.preGround.trackNodes[0].nodes;
                        for (int i = trackNode.Length - 1; i >= 1; i--)
                        {
                            distance += Vector3.Distance(trackNode[i].position, trackNode[i - 1].position);
                            if (distance >= playerDistance)
                            {
                                dir = (trackNode[i].position - trackNode[i - 1].position).normalized;
                                targetPos = trackNode[i - 1].position + dir * (distance - playerDistance);
                                index = i - 1;
                                isCurGound = false;
                                break;
                            }
                        }
                        if (distance < playerDistance)
                        {
                            // Still short after the whole previous track, so clamp to its first
                            // node.
                            targetPos = trackNode[0].position;
                            index = 0;
                            isCurGound = false;
                        }
                    }
                    else
                    {
                        // No previous ground, so clamp to this ground's first node.
                        targetPos = trackNode[0].position;
                        index = 0;
                        isCurGound = true;
                    }
                }
            }
        }
    }

    //根据是否经过敌人则触发
    public bool Update()
    {
        // Only while running can the player's track position be compared; every other state
        // reports not yet passed.
        if (PlayerControl.Instance.characterState is Running)
        {
            TrackInfo curTrackInfo = PlayerControl.Instance.running.groundTrackInfo;
            Ground curGround = GroundManager.instance.curGround;
            if (curGround == ground)
            {
                // The target lies on the previous ground but the player is already on this one, so
                // it has been passed.
                if (!isCurGound)
                {
                    return true;
                }
                if (curTrackInfo.id > index)
                {
                    return true;
                }
                else if (curTrackInfo.id == index)
                {
                    Transform[] trackNode = ground.trackNodes[0].nodes;
                    Vector3 dir = (trackNode[index + 1].position - trackNode[index].position).normalized;
                    // Same segment: a non-positive projection of target-minus-player on the
                    // segment direction means the player is at or beyond the target.
                    return Vector3.Dot(dir, targetPos - PlayerControl.Instance.trans.position) <= 0f;
                }
            }
            else if (curGround == ground.preGround)
            {
                // While the player is still on the previous ground, only a target placed there can
                // have been passed; a target on this ground yields false.
                if (!isCurGound)
                {
                    if (curTrackInfo.id > index)
                    {
                        return true;
                    }
                    else if (curTrackInfo.id == index)
                    {
                        Transform[] trackNode = ground.preGround.trackNodes[0].nodes;
                        Vector3 dir = (trackNode[index + 1].position - trackNode[index].position).normalized;
                        return Vector3.Dot(dir, targetPos - PlayerControl.Instance.trans.position) <= 0f;
                    }
                }
            }
        }
        return false;
    }

    public void KeyFrameAnimLogic(Transform trans, Animation anim)
    {
        // Works only under a segment generator that is a SegmentSequence; otherwise no stored
        // value changes.
        SegmentGeneratorEditorBehavior el = trans.GetComponentInParent<SegmentGeneratorEditorBehavior>();
        if (el != null)
        {//获取所有路标点
            if (!(el.segmentGenerator is SegmentSequence))
                return;
            TrackChunk[] trackChunks = ((SegmentSequence)el.segmentGenerator).chunks;

            List<TrackWaypoint> allWayPointsList = new List<TrackWaypoint>();
            TrackChunk prevChunk = null;
            for (int i = 0; i < trackChunks.Length; i++)
            {
                // Each chunk's interpolated waypoints are rebuilt and moved into model space by
                // that chunk's rotation and position.
                trackChunks[i].Init(TrackMaterialFactory.Instance.GetMaterial(trackChunks[i].trackType).WAYPOINT_INTERPOLATION_RESOLUTION);
                TrackWaypoint[] trackWayPoints = trackChunks[i].interpolatedWaypoints;
                for (int j = 0; j < trackWayPoints.Length; j++)
                {
                    trackWayPoints[j].ModelPosition = trackChunks[i].rotation * trackWayPoints[j].position + trackChunks[i].position;
                }
                allWayPointsList.AddRange(trackWayPoints);

                // Every chunk except the last drops its final waypoint before the next chunk's
                // waypoints are appended.
                if (i < trackChunks.Length - 1)
                    allWayPointsList.RemoveAt(allWayPointsList.Count - 1);
                prevChunk = trackChunks[i];
            }
            TrackWaypoint[] allWayPoints = allWayPointsList.ToArray();
            float[] wayPointDistances = new float[allWayPoints.Length];

            wayPointDistances[0] = 0f;
            float singleSegmentLength = 0f;
            for (int i = 1; i < wayPointDistances.Length; i++)
            {
                // wayPointDistances[i] is the length of the segment ending at waypoint i; entry 0
                // stays 0.
                wayPointDistances[i] = Vector3.Distance(allWayPoints[i - 1].ModelPosition, allWayPoints[i].ModelPosition);
                singleSegmentLength += wayPointDistances[i];
            }
            // The enemy point is placed in the same local frame as the chunk positions.
            Vector3 pos1 = trans.localRotation * position + trans.localPosition;
            //找到相应的两个路标点以及比较它的左右距离
            wayPointIndex = -1;
            deltaDistance = 0f;
            float right = 0f;
            float height = 0f;
            // The first segment wins where the enemy's projection lies between its ends and its
            // sideways offset is under 20 units. Its sideways and vertical offsets are kept so the
            // computed points sit at the same offset beside the track.
            for (int i = 1; i < allWayPoints.Length; i++)
            {
                Vector3 dir = (allWayPoints[i].ModelPosition - allWayPoints[i - 1].ModelPosition).normalized;
                float distance = Vector3.Dot(dir, pos1 - allWayPoints[i - 1].ModelPosition);
                if (distance >= 0 && distance <= wayPointDistances[i])
                {
                    right = Vector3.Dot(Quaternion.LookRotation(dir) * Vector3.right, pos1 - allWayPoints[i - 1].ModelPosition);
                    height = Vector3.Dot(Quaternion.LookRotation(dir) * Vector3.up, pos1 - allWayPoints[i - 1].ModelPosition);
                    if (Mathf.Abs(right) < 20)
                    {
                        wayPointIndex = i - 1;
                        deltaDistance = distance;
                        break;
                    }
                }
            }
            //计算相应的target坐标和respond坐标
            if (wayPointIndex != -1)
            {
                float keyframeAnimTime = 0;
                if (keyframeAnimType == KeyframeAnimType.行走循环加关键帧动画)//有行走动作加关键帧
                {
                    if (!string.IsNullOrEmpty(keyframeAnimName))
                    {
                        keyframeAnimTime = anim[keyframeAnimName].length * keyframe / totalFrame;
                    }
                }
                float playerTime = time + keyframeAnimTime + PlayerControl.Instance.respondTime;
                float playerDistance = playerSpeed * playerTime;
                targetPos = GetPoint(playerDistance, allWayPoints, wayPointDistances, right, height);
                // respondPos uses only the reaction time, so it sits closer to the enemy than
                // targetPos when time and the keyframe time are positive.
                playerDistance = playerSpeed * PlayerControl.Instance.respondTime;
                respondPos = GetPoint(playerDistance, allWayPoints, wayPointDistances, right, height);
            }
        }
    }

    private Vector3 GetPoint(float playerDistance, TrackWaypoint[] wayPoints, float[] wayPointDistances, float right, float height)
    {
        Vector3 dir=Vector3.zero;
        Vector3 pos = Vector3.zero;
        if (playerDistance <= deltaDistance)
        {
            dir = (wayPoints[wayPointIndex + 1].ModelPosition - wayPoints[wayPointIndex].ModelPosition).normalized;
            pos = wayPoints[wayPointIndex].ModelPosition + dir * (deltaDistance - playerDistance);
        }
        else
        {
            // Worked example: deltaDistance 3 and playerDistance 5 leave 2. If the segment ending
            // at wayPointIndex is 4 long, distance becomes 4 and the point lands 2 past waypoint
            // wayPointIndex-1.
            playerDistance -= deltaDistance;
            float distance = 0f;
            for (int i = wayPointIndex; i >= 1; i--)
            {
                distance += wayPointDistances[i];
                if (distance >= playerDistance)
                {
                    dir = (wayPoints[i].ModelPosition - wayPoints[i - 1].ModelPosition).normalized;
                    pos = wayPoints[i - 1].ModelPosition + dir * (distance - playerDistance);
                    break;
                }
            }
            // Walked past the first waypoint, so extrapolate backwards along the first segment's
            // direction by the leftover distance.
            if (distance < playerDistance)
            {
                dir = (wayPoints[1].ModelPosition - wayPoints[0].ModelPosition).normalized;
                pos = wayPoints[0].ModelPosition - dir * (playerDistance - distance);
            }
        }
        // Re-applies the enemy's sideways and vertical offsets in the frame of the segment the
        // point lies on.
        pos = pos + Quaternion.LookRotation(dir) * Vector3.right * right + Quaternion.LookRotation(dir) * Vector3.up * height;
        return pos;
    }
}
