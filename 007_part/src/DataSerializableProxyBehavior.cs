/// <summary>
/// The level editor's scene object of one record (an obstacle group, a build group, a chunk, a
/// waypoint); it holds the record that the group's tools read and fill.
/// </summary>
public class DataSerializableProxyBehavior : DataSerializableBehavior
{
    public IDataSerializable data;

    public override IDataSerializable GetDataSerializable()
    {
        return data;
    }
}
