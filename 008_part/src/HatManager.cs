using System.Collections.Generic;

/// <summary>
/// The hats of data/HatAttr by item id; the worn hat is saved under "hat_current_itemID" (-1 when
/// none is worn). Index counts from 1 in the table's order of the index field.
/// </summary>
public class HatManager
{
    private const string c_pathfileName = "HatAttr";
    private const string c_keyCurrent = "hat_current_itemID";
    private static HatManager s_instance = null;
    private Dictionary<int, HatConfig> m_dicHat = new Dictionary<int, HatConfig>();

    public static HatManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new HatManager();
                s_instance.loadingConfig();
            }
            return s_instance;
        }
    }

    private void loadingConfig()
    {
        m_dicHat.Clear();
        List<HatConfig> configs = ReflectionUtils.ReadXmlTest_SerializeData<HatConfig>("data/" + c_pathfileName);
        foreach (HatConfig config in configs)
        {
            m_dicHat.Add(config.itemID, config);
        }
    }

    public int getHatConfigCount()
    {
        return m_dicHat.Count;
    }

    public HatConfig getHatConfigByIndex(int index)
    {
        foreach (KeyValuePair<int, HatConfig> item in m_dicHat)
        {
            if (item.Value.index == index)
            {
                return item.Value;
            }
        }
        return null;
    }

    public HatConfig getHatConfigByItemID(int itemID)
    {
        HatConfig config;
        m_dicHat.TryGetValue(itemID, out config);
        return config;
    }

    public int getCurHatItemID()
    {
        return PlayerUtils.GetInt(c_keyCurrent, -1);
    }

    public void setCurHatItemID(int itemID)
    {
        PlayerUtils.Save(c_keyCurrent, itemID);
    }

    /// <summary>
    /// An owned hat whose item was given without a level (a gift pack adds only the count) is
    /// brought up to the table's minimum level before it is shown.
    /// </summary>
    public void syncHatByItemID(int itemID)
    {
        HatConfig config = getHatConfigByItemID(itemID);
        if (config != null && config.Iitem.Count > 0 && config.Iitem.Level < config.minLevel)
        {
            ItemManager.instance.UpgradeItemTo(itemID, config.minLevel);
        }
    }
}
