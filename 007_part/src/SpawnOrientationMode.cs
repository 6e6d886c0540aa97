/// <summary>
/// Orientation choice: NODE is 0 and the default, TANGENT is 1.
/// </summary>
public enum SpawnOrientationMode
{
	NODE,
	TANGENT
}
