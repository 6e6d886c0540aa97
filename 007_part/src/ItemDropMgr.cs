/// <summary>
/// Counts the treasure boxes the player picks up in a level.
/// </summary>
public static class ItemDropMgr
{
    public static int BoxCount { get; private set; }

    public static void LevelInit()
    {
        BoxCount = 0;
    }

    public static void AddBox()
    {
        BoxCount++;
    }
}
