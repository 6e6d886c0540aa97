/// <summary>
/// End-point modes AUTO, AUTOCLOSED and EXPLICIT, valued 0 to 2.
/// </summary>
public enum ObstacleEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
