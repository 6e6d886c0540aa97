/*
 * Builds a wall mesh that hangs below both edges of a track chunk. Its depth is sideWallHeight and
 * its texture comes from the material's wall rectangle. GenerateMesh walks the track points in
 * order: it starts a wall strip at the first point and extends it at each later one, while the
 * horizontal texture coordinate sweeps back and forth across the rectangle. The sweep position and
 * direction are kept in two static fields, so consecutive chunks only continue the pattern when
 * they are generated in track order. OnStartGeneratorType and OnEndGeneratorType add three cap
 * quads at the chunk's first track point wherever the neighbouring generator differs in type or
 * height.
 */
using UnityEngine;

public class SidewallMeshGeneratorWall : SidewallMeshGenerator
{
    /// <summary>
    /// Depth of the wall below the track edges. Two wall generators with equal height count as
    /// continuous, so no caps are added between them.
    /// </summary>
    [DataSerializable(editorName = "边墙高度")]
    public float sideWallHeight = 200;//边墙高度

    public SidewallMeshGeneratorWall()
        : base(SidewallMeshGeneratorType.Wall)
    {
    }


    /// <summary>
    /// Horizontal texture position, from 0 to 1 across the wall rectangle, where the last
    /// GenerateMesh call stopped. It is static, so every instance shares it and the next chunk
    /// reads it.
    /// </summary>
    static float lastUVoffset = 0;
    /// <summary>
    /// Direction the sweep was moving when the last chunk ended. Only the sign is kept, because
    /// each chunk recomputes the step size from its own material.
    /// </summary>
    static float lastUVsign = 1;
    //读取或写入方法
    public override void Serialize(DataSerializer dataSerializer)
    {
        // Base fields are handled first, then the height under the key "sideWallHeight".
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("sideWallHeight", ref sideWallHeight);
    }
    protected override void OnEndGeneratorType(SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
        // Caps are added only when the next generator has another type or a different height. The
        // && stops before the cast when the types differ, so the cast is only reached for a wall
        // generator.
        if (!(newSidewallMeshGenerator.type == type && ((SidewallMeshGeneratorWall)newSidewallMeshGenerator).sideWallHeight == sideWallHeight))
        {
            TrackPoint lastPoint = trackPoints[0];
            Color32 color32 = lastPoint.sidewallColor;
            // Converts the pixel rectangle to UV space: u runs from the left edge to the last
            // texel column (xMax - 1), and v is flipped with 1 - y / height so that the
            // rectangle's y counts from the top of the texture.
            float left = trackMaterial.WallTextureRect.x / trackMaterial.TextureWidth;
            float right = (trackMaterial.WallTextureRect.xMax - 1) / trackMaterial.TextureWidth;
            float top = 1 - trackMaterial.WallTextureRect.y / trackMaterial.TextureHeight;
            // For short walls, the next step lifts bottom toward top. With a height of 100 and a
            // minimum of 200, only the upper half of the rectangle is used, so the texture is
            // cropped instead of squashed.
            float bottom = 1 - (trackMaterial.WallTextureRect.yMax - 1) / trackMaterial.TextureHeight;

            //处理边墙高度不够的情况
            if (sideWallHeight < trackMaterial.WallTextureMinHeight) bottom = top + (bottom - top) * (sideWallHeight / trackMaterial.WallTextureMinHeight);
            float uvOffset = lastUVoffset;
            // The cap continues from the sweep position where the previous chunk ended.
            float finalLeft = Mathf.Lerp(left, right, uvOffset);

            Vector2 uvLeftTop = new Vector2(finalLeft, top);
            Vector2 uvRightTop = new Vector2(finalLeft, top);
            Vector2 uvLeftBottom = new Vector2(finalLeft, bottom);
            Vector2 uvRightBottom = new Vector2(finalLeft, bottom);
            //增加过渡边墙
            builder.AddQuadNCT(
                lastPoint.left - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y, lastPoint.leftSegment - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
                lastPoint.leftSegment + lastPoint.normal * (-sideWallHeight) - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y, lastPoint.left + lastPoint.normal * (-sideWallHeight) - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
                color32, color32, color32, color32,
                uvLeftTop, Vector2.Lerp(uvLeftTop, uvRightTop, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftBottom, uvRightBottom, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)), uvLeftBottom,
                MeshBuilder.TriangleOrder.Counterclockwise);
            // The quad above spans left to leftSegment. This one spans rightSegment to right and
            // is pushed out along +tangent by offset_right.x. In each quad, u is interpolated by
            // the piece's length over the point's width, and the lower corners drop sideWallHeight
            // along -normal.
            builder.AddQuadNCT(
                lastPoint.rightSegment + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y, lastPoint.right + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
                lastPoint.right + lastPoint.normal * (-sideWallHeight) + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y, lastPoint.rightSegment + lastPoint.normal * (-sideWallHeight) + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
                color32, color32, color32, color32,
                Vector2.Lerp(uvLeftTop, uvRightTop, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)), uvRightTop,
                uvRightBottom, Vector2.Lerp(uvLeftBottom, uvRightBottom, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)),
                MeshBuilder.TriangleOrder.Counterclockwise);
            // The middle quad joins leftSegment to rightSegment, so together the three quads cover
            // the full width from left to right. Counterclockwise winding here is the reverse of
            // the clockwise caps in OnStartGeneratorType.
            builder.AddQuadNCT(
                 lastPoint.leftSegment - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y, lastPoint.rightSegment + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
                lastPoint.rightSegment + lastPoint.normal * (-sideWallHeight) + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y, lastPoint.leftSegment + lastPoint.normal * (-sideWallHeight) - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
                color32, color32, color32, color32,
                Vector2.Lerp(uvLeftTop, uvRightTop, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftTop, uvRightTop, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftBottom, uvRightBottom, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftBottom, uvRightBottom, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)),
                MeshBuilder.TriangleOrder.Counterclockwise);
        }

    }


    protected override void OnStartGeneratorType(SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
        // The sweep restarts at u = 0 moving rightward when there is no previous generator or it
        // is not a wall. A preceding wall of any height keeps the shared sweep going.
        if (lastSidewallMeshGenerator == null || lastSidewallMeshGenerator.type != type)
        {
            lastUVoffset = 0;
            lastUVsign = 1;
        }
        // A null predecessor gets no caps. Otherwise caps appear when the type or height differs,
        // and the cast is only reached for wall predecessors.
        if (!(lastSidewallMeshGenerator == null || (lastSidewallMeshGenerator.type == type && ((SidewallMeshGeneratorWall)lastSidewallMeshGenerator).sideWallHeight == sideWallHeight)))
        {
            TrackPoint lastPoint = trackPoints[0];
            Color32 color32 = lastPoint.sidewallColor;
            float left = trackMaterial.WallTextureRect.x / trackMaterial.TextureWidth;
            float right = (trackMaterial.WallTextureRect.xMax - 1) / trackMaterial.TextureWidth;
            float top = 1 - trackMaterial.WallTextureRect.y / trackMaterial.TextureHeight;
            float bottom = 1 - (trackMaterial.WallTextureRect.yMax - 1) / trackMaterial.TextureHeight;
            //处理边墙高度不够的情况
            if (sideWallHeight < trackMaterial.WallTextureMinHeight) bottom = top + (bottom - top) * (sideWallHeight / trackMaterial.WallTextureMinHeight);
            // The cap geometry and UVs below match OnEndGeneratorType, except that every quad is
            // wound clockwise, so the start cap faces the opposite way from the end cap.
            float uvOffset = lastUVoffset;
            float finalLeft = Mathf.Lerp(left, right, uvOffset);

            Vector2 uvLeftTop = new Vector2(finalLeft, top);
            Vector2 uvRightTop = new Vector2(finalLeft, top);
            Vector2 uvLeftBottom = new Vector2(finalLeft, bottom);
            Vector2 uvRightBottom = new Vector2(finalLeft, bottom);
            //增加过渡边墙
            builder.AddQuadNCT(
                lastPoint.left - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y, lastPoint.leftSegment - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
                lastPoint.leftSegment + lastPoint.normal * (-sideWallHeight) - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y, lastPoint.left + lastPoint.normal * (-sideWallHeight) - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
                color32, color32, color32, color32,
                uvLeftTop, Vector2.Lerp(uvLeftTop, uvRightTop, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftBottom, uvRightBottom, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)), uvLeftBottom,
                MeshBuilder.TriangleOrder.Clockwise);
            builder.AddQuadNCT(
                lastPoint.rightSegment + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y, lastPoint.right + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
                lastPoint.right + lastPoint.normal * (-sideWallHeight) + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y, lastPoint.rightSegment + lastPoint.normal * (-sideWallHeight) + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
                color32, color32, color32, color32,
                Vector2.Lerp(uvLeftTop, uvRightTop, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)), uvRightTop,
                uvRightBottom, Vector2.Lerp(uvLeftBottom, uvRightBottom, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)),
                MeshBuilder.TriangleOrder.Clockwise);
            builder.AddQuadNCT(
                 lastPoint.leftSegment - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y, lastPoint.rightSegment + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
                lastPoint.rightSegment + lastPoint.normal * (-sideWallHeight) + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y, lastPoint.leftSegment + lastPoint.normal * (-sideWallHeight) - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
                color32, color32, color32, color32,
                Vector2.Lerp(uvLeftTop, uvRightTop, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftTop, uvRightTop, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftBottom, uvRightBottom, 1 - ((lastPoint.right - lastPoint.rightSegment).magnitude / lastPoint.width)),
                Vector2.Lerp(uvLeftBottom, uvRightBottom, ((lastPoint.left - lastPoint.leftSegment).magnitude / lastPoint.width)),
                MeshBuilder.TriangleOrder.Clockwise);
        }
    }
    /// <summary>
    /// Expects at least one track point: trackPoints[0] starts the strip and each later point adds
    /// one more cross-section.
    /// </summary>
    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
        int length = trackPoints.Length;
        TrackPoint lastPoint = trackPoints[0];
        Color32 color32 = lastPoint.sidewallColor;
        // The wall drops straight down in world space by sideWallHeight, independent of each
        // point's normal.
        Vector3 yOffset = Vector3.down * sideWallHeight;
        Vector3 leftPoint = lastPoint.left + yOffset;
        Vector3 rightPoint = lastPoint.right + yOffset;

        float left = trackMaterial.WallTextureRect.x / trackMaterial.TextureWidth;
        float right = (trackMaterial.WallTextureRect.xMax - 1) / trackMaterial.TextureWidth;
        float top = 1 - trackMaterial.WallTextureRect.y / trackMaterial.TextureHeight;
        float bottom = 1 - (trackMaterial.WallTextureRect.yMax - 1) / trackMaterial.TextureHeight;

        //处理边墙高度不够的情况
        if (sideWallHeight < trackMaterial.WallTextureMinHeight) bottom = top + (bottom - top) * (sideWallHeight / trackMaterial.WallTextureMinHeight);

        // Number of track points in one full sweep across the texture. For example, a wall texture
        // length of 10 and a resolution of 2.5 give 4, so u steps by 0.25.
        int gridLinesCount = Mathf.CeilToInt(trackMaterial.WallTextureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);

        // The step carries the saved direction, so a chunk that starts mid-sweep on a return pass
        // keeps moving left.
        float uvOffsetDelta = 1.0f / gridLinesCount * lastUVsign;

        float uvOffset = lastUVoffset;
        float finalLeft = Mathf.Lerp(left, right, uvOffset);
        Vector2 uvLeftTop = new Vector2(finalLeft, top);
        Vector2 uvRightTop = new Vector2(finalLeft, top);
        Vector2 uvLeftBottom = new Vector2(finalLeft, bottom);
        Vector2 uvRightBottom = new Vector2(finalLeft, bottom);
        // Vertex order for each cross-section is left bottom, left top, right top, right bottom,
        // with the left pair moved by -tangent * offset_left.x and the right pair by +tangent *
        // offset_right.x. Every AddSidewallWall below uses the same order.
        builder.StartSidewallWall(
            leftPoint - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
            lastPoint.left - lastPoint.tangent * offset_left.x + lastPoint.normal * offset_left.y,
            lastPoint.right + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
            rightPoint + lastPoint.tangent * offset_right.x + lastPoint.normal * offset_right.y,
            color32, color32, color32, color32,
            uvLeftBottom, uvLeftTop, uvRightTop, uvRightBottom);

        for (int i = 1; i < length; ++i)
        {
            TrackPoint point = trackPoints[i];
            // Each cross-section takes its own point's colour.
            color32 = point.sidewallColor;

            uvOffset = uvOffset + uvOffsetDelta;
            // Ping-pong: with a step of 0.25 from 0, u goes 0.25, 0.5, 0.75, 1, then back through
            // 0.75 to 0 and up again. The 0.99 and 0.01 thresholds snap float drift to the exact
            // ends before the step is reversed.
            if (uvOffset >= 0.99f)
            {
                uvOffset = 1;
                uvOffsetDelta = -uvOffsetDelta;
            }
            else if (uvOffset <= 0.01f)
            {
                uvOffset = 0;
                uvOffsetDelta = -uvOffsetDelta;
            }
            finalLeft = Mathf.Lerp(left, right, uvOffset);
            uvLeftTop = new Vector2(finalLeft, top);
            uvRightTop = new Vector2(finalLeft, top);
            uvLeftBottom = new Vector2(finalLeft, bottom);
            uvRightBottom = new Vector2(finalLeft, bottom);

            leftPoint = point.left + yOffset;
            rightPoint = point.right + yOffset;
            builder.AddSidewallWall(
                leftPoint - point.tangent * offset_left.x + point.normal * offset_left.y,
                point.left - point.tangent * offset_left.x + point.normal * offset_left.y,
                point.right + point.tangent * offset_right.x + point.normal * offset_right.y,
                rightPoint + point.tangent * offset_right.x + point.normal * offset_right.y,
                color32, color32, color32, color32,
                uvLeftBottom, uvLeftTop, uvRightTop, uvRightBottom);
        }

        // Saved for the next chunk's OnStartGeneratorType and GenerateMesh, so the sweep continues
        // without a jump.
        lastUVoffset = uvOffset;
        lastUVsign = Mathf.Sign(uvOffsetDelta);
    }
}
