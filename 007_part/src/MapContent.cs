using System;

/// <summary>
/// One road piece of a level: road mapID of the theme, with decoration and obstacle layouts by
/// 1-based number (0 for none).
/// </summary>
[Serializable]
public class MapContent
{
    public MapType type = MapType.FIXED;
    public int mapID = 1;
    public int decorationID;
    public int obstacleID;
}
