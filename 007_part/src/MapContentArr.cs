using System;

/// <summary>
/// The road pieces of a level laid in theme SceneID, in running order.
/// </summary>
[Serializable]
public class MapContentArr
{
    public int SceneID = 1;
    public MapContent[] mapContents;
}
