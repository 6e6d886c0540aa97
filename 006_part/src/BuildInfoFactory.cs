/// <summary>
/// Adds nothing: DefaultDataSerializableFactory supplies everything, for BuildInfoData records.
/// </summary>
public class BuildInfoFactory : DefaultDataSerializableFactory<BuildInfoData>
{
}
