/*
 * A mesh generator with no floor whose GenerateMesh adds nothing to the builder.
 */
using UnityEngine;

public class TrackMeshGeneratorEmpty : TrackMeshGenerator
{
    public TrackMeshGeneratorEmpty() : base(TrackMeshGeneratorType.Empty)
    {
        hasFloor = false;
    }

    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,
        TrackChunk chunk)
    {
    }
}
