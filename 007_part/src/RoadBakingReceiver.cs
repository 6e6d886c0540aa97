using UnityEngine;

/// <summary>
/// Holds the scene's baked lightmap placements of road decorations, looked up by road name and
/// decoration layout.
/// </summary>
public class RoadBakingReceiver : MonoBehaviour
{
    public static RoadBakingReceiver Instance;

    public RoadBakingData[] bakingDatas;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The placement of layout groupId (0-based) of road modelRoot, or null when none was baked.
    /// </summary>
    public RoadBakingData GetRoadBakingData(string modelRoot, int groupId)
    {
        if (bakingDatas == null)
        {
            return null;
        }
        string name = modelRoot.Replace("(Clone)", "");
        for (int i = 0; i < bakingDatas.Length; i++)
        {
            if (bakingDatas[i] != null && bakingDatas[i].modelRoot == name && bakingDatas[i].groupId == groupId)
            {
                return bakingDatas[i];
            }
        }
        return null;
    }
}
