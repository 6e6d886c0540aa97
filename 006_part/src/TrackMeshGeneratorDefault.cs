/*
 * Builds the road-surface mesh for one chunk of track points as a strip of four-vertex rows: left
 * edge, left segment point, right segment point and right edge. River materials also get a finer
 * river surface, subdivided evenly across each row. GenerateMesh derives texture coordinates from
 * the material's floor rectangle and walks the points in order: the first point starts the strip,
 * and each later point adds a row. The V coordinate ping-pongs between the rectangle's ends. Its
 * phase and direction live in static fields, so the next chunk continues where this one stopped.
 * OnStartGeneratorType resets them when the previous generator was absent or of another type.
 */
using System;
using System.Linq;
using UnityEngine;

public class TrackMeshGeneratorDefault : TrackMeshGenerator
{
    /// <summary>
    /// Optional second target for river materials: when it is set, the four-column strip goes here
    /// instead of into the visible builder.
    /// </summary>
    private MeshBuilder colliderMeshBuilder;

    public TrackMeshGeneratorDefault() : base(TrackMeshGeneratorType.Default)
    {
    }

    /// <summary>
    /// These are static, and the factory creates a new generator per request, so they are what
    /// carries state from one chunk to the next. They hold the V phase (0..1) and the step
    /// direction (+1 or -1), kept separately for the floor strip and the river surface.
    /// </summary>
    private static float lastUVoffset = 0;
    private static float lastUVsign = 1;
    private static float lastRiverUVoffset = 0;
    private static float lastRiverUVsign = 1;

    /// <summary>
    /// Must be called before GenerateMesh to take effect; passing null sends river strips back to
    /// the main builder.
    /// </summary>
    public void SetColliderMeshCollider(MeshBuilder meshBuilder)
    {
        this.colliderMeshBuilder = meshBuilder;
    }

