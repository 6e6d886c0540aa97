using UnityEngine;

/// <summary>
/// Where the runner starts on a chunk, in the chunk's space.
/// </summary>
public class TrackChunkStartPosition : IDataSerializable
{
    [DataSerializable]
    public Vector3 position;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("position", ref position);
    }
}
