using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the road's vertices, colours, UVs and triangles. A Start call opens a row of vertices
/// across the road and each Add call lays the next row, joined to the one before by a quad for each
/// pair of neighbouring columns (for walls only the two outer pairs). The joining quads wind
/// clockwise seen from above a row that runs left to right.
/// </summary>
public class MeshBuilder
{
    public enum TriangleOrder
    {
        Clockwise,
        Counterclockwise
    }

    private readonly List<Vector3> m_vertices = new List<Vector3>();
    private readonly List<Color32> m_colors = new List<Color32>();
    private readonly List<Vector2> m_uvs = new List<Vector2>();
    private readonly List<Vector2> m_uvs2 = new List<Vector2>();
    private readonly List<int> m_triangles = new List<int>();
    private int m_lastRow;

    public void StartDefaultTrack(Vector3 left, Vector3 leftSegment, Vector3 rightSegment, Vector3 right,
        Color32 c1, Color32 c2, Color32 c3, Color32 c4,
        Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4,
        Vector2 uv2_1, Vector2 uv2_2, Vector2 uv2_3, Vector2 uv2_4)
    {
        AddRow(false, 1, new[] { left, leftSegment, rightSegment, right }, new[] { c1, c2, c3, c4 },
            new[] { uv1, uv2, uv3, uv4 }, new[] { uv2_1, uv2_2, uv2_3, uv2_4 });
    }

    public void AddDefaultTrack(Vector3 left, Vector3 leftSegment, Vector3 rightSegment, Vector3 right,
        Color32 c1, Color32 c2, Color32 c3, Color32 c4,
        Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4,
        Vector2 uv2_1, Vector2 uv2_2, Vector2 uv2_3, Vector2 uv2_4)
    {
        AddRow(true, 1, new[] { left, leftSegment, rightSegment, right }, new[] { c1, c2, c3, c4 },
            new[] { uv1, uv2, uv3, uv4 }, new[] { uv2_1, uv2_2, uv2_3, uv2_4 });
    }

    public void StartEndless(Vector3[] vertices, Color32[] colors, Vector2[] uvs)
    {
        AddRow(false, 1, vertices, colors, uvs, null);
    }

    public void AddEndless(Vector3[] vertices, Color32[] colors, Vector2[] uvs)
    {
        AddRow(true, 1, vertices, colors, uvs, null);
    }

    public void StartSharedQuads1(Vector3 left, Vector3 right, Color32 c1, Color32 c2,
        Vector2 uv1, Vector2 uv2, Vector2 uv2_1, Vector2 uv2_2)
    {
        AddRow(false, 1, new[] { left, right }, new[] { c1, c2 }, new[] { uv1, uv2 }, new[] { uv2_1, uv2_2 });
    }

    public void AddSharedQuads1(Vector3 left, Vector3 right, Color32 c1, Color32 c2,
        Vector2 uv1, Vector2 uv2, Vector2 uv2_1, Vector2 uv2_2)
    {
        AddRow(true, 1, new[] { left, right }, new[] { c1, c2 }, new[] { uv1, uv2 }, new[] { uv2_1, uv2_2 });
    }

    /// <summary>
    /// The row runs left bottom, left top, right top, right bottom; only the left and right walls
    /// are joined, the top between them is the road.
    /// </summary>
    public void StartSidewallWall(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
        Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
    {
        AddRow(false, 2, new[] { v1, v2, v3, v4 }, new[] { c1, c2, c3, c4 }, new[] { uv1, uv2, uv3, uv4 }, null);
    }

    public void AddSidewallWall(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
        Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
    {
        AddRow(true, 2, new[] { v1, v2, v3, v4 }, new[] { c1, c2, c3, c4 }, new[] { uv1, uv2, uv3, uv4 }, null);
    }

    /// <summary>
    /// One quad of its own, v1 to v4 around its edge.
    /// </summary>
    public void AddQuadNCT(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4,
        Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4,
        TriangleOrder order)
    {
        int start = m_vertices.Count;
        AddVertices(new[] { v1, v2, v3, v4 }, new[] { c1, c2, c3, c4 }, new[] { uv1, uv2, uv3, uv4 }, null);
        AddQuad(start, start + 1, start + 2, start + 3, order);
    }

    public Mesh CreateMesh()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = m_vertices.ToArray();
        mesh.colors32 = m_colors.ToArray();
        mesh.uv = m_uvs.ToArray();
        mesh.uv2 = m_uvs2.ToArray();
        mesh.triangles = m_triangles.ToArray();
        return mesh;
    }

    private void AddRow(bool join, int columnStep, Vector3[] vertices, Color32[] colors, Vector2[] uvs, Vector2[] uvs2)
    {
        int start = m_vertices.Count;
        AddVertices(vertices, colors, uvs, uvs2);
        if (join)
        {
            for (int j = 0; j + 1 < vertices.Length; j += columnStep)
            {
                AddQuad(m_lastRow + j, start + j, start + j + 1, m_lastRow + j + 1, TriangleOrder.Clockwise);
            }
        }
        m_lastRow = start;
    }

    private void AddVertices(Vector3[] vertices, Color32[] colors, Vector2[] uvs, Vector2[] uvs2)
    {
        for (int i = 0; i < vertices.Length; i++)
        {
            m_vertices.Add(vertices[i]);
            m_colors.Add(colors[i]);
            m_uvs.Add(uvs[i]);
            m_uvs2.Add(uvs2 == null ? Vector2.zero : uvs2[i]);
        }
    }

    private void AddQuad(int a, int b, int c, int d, TriangleOrder order)
    {
        if (order == TriangleOrder.Clockwise)
        {
            m_triangles.AddRange(new[] { a, b, c, a, c, d });
        }
        else
        {
            m_triangles.AddRange(new[] { a, c, b, a, d, c });
        }
    }
}
