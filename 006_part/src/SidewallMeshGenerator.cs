using UnityEngine;

/// <summary>
/// Builds the walls along a chunk's edges. Where one chunk's walls meet the next's, the old walls
/// close their end before the new ones start.
/// </summary>
public class SidewallMeshGenerator : IDataSerializable
{
    public SidewallMeshGeneratorType type;

    [DataSerializable]
    public Vector2 offset_left;

    [DataSerializable]
    public Vector2 offset_right;

    public SidewallMeshGenerator(SidewallMeshGeneratorType type)
    {
        this.type = type;
    }

    /// <summary>
    /// lastSidewallMeshGenerator is the previous chunk's generator, null for the first chunk.
    /// </summary>
    public void Generate(SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints,
        TrackMaterial trackMaterial, TrackChunk chunk)
    {
        if (lastSidewallMeshGenerator != null)
        {
            lastSidewallMeshGenerator.OnEndGeneratorType(this, builder, trackPoints, trackMaterial, chunk);
        }
        OnStartGeneratorType(lastSidewallMeshGenerator, builder, trackPoints, trackMaterial, chunk);
        GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    public virtual void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("offset_left", ref offset_left);
        dataSerializer.Serialize("offset_right", ref offset_right);
    }

    protected virtual void OnEndGeneratorType(SidewallMeshGenerator newSidewallMeshGenerator, MeshBuilder builder,
        TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void OnStartGeneratorType(SidewallMeshGenerator lastSidewallMeshGenerator, MeshBuilder builder,
        TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,
        TrackChunk chunk)
    {
    }
}
