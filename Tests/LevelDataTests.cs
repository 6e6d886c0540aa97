/*
 * Tests level segment data and the road built from it. The data tests write records through
 * DataSerializer with a factory and read them back. The track tests call Init on a chunk with its
 * material's interpolation resolution, turn the interpolated waypoints into track points, and pass
 * those points to mesh generators through a MeshBuilder. The Chunk, Points and Road helpers at the
 * end fix that order: Init before generating points, and points before meshes.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelDataTests : GameTest
{
    [Fact]
    public void ALevelSegmentWrittenAndReadBackHoldsTheSameRecords()
    {
        SegmentSequence segment = new SegmentSequence();
        segment.useSpline = true;
        segment.chunks = new[] { Chunk(TrackMaterialType.TRACK_GROUND, 10, 0, 40), Chunk(TrackMaterialType.River, 20, 0, 30, 60) };
        segment.chunks[1].startPosition.position = new Vector3(0, 0, 5);
        ObstacleGroupData obstacles = new ObstacleGroupData();
        obstacles.canUseDriver = true;
        obstacles.enemys = new[] { new EnemyControlData { enemyId = 7, curveIds = new[] { 1, 3 }, lookPlayer = false, localRotation = Quaternion.Euler(0, 90, 0), bossReward = new[] { new BossRewardData { itemID = 2, count = 50 } } } };
        obstacles.airEnemys = new[] { new AirEnemyControlData { enemyId = 9, HP = 30, attackTargetPos = new Vector3(1, 2, 3) } };
        obstacles.pickupGroups = new[] { new PickupSpawnGroupData { name = "coins", position = new[] { new Vector3(0, 1, 5), new Vector3(0, 1, 9) } } };
        BuildGroupData builds = new BuildGroupData();
        builds.buildList = new[] { new BuildInfoData { buildName = "Tree_1", localRotation = new Vector3(0, 45, 0), buildCompInfo = new BuildComponentInfoData { speed = 2, animClip = new ObstacleAnimClipData { name = "Sway", wrapMode = (int)WrapMode.Once } } }, new BuildInfoData { buildName = "Rock_2" } };
        builds.deadZone = new[] { new DeadTriggerData { name = "Fall", colliderSize = new Vector3(10, 1, 10), resurrectPosition = new Vector3(0, 0, 30) } };
        segment.obstacles = new[] { obstacles };
        segment.builds = new[] { builds };

        // Writing the read copy must give the same bytes, so a round trip loses or reorders
        // nothing.
        byte[] bytes = DataSerializer.Serialize(segment, SegmentFactory.Instance);
        SegmentSequence read = (SegmentSequence)DataSerializer.Deserialize(bytes, SegmentFactory.Instance);

        Assert.Equal(bytes, DataSerializer.Serialize(read, SegmentFactory.Instance));
        Assert.True(read.useSpline);
        // After Init(1) the next chunk is the river, the second of the two, and no chunk follows
        // it.
        read.Init(1);
        TrackChunk river = read.GetNextChunk();
        Assert.False(read.HasNextChunk());
        Assert.Equal(TrackMaterialType.River, river.trackType);
        // The third waypoint keeps its z of 60 and the river's half width of 20. The start
        // position set on chunk 1 also survives.
        Assert.Equal(new Vector3(0, 0, 60), river.waypoints[2].position);
        Assert.Equal(20, river.waypoints[2].halfWidth);
        Assert.Equal(new Vector3(0, 0, 5), river.startPosition.position);
        EnemyControlData enemy = read.GetObstacles()[0].enemys[0];
        Assert.Equal(new[] { 1, 3 }, enemy.curveIds);
        Assert.False(enemy.lookPlayer);
        Assert.Equal(50, enemy.bossReward[0].count);
        Assert.Equal(30, read.obstacles[0].airEnemys[0].HP);
        Assert.Equal(new Vector3(0, 1, 9), read.obstacles[0].pickupGroups[0].position[1]);
        BuildInfoData[] buildList = read.GetBuilds()[0].buildList;
        Assert.Equal("Sway", buildList[0].buildCompInfo.animClip.name);
        // Fields that were never set read back as null: the second build's component info and the
        // group's box collider.
        Assert.Null(buildList[1].buildCompInfo);
        Assert.Equal(new Vector3(0, 0, 30), read.builds[0].deadZone[0].resurrectPosition);
        Assert.Null(read.builds[0].boxCollider);
    }

    [Fact]
    public void AChunksWaypointsAreCutAtTheMaterialsResolutionIntoTrackPoints()
    {
        TrackChunk chunk = Chunk(TrackMaterialType.TRACK_GROUND, 10, 0, 12);
        chunk.waypoints[1].halfWidth = 16;

        // Ground's resolution cuts the 12 units between the two waypoints into steps of 4, which
        // gives interpolated distances of 0, 4, 8 and 12.
        chunk.Init(TrackMaterialFactory.Instance.GetMaterial(chunk.trackType).WAYPOINT_INTERPOLATION_RESOLUTION);
        TrackPoint[] points = TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.Default).GeneratePoints(chunk.interpolatedWaypoints);

        Assert.Equal(new[] { 0f, 4f, 8f, 12f }, System.Array.ConvertAll(chunk.interpolatedWaypoints, w => w.trackDistanceAbsolute));
        // Normalized distance is distance over length, here 4 / 12 = 1/3. The last waypoint begins
        // at interpolated index 3.
        Assert.Equal(1f / 3, chunk.interpolatedWaypoints[1].trackDistanceNormalized, 5);
        Assert.Equal(1f, chunk.waypoints[1].trackDistanceNormalized);
        Assert.Equal(3, chunk.waypoints[1].interpolatedStartAt);
        Assert.Equal(4, points.Length);
        // Half width is interpolated along the way: a third of the way from 10 to 16 gives 12, so
        // the edges sit at x = ±12 at z = 4.
        Assert.True(new Vector3(-12, 0, 4) == points[1].left);
        Assert.True(new Vector3(12, 0, 4) == points[1].right);
        // The segment offsets (-5, -2) are placed at the point's z.
        Assert.True(new Vector3(-5, -2, 4) == points[1].leftSegment);
        // The None generator returns null rather than an empty array.
        Assert.Null(TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.None).GeneratePoints(chunk.interpolatedWaypoints));
    }

    [Fact]
    public void EachRoadGeneratorBuildsItsMeshAlongAChunk()
    {
        TrackChunk chunk = Chunk(TrackMaterialType.TRACK_GROUND, 10, 0, 40);
        TrackMaterial ground = TrackMaterialFactory.Instance.GetMaterial(TrackMaterialType.TRACK_GROUND);
        TrackMaterial river = TrackMaterialFactory.Instance.GetMaterial(TrackMaterialType.River);
        TrackPoint[] points = Points(chunk, ground);

        Mesh road = Road(TrackMeshGeneratorType.Default, points, ground, chunk);
        Mesh water = Road(TrackMeshGeneratorType.Water, points, river, chunk);
        Mesh empty = Road(TrackMeshGeneratorType.Empty, points, ground, chunk);
        MeshBuilder walls = new MeshBuilder();
        new SidewallMeshGeneratorWall().Generate(null, walls, points, ground, chunk);
        Mesh wall = walls.CreateMesh();

        // Forty units cut into 8 steps give 9 points.
        Assert.Equal(9, points.Length);
        // The default road has 4 vertices per point and 3 quads of 6 indices between each pair of
        // points: 8 × 3 × 6 = 144.
        Assert.Equal(9 * 4, road.vertices.Length);
        Assert.Equal(8 * 3 * 6, road.triangles.Length);
        // The first quad joins vertices 0 and 1 of point 0 with vertices 4 and 5 of point 1. So
        // vertices run 4 per point in order, and index 35 is the last point's right edge at (10,
        // 0, 40).
        Assert.Equal(new[] { 0, 4, 5, 0, 5, 1 }, road.triangles[0..6]);
        Assert.True(new Vector3(10, 0, 40) == road.vertices[35]);
        // Water uses 2 vertices per point and one quad per step. The wall uses 4 vertices per
        // point and 2 quads per step.
        Assert.Equal(9 * 2, water.vertices.Length);
        Assert.Equal(8 * 6, water.triangles.Length);
        Assert.Empty(empty.vertices);
        Assert.Equal(9 * 4, wall.vertices.Length);
        Assert.Equal(8 * 2 * 6, wall.triangles.Length);
        // Vertex 32 is the first vertex of the ninth point, so the default wall's left side
        // reaches down to y = -200.
        Assert.True(new Vector3(-10, -200, 40) == wall.vertices[32]);
    }

    [Fact]
    public void GeneratorsFollowTheirMaterialAndWidthAndTheFactoryKeepsEachType()
    {
        TrackChunk chunk = Chunk(TrackMaterialType.River, 10, 0, 40);
        TrackMaterial river = TrackMaterialFactory.Instance.GetMaterial(TrackMaterialType.River);
        TrackMaterial ground = TrackMaterialFactory.Instance.GetMaterial(TrackMaterialType.TRACK_GROUND);
        TrackPoint[] points = Points(chunk, river);
        TrackChunk sea = Chunk(TrackMaterialType.River, 600, 0, 40);
        TrackPoint[] seaPoints = Points(sea, river);

        // On river material the default road has 4 more vertices per point than on ground.
        Assert.Equal(9 * (4 + 4), Road(TrackMeshGeneratorType.Default, points, river, chunk).vertices.Length);
        // With a half width of 600, the water generator gives a single quad of 4 vertices instead
        // of 2 per point.
        Assert.Equal(4, Road(TrackMeshGeneratorType.Water, seaPoints, river, sea).vertices.Length);
        // Water makes nothing on ground material, and None makes nothing here.
        Assert.Empty(Road(TrackMeshGeneratorType.Water, points, ground, chunk).vertices);
        Assert.Empty(Road(TrackMeshGeneratorType.None, points, ground, chunk).vertices);
        // Each registered generator type must come back from a round trip as the same type.
        foreach (int type in TrackMeshGeneratorFactory.Instance.GetTypes().Keys)
        {
            byte[] bytes = DataSerializer.Serialize(TrackMeshGeneratorFactory.Instance.GetInstance(type), TrackMeshGeneratorFactory.Instance);
            Assert.Equal((TrackMeshGeneratorType)type, ((TrackMeshGenerator)DataSerializer.Deserialize(bytes, TrackMeshGeneratorFactory.Instance)).type);
        }
    }

    [Fact]
    public void WallsCloseTheirEndsOnlyWhereTheNextChunksWallsDiffer()
    {
        TrackChunk chunk = Chunk(TrackMaterialType.TRACK_GROUND, 10, 0, 40);
        TrackMaterial ground = TrackMaterialFactory.Instance.GetMaterial(TrackMaterialType.TRACK_GROUND);
        TrackPoint[] points = Points(chunk, ground);
        SidewallMeshGeneratorWall first = new SidewallMeshGeneratorWall();
        SidewallMeshGeneratorWall same = new SidewallMeshGeneratorWall();
        SidewallMeshGeneratorWall lower = new SidewallMeshGeneratorWall { sideWallHeight = 50 };
        MeshBuilder even = new MeshBuilder();
        MeshBuilder stepped = new MeshBuilder();

        first.Generate(null, even, points, ground, chunk);
        // A wall following an equal wall adds no end vertices, so the two runs give exactly twice
        // 36.
        same.Generate(first, even, points, ground, chunk);
        first.Generate(null, stepped, points, ground, chunk);
        lower.Generate(first, stepped, points, ground, chunk);

        Assert.Equal(2 * 9 * 4, even.CreateMesh().vertices.Length);
        // A wall of height 50 after the default wall adds 2 × 3 × 4 = 24 vertices where the
        // heights step.
        Assert.Equal(2 * 9 * 4 + 2 * 3 * 4, stepped.CreateMesh().vertices.Length);
    }

    [Fact]
    public void AnEmptyChunkHasNoTrackPointsAndStaysEmptyWhenReadBack()
    {
        SegmentSequence segment = new SegmentSequence();
        segment.chunks = new[] { new TrackChunk() };

        // A fresh chunk reads back with an empty waypoint array, and Init(5) and point generation
        // on it also give empty arrays. Obstacles that were never set stay null.
        SegmentSequence read = (SegmentSequence)DataSerializer.Deserialize(DataSerializer.Serialize(segment, SegmentFactory.Instance), SegmentFactory.Instance);
        TrackChunk chunk = read.chunks[0];
        chunk.Init(5);

        Assert.Empty(chunk.waypoints);
        Assert.Empty(chunk.interpolatedWaypoints);
        Assert.Empty(TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.Default).GeneratePoints(chunk.interpolatedWaypoints));
        Assert.Null(read.GetObstacles());
    }

    [Fact]
    public void AKeyMissingFromTheDataLeavesTheFieldsDefaultAndBadDataIsRefused()
    {
        BuffPropInfoData buff = new BuffPropInfoData { spawnID = 4, showRate = 0.5f, buffKeepDuration = 8 };

        // Written with one record type's factory and read with another's. The shared keys spawnID
        // and showRate carry over, colliderRadius keeps its default of 1, and buffKeepDuration
        // does not fill duration.
        PropSpawnInfoData prop = (PropSpawnInfoData)DataSerializer.Deserialize(DataSerializer.Serialize(buff, DefaultDataSerializableFactory<BuffPropInfoData>.Instance), DefaultDataSerializableFactory<PropSpawnInfoData>.Instance);

        Assert.Equal(4, prop.spawnID);
        Assert.Equal(0.5f, prop.showRate);
        Assert.Equal(1f, prop.colliderRadius);
        Assert.Equal(0f, prop.duration);
        // A byte stream that is not valid data throws InvalidDataException.
        Assert.Throws<InvalidDataException>(() => DataSerializer.Deserialize(new byte[] { 200 }, SegmentFactory.Instance));
    }

    private static TrackChunk Chunk(TrackMaterialType type, float halfWidth, params float[] z)
    {
        TrackChunk chunk = new TrackChunk();
        chunk.trackType = type;
        chunk.waypoints = new TrackWaypoint[z.Length];
        for (int i = 0; i < z.Length; i++)
        {
            // Every waypoint sits on the z axis with no rotation, the same half width, height 17
            // and road-edge offsets of (±5, -2).
            chunk.waypoints[i] = new TrackWaypoint { position = new Vector3(0, 0, z[i]), rotation = Quaternion.identity, halfWidth = halfWidth, height = 17, leftSegment = new Vector2(-5, -2), rightSegment = new Vector2(5, -2), trackColor = new Color32(90, 120, 200, 255) };
        }
        return chunk;
    }

    private static TrackPoint[] Points(TrackChunk chunk, TrackMaterial material)
    {
        // Init fills interpolatedWaypoints, so it must run before point generation.
        chunk.Init(material.WAYPOINT_INTERPOLATION_RESOLUTION);
        return TrackPointGeneratorFactory.GetGenerator(TrackPointGeneratorType.Default).GeneratePoints(chunk.interpolatedWaypoints);
    }

    private static Mesh Road(TrackMeshGeneratorType type, TrackPoint[] points, TrackMaterial material, TrackChunk chunk)
    {
        MeshBuilder builder = new MeshBuilder();
        // No preceding generator is passed, as for a first chunk.
        TrackMeshGeneratorFactory.Instance.GetGenerator(type).Generate(null, builder, points, material, chunk);
        return builder.CreateMesh();
    }
}
