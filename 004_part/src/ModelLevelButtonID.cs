/// <summary>
/// Ids of the level-mode buttons in the debug log.
/// </summary>
public enum ModelLevelButtonID
{
}
