/// <summary>
/// Ids of the level-mode pages in the debug log.
/// </summary>
public enum ModelLevelPageID
{
}
