/// <summary>
/// A level record: Serialize passes each saved field by ref under its key, and the same call writes
/// the field or reads it back, as the DataSerializer does.
/// </summary>
public interface IDataSerializable
{
    void Serialize(DataSerializer dataSerializer);
}
