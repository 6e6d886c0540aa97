/// <summary>
/// Matches SpawnOrientationMode member for member.
/// </summary>
public enum eOrientationMode
{
	NODE,
	TANGENT
}
