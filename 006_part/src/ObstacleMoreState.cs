/// <summary>
/// Extra obstacle states, where 初始化 is the single value and the zero default.
/// </summary>
public enum ObstacleMoreState
{
    初始化
}
