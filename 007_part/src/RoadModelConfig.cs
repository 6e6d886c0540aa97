/*
 * Builds a scene hierarchy from a Segment. CreateChunkFromSegmentGenerator pulls chunks one at a
 * time and places each under its own "model" object, starting where the previous chunk ended. It
 * also collects every interpolated waypoint. Those waypoints become Transform nodes held by a
 * Ground component, plus a Spline if requested. Obstacle and build group objects are then created
 * from the segment and registered on an Obstacles component. All generated objects hang off either
 * root or parent, which is how RoadModelGenerator.DeleteRoadMode later finds them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadModelConfig
{
    public static void CreateChunkFromSegmentGenerator(Segment segment, Transform root, Transform parent)
    {
        // The segment is re-initialised before iteration, so HasNextChunk/GetNextChunk walk it
        // from the start.
        segment.Init(0);
        List<TrackWaypoint> trackWayPoints = new List<TrackWaypoint>();
        int chunkIndex = 0;
        TrackChunk currentChunk = null;

        Vector3 lastWayPosition = Vector3.zero;
        Quaternion lastWayRotation = Quaternion.identity;
        
        // Any null chunk or chunk with fewer than two waypoints aborts the whole build. Model
        // objects already created stay, and no Ground or Obstacles are added.
        while (segment.HasNextChunk())
        {
            TrackChunk nextChunk = segment.GetNextChunk();
            if (nextChunk == null)
            {
                ZPStudio.Logger.Error("Segment generator returned a null chunk!!");
                return;
            }
            if (nextChunk.waypoints.Length < 2)
            {

                ZPStudio.Logger.Error("Chunk waypoints length < 2");
                return;
            }

            // Interpolation resolution comes from the material registered for the chunk's track
            // type.
            nextChunk.Init(TrackMaterialFactory.Instance.GetMaterial(nextChunk.trackType).WAYPOINT_INTERPOLATION_RESOLUTION);

            nextChunk.segment = segment;
            // The first chunk keeps the zero position and identity rotation. Each later chunk is
            // anchored at the previous chunk's last waypoint, transformed by that chunk's
            // placement. Its facing is the waypoint's forward direction, kept upright.
            if (currentChunk != null)
            {
                TrackWaypoint chunkEndWaypoint = currentChunk.LastWaypoint();

                // Determine positions.
                chunkEndWaypoint.Transform(lastWayPosition, lastWayRotation);

                lastWayPosition = chunkEndWaypoint.position;
                lastWayRotation = Quaternion.LookRotation(chunkEndWaypoint.forward, Vector3.up);
            }

            Transform modelTransform = CreateModelObject(parent, ++chunkIndex, lastWayPosition, lastWayRotation);

            // Initialise the chunk.
            TrackChunkBehavior trackChunkBehavior = modelTransform.gameObject.AddComponent<TrackChunkBehavior>();

            trackChunkBehavior.Init(
                nextChunk,
                TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.Default),
                null,
                modelTransform.gameObject);

            // Only the first chunk contributes interpolated waypoint 0. Later chunks start from
            // index 1, so each adds Length-1 points. Chunks with 5 and 4 interpolated waypoints
            // give 1+4+3 = 8 entries.
            if (chunkIndex == 1)
            {
                trackWayPoints.Add(nextChunk.interpolatedWaypoints[0]);
            }

            for (int i = 1; i < nextChunk.interpolatedWaypoints.Length; i++)
            {
                // Stores the chunk's placement on each waypoint so
                // GetWaypointPosition/GetWaypointRotation can convert it into model space later.
                nextChunk.interpolatedWaypoints[i].ModelPosition = lastWayPosition;
                nextChunk.interpolatedWaypoints[i].ModelRotation = lastWayRotation;
                trackWayPoints.Add(nextChunk.interpolatedWaypoints[i]);
            }

            if (nextChunk.trackType == TrackMaterialType.TRACK_GROUND)
            {
                trackChunkBehavior.AddGroundWave();
            }
            currentChunk = nextChunk;
        }
        // Container for the intermediate waypoint nodes, placed at identity under parent so
        // model-space coordinates can be used directly as local ones.
        Transform wayPoints = new GameObject("WayPoints").transform;
        wayPoints.parent = parent;
        wayPoints.localPosition = Vector3.zero;
        wayPoints.localRotation = Quaternion.identity;
        wayPoints.localScale = Vector3.one;
		
		GameObject startGa = null;
		// A "start" marker is made only for SegmentSequence. It uses the first chunk's start
		// position shifted by parent's local offset.
		if(segment is SegmentSequence){
			startGa = new GameObject("start");
			startGa.transform.parent = root;
			startGa.transform.localPosition = (segment as SegmentSequence).chunks[0].startPosition.position + parent.localPosition;
			// Rotations here are combined by adding Euler angles rather than multiplying
			// quaternions.
			startGa.transform.localRotation = Quaternion.Euler(GetWaypointRotation(trackWayPoints[0]).eulerAngles + parent.localRotation.eulerAngles);
		}

        bool isSpline = (segment is SegmentSequence ? (segment as SegmentSequence).useSpline : false);
		// The returned Ground gets the start marker, or null when the segment is not a
		// SegmentSequence.
		CreateWayPointsGameObject(trackWayPoints.ToArray(),root,parent,wayPoints,isSpline).start = startGa != null ? startGa.transform : null;
        CreateObstacles(segment, root);
    }

    private static Transform CreateModelObject(Transform parent, int id, Vector3 position, Quaternion rotation)
    {
        Transform modelTransform = new GameObject("model" + id).transform;
        modelTransform.parent = parent;
        modelTransform.localPosition = position;
        modelTransform.localRotation = rotation;
        modelTransform.localScale = Vector3.one;
        return modelTransform;
    }

    /// <summary>
    /// As called, model is the generated "model" transform and parent is the WayPoints container.
    /// The first and last waypoints become point_A and point_B directly under root. Every other
    /// waypoint becomes point_i under the container.
    /// </summary>
    private static Ground CreateWayPointsGameObject(TrackWaypoint[] wayPoints, Transform root, Transform model, Transform parent, bool isSpline)
    {
        Transform[] nodes = new Transform[wayPoints.Length];
        for (int i = 0; i < wayPoints.Length; i++)
        {
            GameObject node;
            if (i == 0)
            {
                node = new GameObject("point_A");
                node.transform.parent = root;
                // Because endpoints sit under root rather than model, model's local position and
                // Euler angles are added to move them out of model space.
                node.transform.localPosition = GetWaypointPosition(wayPoints[i]) + model.localPosition;
                node.transform.localRotation = Quaternion.Euler(GetWaypointRotation(wayPoints[i]).eulerAngles + model.localRotation.eulerAngles);
            }
            else if (i == wayPoints.Length - 1)
            {
                node = new GameObject("point_B");
                node.transform.parent = root;
                node.transform.localPosition = GetWaypointPosition(wayPoints[i]) + model.localPosition;
                node.transform.localRotation = Quaternion.Euler(GetWaypointRotation(wayPoints[i]).eulerAngles + model.localRotation.eulerAngles);
            }
            else
            {
                
                // Intermediate nodes live under the identity-placed container, so their
                // model-space values need no offset.
                node = new GameObject("point_" + i);
                node.transform.parent = parent;
                node.transform.localPosition = GetWaypointPosition(wayPoints[i]);
                node.transform.localRotation = Quaternion.Euler(GetWaypointRotation(wayPoints[i]).eulerAngles);
            }
            node.transform.localScale = Vector3.one;
            nodes[i] = node.transform;
        }

        
        Ground groundComponent = root.gameObject.AddComponent<Ground>();
        groundComponent.trackNodes = new GroundTrackNode[1];
        groundComponent.trackNodes[0] = new GroundTrackNode();
        groundComponent.trackNodes[0].nodes = nodes;
        groundComponent.trackNode = new Transform[2];
        groundComponent.trackNode[0] = nodes[0];
        // trackNode holds only the two endpoints. With a single waypoint, both entries are the
        // same node.
        groundComponent.trackNode[1] = nodes[nodes.Length - 1];

        if (isSpline)
		{
			Spline spline = root.gameObject.AddComponent<Spline>();
			spline.nodes = nodes;
			spline.splineCurveType = Spline.SplineCurveType.Pecewise;
		}
		// Set from whether root has any Spline component, including one that was already present
		// before this call.
		groundComponent.isSpline = root.gameObject.GetComponent<Spline>();

        return groundComponent;
    }

    private static Vector3 GetWaypointPosition(TrackWaypoint waypoint)
    {
        // Rotates the chunk-local waypoint position by the chunk's rotation, then adds the chunk's
        // position. A point at (0,0,1) in a chunk turned 90° about Y at (5,0,0) ends at (6,0,0).
        return waypoint.ModelRotation * (waypoint.position) + waypoint.ModelPosition;
    }

    private static Quaternion GetWaypointRotation(TrackWaypoint waypoint)
    {
        return waypoint.ModelRotation * (waypoint.rotation);
    }

    private static void CreateObstacles(Segment segment, Transform root)
    {
        // Each obstacle plan and each build plan gets its own object under root, named with a
        // 1-based index. Each is left inactive after building.
        ObstacleGroupData[] data = segment.GetObstacles();
        List<GameObject> games = new List<GameObject>();
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                GameObject obj = new GameObject("障碍方案" + (i + 1));
                obj.transform.parent = root;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                obj.AddComponent<ObstacleGroup>().CreateObstacleGroup(data[i],true);
                obj.SetActive(false);

                games.Add(obj);
            }
        }
        BuildGroupData[] data2 = segment.GetBuilds();
        List<GameObject> games2 = new List<GameObject>();
        if (data2 != null)
        {
            for (int i = 0; i < data2.Length; i++)
            {
                GameObject obj = new GameObject("装饰方案" + (i + 1));
                obj.transform.parent = root;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                obj.AddComponent<BuildGroup>().CreateBuildGroup(data2[i]);
                obj.SetActive(false);

                games2.Add(obj);
            }
        }
        // The Obstacles component is touched only when at least one group exists, reusing an
        // existing component if present. Its arrays are replaced, not appended to.
        if (games.Count + games2.Count > 0)
        {
            Obstacles obstacles = root.gameObject.GetComponent<Obstacles>();
            if (obstacles == null)
            {
                obstacles = root.gameObject.AddComponent<Obstacles>();
            }

            obstacles.obstacle = games.ToArray();
            obstacles.build = games2.ToArray();
        }
    }



    

}
