/// <summary>
/// Matches SpawnWrapMode member for member.
/// </summary>
public enum eWrapMode
{
	ONCE,
	LOOP
}
