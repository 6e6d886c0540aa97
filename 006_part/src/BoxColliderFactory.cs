/// <summary>
/// Adds nothing: DefaultDataSerializableFactory supplies everything, for BoxColliderData records.
/// </summary>
public class BoxColliderFactory : DefaultDataSerializableFactory<BoxColliderData>
{
}
