using UnityEngine;

/// <summary>
/// One built road chunk: Init cuts the chunk's interpolated waypoints into track points and builds
/// the road surface along them, with the chunk's material, onto the model object, on the Ground
/// layer, where runners stand on it.
/// </summary>
public class TrackChunkBehavior : MonoBehaviour
{
    /// <summary>
    /// With no mesh generator given, a river chunk gets water and any other chunk the default
    /// road.
    /// </summary>
    public void Init(TrackChunk chunk, TrackPointGenerator pointGenerator, TrackMeshGenerator meshGenerator, GameObject model)
    {
        TrackPoint[] trackPoints = pointGenerator.GeneratePoints(chunk.interpolatedWaypoints);
        if (trackPoints == null)
        {
            return;
        }
        TrackMaterial material = TrackMaterialFactory.Instance.GetMaterial(chunk.trackType);
        if (meshGenerator == null)
        {
            meshGenerator = TrackMeshGeneratorFactory.Instance.GetGenerator(
                chunk.trackType == TrackMaterialType.River ? TrackMeshGeneratorType.Water : TrackMeshGeneratorType.Default);
        }
        MeshBuilder builder = new MeshBuilder();
        meshGenerator.Generate(null, builder, trackPoints, material, chunk);
        Mesh mesh = builder.CreateMesh();

        MeshFilter filter = model.GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = model.AddComponent<MeshFilter>();
        }
        filter.sharedMesh = mesh;
        if (model.GetComponent<MeshRenderer>() == null)
        {
            model.AddComponent<MeshRenderer>();
        }
        MeshCollider meshCollider = model.GetComponent<MeshCollider>();
        if (meshCollider == null)
        {
            meshCollider = model.AddComponent<MeshCollider>();
        }
        meshCollider.sharedMesh = mesh;
        int layer = LayerMask.NameToLayer("Ground");
        if (layer >= 0)
        {
            model.layer = layer;
        }
    }

    /// <summary>
    /// Gives the chunk's ground its wave settings.
    /// </summary>
    public void AddGroundWave()
    {
        if (GetComponent<WaveCurve>() == null)
        {
            gameObject.AddComponent<WaveCurve>();
        }
    }
}
