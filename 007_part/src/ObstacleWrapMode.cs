/// <summary>
/// Wrap choices: ONCE is 0 and the default, LOOP is 1.
/// </summary>
public enum ObstacleWrapMode
{
	ONCE,
	LOOP
}
