/// <summary>
/// Matches SpawnEndPointsMode member for member.
/// </summary>
public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
