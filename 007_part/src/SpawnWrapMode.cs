/// <summary>
/// Wrap choices ONCE and LOOP, with the same values as ObstacleWrapMode.
/// </summary>
public enum SpawnWrapMode
{
	ONCE,
	LOOP
}
