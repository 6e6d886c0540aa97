/// <summary>
/// Kinds of extra obstacle items, with 显示 as the single value and default.
/// </summary>
public enum ObstacleMoreItemType
{
    显示
}
