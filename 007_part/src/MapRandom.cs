using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level's road layout: its themes' pieces in running order. The object is named
/// Level&lt;levelId&gt;.
/// </summary>
public class MapRandom : MonoBehaviour
{
    public MapContentArr[] mapContentArrList;

    /// <summary>
    /// Every road the layout uses, by theme and road id, with one copy for each time it is laid.
    /// </summary>
    public Dictionary<int, Dictionary<int, LoadMapInfo>> GetAllMapID()
    {
        Dictionary<int, Dictionary<int, LoadMapInfo>> maps = new Dictionary<int, Dictionary<int, LoadMapInfo>>();
        for (int i = 0; mapContentArrList != null && i < mapContentArrList.Length; i++)
        {
            MapContentArr scene = mapContentArrList[i];
            if (scene == null || scene.mapContents == null)
            {
                continue;
            }
            Dictionary<int, LoadMapInfo> roads;
            if (!maps.TryGetValue(scene.SceneID, out roads))
            {
                roads = new Dictionary<int, LoadMapInfo>();
                maps.Add(scene.SceneID, roads);
            }
            for (int j = 0; j < scene.mapContents.Length; j++)
            {
                LoadMapInfo info;
                if (!roads.TryGetValue(scene.mapContents[j].mapID, out info))
                {
                    info = new LoadMapInfo();
                    roads.Add(scene.mapContents[j].mapID, info);
                }
                info.num++;
            }
        }
        return maps;
    }
}
