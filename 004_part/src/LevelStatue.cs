/// <summary>
/// Saved per level as an int; an unsaved level reads 0, Lock.
/// </summary>
public enum LevelStatue
{
    Lock = 0,
    Open = 1,
}
