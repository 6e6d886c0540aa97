/// <summary>
/// Same members and values as ObstacleEndPointsMode, but a distinct type.
/// </summary>
public enum SpawnEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
