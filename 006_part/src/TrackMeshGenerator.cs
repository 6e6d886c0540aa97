/// <summary>
/// Builds a chunk's road surface from its track points. The base type (None) builds nothing; the
/// factory stores the type, so a generator has no values of its own to save.
/// </summary>
public class TrackMeshGenerator : IDataSerializable
{
    public TrackMeshGeneratorType type;

    protected bool hasFloor = true;

    public TrackMeshGenerator(TrackMeshGeneratorType type)
    {
        this.type = type;
    }

    /// <summary>
    /// lastTrackMeshGenerator is the previous chunk's generator, null for the first chunk.
    /// </summary>
    public void Generate(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints,
        TrackMaterial trackMaterial, TrackChunk chunk)
    {
        OnStartGeneratorType(lastTrackMeshGenerator, builder, trackPoints, trackMaterial, chunk);
        GenerateMesh(builder, trackPoints, trackMaterial, chunk);
    }

    protected virtual void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder,
        TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
    }

    protected virtual void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,
        TrackChunk chunk)
    {
    }

    public void Serialize(DataSerializer dataSerializer)
    {
    }
}
