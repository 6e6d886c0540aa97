/// <summary>
/// Names the class of a nested record by a number when it is written, and makes an instance of that
/// class when it is read.
/// </summary>
public interface IDataSerializableFactory
{
    int GetSerializableType(IDataSerializable data);

    IDataSerializable GetInstance(int type);
}
