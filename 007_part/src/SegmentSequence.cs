using UnityEngine;

/// <summary>
/// A segment whose chunks follow each other in the order they are listed, each one starting where
/// the one before ends.
/// </summary>
public class SegmentSequence : Segment
{
    [DataSerializable(visible = false)]
    public TrackChunk[] chunks = new TrackChunk[0];

    [DataSerializable]
    public bool useSpline;

    [DataSerializable(visible = false)]
    public ObstacleGroupData[] obstacles;

    [DataSerializable(visible = false)]
    public BuildGroupData[] builds;

    private int m_nextChunk;

    public override void Init(int firstChunk)
    {
        m_nextChunk = firstChunk;
    }

    public override bool HasNextChunk()
    {
        return m_nextChunk < chunks.Length;
    }

    public override TrackChunk GetNextChunk()
    {
        return chunks[m_nextChunk++];
    }

    public override ObstacleGroupData[] GetObstacles()
    {
        return obstacles;
    }

    public override BuildGroupData[] GetBuilds()
    {
        return builds;
    }

    /// <summary>
    /// Each listed chunk lays one track chunk, numbered as it is listed; -1 for a chunk not listed.
    /// </summary>
    public int GetFirstTrackChunkNumber(TrackChunk chunk)
    {
        return System.Array.IndexOf(chunks, chunk);
    }

    /// <summary>
    /// The track chunk of that number, laid where the chunks before it end; with loop the numbers
    /// go round the list, else a number past it gives null.
    /// </summary>
    public TrackChunk GetTrackChunkByNumber(int number, bool loop)
    {
        if (loop && chunks.Length > 0)
        {
            number = (number % chunks.Length + chunks.Length) % chunks.Length;
        }
        if (number < 0 || number >= chunks.Length)
        {
            return null;
        }

        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        for (int i = 0; i <= number; i++)
        {
            chunks[i].position = position;
            chunks[i].rotation = rotation;
            TrackWaypoint end = chunks[i].LastWaypoint();
            end.Transform(position, rotation);
            position = end.position;
            rotation = Quaternion.LookRotation(end.forward, Vector3.up);
        }
        return chunks[number];
    }

    public override void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize<TrackChunk>("chunks", ref chunks, DefaultDataSerializableFactory<TrackChunk>.Instance);
        dataSerializer.Serialize("useSpline", ref useSpline);
        dataSerializer.Serialize<ObstacleGroupData>("obstacles", ref obstacles, DefaultDataSerializableFactory<ObstacleGroupData>.Instance);
        dataSerializer.Serialize<BuildGroupData>("builds", ref builds, DefaultDataSerializableFactory<BuildGroupData>.Instance);
    }
}