    /// <summary>
    /// Only a preceding generator of this same type keeps the stored UV phase, so textures continue
    /// across consecutive chunks of one type and otherwise restart at 0 going upward.
    /// </summary>
    protected override void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder,
        TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
        if (lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != this.type)
        {
            lastUVoffset = 0;
            lastUVsign = 1;
            lastRiverUVoffset = 0;
            lastRiverUVsign = 1;
        }
    }

    /// <summary>
    /// Expects at least one track point; the first starts the strip and each later one adds a row
    /// joined to the previous one.
    /// </summary>
    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,
        TrackChunk chunk)
    {
        // River materials get their subdivided surface first and then still fall through to the
        // regular strip below.
        if (trackMaterial.type == TrackMaterialType.River)
        {
            GenerateMeshRiver(builder, trackPoints, trackMaterial, chunk);
        }


        // Converts the pixel rectangle to 0..1 texture space. The max edges drop one pixel, and V
        // is taken as 1 minus the pixel ratio, so it runs opposite to the rectangle's y.
        float u1 = trackMaterial.FloorTextureRect.x / trackMaterial.TextureWidth;
        float u2 = (trackMaterial.FloorTextureRect.xMax - 1) / trackMaterial.TextureWidth;
        float v1 = 1 - trackMaterial.FloorTextureRect.y / trackMaterial.TextureHeight;
        float v2 = 1 - (trackMaterial.FloorTextureRect.yMax - 1) / trackMaterial.TextureHeight;

        TrackPoint trackPoint = trackPoints[0];
        Color32 trackColor = trackPoint.trackColor;
        int trackPointsLength = trackPoints.Length;
        Vector3 left = trackPoint.leftSegment;
        Vector3 right = trackPoint.rightSegment;

        // Number of interpolation steps one texture length covers: length 20 at resolution 5 gives
        // 4 intervals, so V moves 0.25 per point in the stored direction.
        int intervals =
            Mathf.CeilToInt(trackMaterial.FloorTextureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);
        float uvYOffsetPerInterval = 1.0f / intervals * lastUVsign;
        // Per-point step for the second V set, which runs from 0 to 1 once across this chunk: 5
        // points give 0.25.
        float pointIndexPerGeneration = 1.0f / (trackPointsLength - 1);
        float currentUVOffset = lastUVoffset;

        float uvYInterpolatedOffset = 0;
        float uvY = Mathf.Lerp(v1, v2, currentUVOffset);

        // U across the row is split in proportion to the three cross-section spans. Spans of 5, 10
        // and 5 place the segment columns 0.25 and 0.75 of the way from u1 to u2.
        float dLeftToLeftSegment = Vector3.Distance(trackPoint.left, left);
        float dLeftSegmentToRightSegment = Vector3.Distance(left, right);
        float dRightSegmentToRight = Vector3.Distance(trackPoint.right, right);
        float dAll = dLeftToLeftSegment + dLeftSegmentToRightSegment + dRightSegmentToRight;
        float uLeftSegment = Mathf.Lerp(u1, u2, dLeftToLeftSegment / dAll);
        float uRightSegment = Mathf.Lerp(u1, u2, 1 - dRightSegmentToRight / dAll);

        Vector2 uvLeft = new Vector2(u1, uvY);
        Vector2 uvLeftSegment = new Vector2(uLeftSegment, uvY);
        Vector2 uvRight = new Vector2(u2, uvY);
        Vector2 uvRightSegment = new Vector2(uRightSegment, uvY);
        // For a river with a collider builder set, the strip goes only to that builder; in every
        // other case, including rivers without one, it goes to the visible builder.
        if (trackMaterial.type == TrackMaterialType.River && colliderMeshBuilder != null)
        {
            colliderMeshBuilder.StartDefaultTrack(trackPoint.left, left, right, trackPoint.right,
                trackColor, trackColor, trackColor, trackColor,
                uvLeft, uvLeftSegment, uvRightSegment, uvRight,
                uvLeft, uvLeftSegment, uvRightSegment, uvRight);
        }
        else
        {
            builder.StartDefaultTrack(trackPoint.left, left, right, trackPoint.right,
                trackColor, trackColor, trackColor, trackColor,
                uvLeft, uvLeftSegment, uvRightSegment, uvRight,
                uvLeft, uvLeftSegment, uvRightSegment, uvRight);
        }

        // Overall horizontal direction of the chunk, from first point to last, used as the
        // reference for the red marking below.
        Vector3 track1 = trackPoints[trackPoints.Length - 1].position - trackPoints[0].position;
        track1.y = 0;
        track1.Normalize();
        Vector2 v = new Vector2(track1.x, track1.z);
        for (int i = 1; i < trackPointsLength; i++)
        {
            trackPoint = trackPoints[i];
            trackColor = trackPoint.trackColor;

            // With step 0.25 from 0, the offsets run 0.25, 0.5, 0.75, then 1.0, which clamps and
            // reverses. They then run 0.75, 0.5, 0.25, 0, which clamps and reverses again. The
            // 0.01 margins absorb float drift.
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

            // Clamped at 0.99 so that accumulated float error still lands exactly on 1 at the last
            // point.
            uvYInterpolatedOffset += pointIndexPerGeneration;
            if (uvYInterpolatedOffset >= 0.99f)
            {
                uvYInterpolatedOffset = 1;
            }

            TrackPoint lastTrackPoint = trackPoints[i - 1];
            Vector2 track2 = new Vector2(trackPoint.position.x, trackPoint.position.z);
            Vector2 track3 = new Vector2(lastTrackPoint.position.x, lastTrackPoint.position.z);
            Vector2 segmentDirection = (track2 - track3).normalized;
            // A row is coloured red when its segment is shorter than 0.5 units horizontally or
            // turns more than 75 degrees away from the chunk's overall direction.
            if ((track2 - track3).magnitude < 0.5f || Vector2.Angle(segmentDirection, v) > 75)
            {
                trackColor = Color.red;
            }

            uvY = Mathf.Lerp(v1, v2, currentUVOffset);
            uvLeft = new Vector2(u1, uvY);
            uvRight = new Vector2(u2, uvY);

            // Distances use the current point's segment columns, so left and right are advanced
            // first.
            left = trackPoint.leftSegment;
            right = trackPoint.rightSegment;

            dLeftToLeftSegment = Vector3.Distance(trackPoint.left, left);
            dLeftSegmentToRightSegment = Vector3.Distance(left, right);
            dRightSegmentToRight = Vector3.Distance(trackPoint.right, right);
            dAll = dLeftToLeftSegment + dLeftSegmentToRightSegment + dRightSegmentToRight;
            uLeftSegment = Mathf.Lerp(u1, u2, dLeftToLeftSegment / dAll);
            uRightSegment = Mathf.Lerp(u1, u2, 1 - dRightSegmentToRight / dAll);

            uvLeftSegment = new Vector2(uLeftSegment, uvY);
            uvRightSegment = new Vector2(uRightSegment, uvY);

            // The second UV set uses the once-per-chunk V, while the first uses the ping-pong V;
            // both share the same U columns.
            float uvY2 = Mathf.Lerp(v1, v2, uvYInterpolatedOffset);
            Vector2 uvLeft2 = new Vector2(u1, uvY2);
            Vector2 uvRight2 = new Vector2(u2, uvY2);
            Vector2 uvLeftSegment2 = new Vector2(uLeftSegment, uvY2);
            Vector2 uvRightSegment2 = new Vector2(uRightSegment, uvY2);

            if (trackMaterial.type == TrackMaterialType.River && colliderMeshBuilder != null)
            {
                colliderMeshBuilder.AddDefaultTrack(trackPoint.left, left, right, trackPoint.right,
                    trackColor, trackColor, trackColor, trackColor,
                    uvLeft, uvLeftSegment, uvRightSegment, uvRight,
                    uvLeft2, uvLeftSegment2, uvRightSegment2, uvRight2);
            }
            else
            {
                builder.AddDefaultTrack(trackPoint.left, left, right, trackPoint.right,
                    trackColor, trackColor, trackColor, trackColor,
                    uvLeft, uvLeftSegment, uvRightSegment, uvRight,
                    uvLeft2, uvLeftSegment2, uvRightSegment2, uvRight2);
            }
        }

        // Mathf.Sign returns 1 for zero, so the saved direction is always +1 or -1.
        lastUVoffset = currentUVOffset;
        lastUVsign = Mathf.Sign(uvYOffsetPerInterval);
    }

    /// <summary>
    /// Builds the river surface: one row per track point, each subdivided by RIVER_MESH_WIDTH, then
    /// padded to equal length and emitted as one continuous surface.
    /// </summary>
    private void GenerateMeshRiver(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,
        TrackChunk chunk)
    {
        float uvX1 = 1;
        float uvX2 = 0;

        TrackPoint trackPoint = trackPoints[0];
        Color32 trackColor = trackPoint.trackColor;
        int trackPointsLength = trackPoints.Length;
        Vector3 left = trackPoint.leftSegment;
        Vector3 right = trackPoint.rightSegment;

        int intervals =
            Mathf.CeilToInt(trackMaterial.FloorTextureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);
        // V rises one step per point from the stored offset and never bounces. With 4 intervals
        // over 5 points from 0 it gives 0, 0.25 ... 1.0, and the next chunk starts at 1.0.
        float uvYOffsetPerInterval = 1.0f / intervals * lastRiverUVsign;
        float currentUVOffset = lastRiverUVoffset;

        float uvY = currentUVOffset;

        var vs = new VerticesAttribute[trackPointsLength];
        vs[0] = new VerticesAttribute();
        AddRiverAllUV(trackPoint, trackMaterial, trackColor, uvY, vs[0]);
        // Highest vertex count per span across all rows, seeded from the first row.
        int[] maxs = new int[3];
        Array.Copy(vs[0].counts, maxs, maxs.Length);

        Vector3 track1 = trackPoints[trackPoints.Length - 1].position - trackPoints[0].position;
        track1.y = 0;
        track1.Normalize();
        Vector2 v = new Vector2(track1.x, track1.z);
        for (int i = 1; i < trackPointsLength; i++)
        {
            trackPoint = trackPoints[i];
            trackColor = trackPoint.trackColor;
            currentUVOffset += uvYOffsetPerInterval;

            TrackPoint lastTrackPoint = trackPoints[i - 1];
            Vector2 track2 = new Vector2(trackPoint.position.x, trackPoint.position.z);
            Vector2 track3 = new Vector2(lastTrackPoint.position.x, lastTrackPoint.position.z);
            Vector2 v2 = (track2 - track3).normalized;
            if ((track2 - track3).magnitude < 0.5f || Vector2.Angle(v2, v) > 75)
            {
                trackColor = Color.red;
            }

            uvY = currentUVOffset;
            vs[i] = new VerticesAttribute();
            AddRiverAllUV(trackPoint, trackMaterial, trackColor, uvY, vs[i]);
            for (int j = 0; j < maxs.Length; j++)
            {
                maxs[j] = Mathf.Max(maxs[j], vs[i].counts[j]);
            }
        }

        // Pads each row so every span has the same vertex count in every row, letting rows be
        // joined index to index. For example, maxs [4,3,2] against a row's [3,3,2] inserts one
        // copy of that row's first vertex at index 0.
        for (int i = 0; i < trackPointsLength; i++)
        {
            int startVerticesIndex = 0;
            for (int j = 0; j < maxs.Length; j++)
            {
                int maxCounts = maxs[j] - vs[i].counts[j];
                // Copies of the span's first vertex form zero-width pieces. Their colour is
                // trackColor as the loop above left it: the last point's colour, or red if that
                // point was marked.
                Vector3 copyedPoint = vs[i].vertices[startVerticesIndex];
                Vector2 copyedUV = vs[i].uvs[startVerticesIndex];

                while (maxCounts > 0)
                {
                    vs[i].vertices.Insert(startVerticesIndex, copyedPoint);
                    vs[i].colors.Insert(startVerticesIndex, trackColor);
                    vs[i].uvs.Insert(startVerticesIndex, copyedUV);
                    maxCounts--;
                }

                // The span now holds maxs[j] vertices, so this moves to the start of the next
                // span.
                startVerticesIndex += maxs[j];
            }
        }

        // Rows are built right to left. Reverse flips the lists in place so rows go out left to
        // right; the first row starts the surface and the rest extend it.
        for (int i = 0; i < vs.Length; i++)
        {
            if (i == 0)
            {
                builder.StartEndless(vs[i].Reverse(vs[i].vertices).ToArray(),
                    vs[i].Reverse(vs[i].colors).ToArray(),
                    vs[i].Reverse(vs[i].uvs).ToArray());
            }
            else
            {
                builder.AddEndless(vs[i].Reverse(vs[i].vertices).ToArray(),
                    vs[i].Reverse(vs[i].colors).ToArray(),
                    vs[i].Reverse(vs[i].uvs).ToArray());
            }
        }

        // Only the river offset moves here; the river sign stays as it was read, since this step
        // never changes sign.
        lastRiverUVoffset = currentUVOffset;
        lastRiverUVsign = Mathf.Sign(uvYOffsetPerInterval);
    }

    /// <summary>
    /// Fills one row from the right edge to the left edge: the right edge point, then the right,
    /// middle and left spans. Each span is cut into pieces no longer than RIVER_MESH_WIDTH, and U
    /// runs from 0 at the right edge to 1 at the left.
    /// </summary>
    private void AddRiverAllUV(TrackPoint trackPoint, TrackMaterial trackMaterial, Color32 trackColor, float uvY,
        VerticesAttribute verticesAttribute)
    {
        float uvX1 = 0;
        float uvX2 = 1;

        float[] o = new float[3];
        Vector3[] normals = new Vector3[3];
        o[0] = Vector3.Distance(trackPoint.left, trackPoint.leftSegment);
        normals[0] = (trackPoint.leftSegment - trackPoint.left).normalized;

        o[1] = Vector3.Distance(trackPoint.leftSegment, trackPoint.rightSegment);
        normals[1] = (trackPoint.rightSegment - trackPoint.leftSegment).normalized;

        o[2] = Vector3.Distance(trackPoint.rightSegment, trackPoint.right);
        normals[2] = (trackPoint.right - trackPoint.rightSegment).normalized;

        float all = o[0] + o[1] + o[2];
        float uvX = 0;
        // k walks the spans right to left, and counts is indexed 2 - k, so counts[0] is the right
        // span and counts[2] the left.
        for (int k = 2; k >= 0; k--)
        {
            // Spans of 5 (right), 10 and 5 with width 4 give counts 2, 3, 2. The row is then:
            // right, one interior point, rightSegment, two interior points, leftSegment, one
            // interior point, left. That is 8 vertices.
            verticesAttribute.counts[2 - k] = Mathf.CeilToInt(o[k] / trackMaterial.RIVER_MESH_WIDTH);
            Vector3 left1;
            Vector3 left2;

            if (k == 0)
            {
                left1 = trackPoint.left;
                left2 = trackPoint.leftSegment;
            }
            else if (k == 1)
            {
                left1 = trackPoint.leftSegment;
                left2 = trackPoint.rightSegment;
            }
            else
            {
                left1 = trackPoint.rightSegment;
                left2 = trackPoint.right;

                // Only the first span adds its starting point; later spans begin where the
                // previous one ended, so the shared point is not repeated.
                verticesAttribute.vertices.Add(left2);
                verticesAttribute.colors.Add(trackColor);
                verticesAttribute.uvs.Add(new Vector2(uvX1, uvY));
            }

            for (int i = 0; i < verticesAttribute.counts[2 - k]; i++)
            {
                // Steps RIVER_MESH_WIDTH back along the span from the previous vertex; the last
                // piece snaps to the span's far end, so it can be shorter.
                var v = left2 - normals[k] * trackMaterial.RIVER_MESH_WIDTH;
                var vf = (i == verticesAttribute.counts[2 - k] - 1 ? left1 : v);
                // U advances by each piece's length over the whole row length: in the 20-unit
                // example it runs 0, 0.2, 0.25, 0.45, 0.65, 0.75, 0.95, 1.0.
                uvX += Vector3.Distance(vf, left2) / all;

                verticesAttribute.vertices.Add(vf);
                verticesAttribute.colors.Add(trackColor);
                float uv = Mathf.Lerp(uvX1, uvX2, uvX);
                verticesAttribute.uvs.Add(new Vector2(uv, uvY));

                left2 = vf;
            }
        }

        // Counts the right edge vertex in the first span, so the counts sum to the row length (3 +
        // 3 + 2 = 8 in the example).
        verticesAttribute.counts[0] += 1;
    }
}
