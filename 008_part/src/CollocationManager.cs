using System.Collections.Generic;
using Data;

/// <summary>
/// The outfit sets of data/CollocationAttr; a set is found by any one of its three items.
/// </summary>
public class CollocationManager
{
    private const string c_pathfileName = "CollocationAttr";
    private static CollocationManager s_instance = null;
    private List<CollocationConfig> m_listCollocation = new List<CollocationConfig>();

    public static CollocationManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new CollocationManager();
                s_instance.loadingConfig();
            }
            return s_instance;
        }
    }

    private void loadingConfig()
    {
        m_listCollocation = ReflectionUtils.ReadXmlTest_SerializeData<CollocationConfig>("data/" + c_pathfileName);
        foreach (CollocationConfig config in m_listCollocation)
        {
            config.init();
        }
    }

    /// <summary>
    /// The first set holding the item; null for -1 or an item that belongs to no set.
    /// </summary>
    public CollocationConfig getCollocationByBuyItemID(int itemID)
    {
        foreach (CollocationConfig config in m_listCollocation)
        {
            if (config.itemIDA == itemID || config.itemIDB == itemID || config.itemIDC == itemID)
            {
                return config;
            }
        }
        return null;
    }
}
