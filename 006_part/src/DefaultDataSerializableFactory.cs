/// <summary>
/// The factory of records of one class: every record is type 0 and is read into a new T.
/// </summary>
public class DefaultDataSerializableFactory<T> : IDataSerializableFactory where T : IDataSerializable, new()
{
    private static DefaultDataSerializableFactory<T> factory = new DefaultDataSerializableFactory<T>();

    public static DefaultDataSerializableFactory<T> Instance
    {
        get { return factory; }
    }

    public int GetSerializableType(IDataSerializable data)
    {
        return 0;
    }

    public IDataSerializable GetInstance(int type)
    {
        return new T();
    }
}
