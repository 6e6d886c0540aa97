/// <summary>
/// A road piece of a level as its file holds it: the chunks it hands out one after another, and
/// its obstacle and decoration layouts. id is the name of the file it was read from.
/// </summary>
public abstract class Segment : IDataSerializable
{
    public string id;

    /// <summary>
    /// Starts handing out chunks again from firstChunk.
    /// </summary>
    public abstract void Init(int firstChunk);

    public abstract bool HasNextChunk();

    public abstract TrackChunk GetNextChunk();

    public abstract ObstacleGroupData[] GetObstacles();

    public abstract BuildGroupData[] GetBuilds();

    public abstract void Serialize(DataSerializer dataSerializer);
}
