/*
 * Generates a floorless water surface for a chunk as a strip of two-vertex rows (left and right
 * edge). As in the default generator, V ping-pongs between 0 and 1. Its phase is kept in static
 * fields across consecutive water chunks and reset by OnStartGeneratorType when the previous
 * generator was absent or of another type. Wide, uniformly coloured runs collapse into one quad.
 */
using UnityEngine;

public class TrackMeshGeneratorWater : TrackMeshGenerator
{
    public TrackMeshGeneratorWater() : base(TrackMeshGeneratorType.Water)
    {
        hasFloor = false;
    }

    private static float lastUVoffset = 0;
    private static float lastUVsign = 1;

    protected override void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder,
        TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
        if (lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != this.type)
        {
            lastUVoffset = 0;
            lastUVsign = 1;
        }
    }

    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,
        TrackChunk chunk)
    {
        // Any other material logs an error and emits nothing for this chunk.
        if (!(trackMaterial is TrackMaterialWater trackMaterialWater))
        {
            Debug.LogError("错误: 道路类型应设为Water类型!");
            return;
        }

        TrackPoint trackPoint = trackPoints[0];

        float u1 = 0;
        // U spans the point's width in texture widths, so the texture repeats across the water:
        // width 40 over texture width 10 gives U from 0 to 4.
        float u2 = trackPoint.width / trackMaterialWater.WaterTextureWidth;
        float v1 = 0;
        float v2 = 1;


        Color32 trackColor = trackPoint.trackColor;
        int trackPointsLength = trackPoints.Length;
        int intervals =
            Mathf.CeilToInt(trackMaterialWater.WaterTextureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);
        float uvYOffsetPerInterval = 1.0f / intervals * lastUVsign;
        float pointIndexPerGeneration = 1.0f / (trackPointsLength - 1);
        float currentUVOffset = lastUVoffset;

        float uvYInterpolatedOffset = 0;
        float uvY = Mathf.Lerp(v1, v2, currentUVOffset);
        Vector2 uvLeft = new Vector2(u1, uvY);
        Vector2 uvRight = new Vector2(u2, uvY);

        builder.StartSharedQuads1(trackPoint.left, trackPoint.right, trackColor, trackColor,
            uvLeft, uvRight, uvLeft, uvRight);

        //判断如果沿途都是相同材质的水按照一个大面生成
        bool sharedQuadAll = true;
        Color32 trackMaterialWaterColor = trackPoints[0].trackColor;
        for (int i = 1; i < trackPointsLength; i++)
        {
            // Every point after the first must be at least 1000 wide and match the first point's
            // RGB. Alpha and the first point's width are not checked.
            if (trackPoints[i].width < 1000f ||
                trackPoints[i].trackColor.r != trackMaterialWaterColor.r ||
                trackPoints[i].trackColor.g != trackMaterialWaterColor.g ||
                trackPoints[i].trackColor.b != trackMaterialWaterColor.b)
            {
                sharedQuadAll = false;
                break;
            }
        }

        // One quad from the first to the last point, with the same UVs at both ends; the stored V
        // phase is saved unchanged.
        if (sharedQuadAll)
        {
            trackPoint = trackPoints[trackPoints.Length - 1];
            builder.AddSharedQuads1(trackPoint.left, trackPoint.right, trackColor, trackColor,
                uvLeft, uvRight, uvLeft, uvRight);
            lastUVoffset = currentUVOffset;
            lastUVsign = Mathf.Sign(uvYOffsetPerInterval);
            return;
        }

        // Otherwise adds one row per point, using the same ping-pong and once-per-chunk V sets as
        // the default floor strip.
        for (int i = 1; i < trackPointsLength; i++)
        {
            trackPoint = trackPoints[i];
            trackColor = trackPoint.trackColor;

            currentUVOffset += uvYOffsetPerInterval;
            if (currentUVOffset >= 0.99f)
            {
                currentUVOffset = 1;
                uvYOffsetPerInterval = -uvYOffsetPerInterval;
            }
            else if (currentUVOffset <= 0.01f)
            {
                currentUVOffset = 0;
                uvYOffsetPerInterval = -uvYOffsetPerInterval;
            }

            uvY = Mathf.Lerp(v1, v2, currentUVOffset);
            uvLeft = new Vector2(u1, uvY);
            uvRight = new Vector2(u2, uvY);

            uvYInterpolatedOffset += pointIndexPerGeneration;
            if (uvYInterpolatedOffset >= 0.99f)
            {
                uvYInterpolatedOffset = 1;
            }

            float uvY2 = Mathf.Lerp(v1, v2, uvYInterpolatedOffset);
            Vector2 uvLeft2 = new Vector2(u1, uvY2);
            Vector2 uvRight2 = new Vector2(u2, uvY2);

            builder.AddSharedQuads1(trackPoint.left, trackPoint.right, trackColor, trackColor,
                uvLeft, uvRight, uvLeft2, uvRight2);
        }

        lastUVoffset = currentUVOffset;
        lastUVsign = Mathf.Sign(uvYOffsetPerInterval);
    }
}
