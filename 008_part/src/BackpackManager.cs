using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The backpacks of data/BackpackAttr by item id. The carried backpack is saved under
/// "backpack_current_itemID" (-1 when none) and put into G_DataType.BACKPACK as its offset from
/// item 500, where AdditionManager reads it. Index counts from 1.
/// </summary>
public class BackpackManager : IManager
{
    private const string c_pathfileName = "BackpackAttr";
    private const string c_keyCurrent = "backpack_current_itemID";
    private const int c_itemIDStart = 500;
    private static BackpackManager s_instance = null;
    private Dictionary<int, BackpackConfig> m_dicBackpack = new Dictionary<int, BackpackConfig>();

    public static BackpackManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new BackpackManager();
                s_instance.loadingConfig();
            }
            return s_instance;
        }
    }

    private void loadingConfig()
    {
        m_dicBackpack.Clear();
        List<BackpackConfig> configs = ReflectionUtils.ReadXmlTest_SerializeData<BackpackConfig>("data/" + c_pathfileName);
        foreach (BackpackConfig config in configs)
        {
            m_dicBackpack.Add(config.itemID, config);
        }
    }

    public int getBackpackCount()
    {
        return m_dicBackpack.Count;
    }

    public BackpackConfig getBackpackConfigByIndex(int index)
    {
        foreach (KeyValuePair<int, BackpackConfig> item in m_dicBackpack)
        {
            if (item.Value.index == index)
            {
                return item.Value;
            }
        }
        return null;
    }

    public BackpackConfig getBackpackConfigByItemID(int itemID)
    {
        BackpackConfig config;
        m_dicBackpack.TryGetValue(itemID, out config);
        return config;
    }

    public int getCurBackpackItemID()
    {
        return PlayerUtils.GetInt(c_keyCurrent, -1);
    }

    public void setCurBackpackItemID(int itemID)
    {
        PlayerUtils.Save(c_keyCurrent, itemID);
        GameDataManager.setVal(G_DataType.BACKPACK, itemID == -1 ? -1 : itemID - c_itemIDStart);
    }

    /// <summary>
    /// An owned backpack whose item was given without a level is brought up to the table's minimum
    /// level before it is shown.
    /// </summary>
    public void syncBackpackByItemID(int itemID)
    {
        BackpackConfig config = getBackpackConfigByItemID(itemID);
        if (config != null && config.Iitem.Count > 0 && config.Iitem.Level < config.minLevel)
        {
            ItemManager.instance.UpgradeItemTo(itemID, config.minLevel);
        }
    }

    public List<int> getNotBuyList()
    {
        List<int> list = new List<int>();
        foreach (KeyValuePair<int, BackpackConfig> item in m_dicBackpack)
        {
            if (!item.Value.isGet())
            {
                list.Add(item.Key);
            }
        }
        return list;
    }

    public int ICurrentID
    {
        get
        {
            return getCurBackpackItemID();
        }
        set
        {
            setCurBackpackItemID(value);
        }
    }

    public List<int> ICurrentIDs
    {
        get
        {
            List<int> list = new List<int>();
            if (ICurrentID != -1)
            {
                list.Add(ICurrentID);
            }
            return list;
        }
        set
        {
            ICurrentID = (value == null || value.Count == 0) ? -1 : value[0];
        }
    }

    public List<IPayData> IData
    {
        get
        {
            return m_dicBackpack.Values.ToList<IPayData>();
        }
    }
}
