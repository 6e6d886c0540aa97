using System.Collections.Generic;
using System.Linq;

/// <summary>
/// What the dress-up managers (hats, backpacks, equipment, companions) share: the rows of their
/// data table by item id, found by index (counting from 1) or by item id, and the current choice.
/// A manager given a key saves its choice under it (-1 when none); otherwise the choice lasts the
/// session, -1 at first.
/// </summary>
public abstract class DressUpManager<TConfig> where TConfig : DressUpConfig, new()
{
    private readonly Dictionary<int, TConfig> m_dicConfig = new Dictionary<int, TConfig>();
    private readonly string m_keyCurrent;
    private int m_currentID = -1;

    protected DressUpManager(string pathfileName, string keyCurrent)
    {
        m_keyCurrent = keyCurrent;
        List<TConfig> configs = ReflectionUtils.ReadXmlTest_SerializeData<TConfig>("data/" + pathfileName);
        foreach (TConfig config in configs)
        {
            m_dicConfig.Add(config.itemID, config);
        }
    }

    public int getCount()
    {
        return m_dicConfig.Count;
    }

    protected TConfig getConfigByIndex(int index)
    {
        foreach (KeyValuePair<int, TConfig> item in m_dicConfig)
        {
            if (item.Value.index == index)
            {
                return item.Value;
            }
        }
        return null;
    }

    protected TConfig getConfigByItemID(int itemID)
    {
        TConfig config;
        m_dicConfig.TryGetValue(itemID, out config);
        return config;
    }

    /// <summary>
    /// An owned item that was given without a level (a gift pack adds only the count) is brought
    /// up to the table's minimum level before it is shown.
    /// </summary>
    protected void syncByItemID(int itemID)
    {
        TConfig config = getConfigByItemID(itemID);
        if (config != null && config.Iitem.Count > 0 && config.Iitem.Level < config.minLevel)
        {
            ItemManager.instance.UpgradeItemTo(itemID, config.minLevel);
        }
    }

    public List<int> getNotBuyList()
    {
        List<int> list = new List<int>();
        foreach (KeyValuePair<int, TConfig> item in m_dicConfig)
        {
            if (!item.Value.isGet())
            {
                list.Add(item.Key);
            }
        }
        return list;
    }

    public virtual int ICurrentID
    {
        get
        {
            return m_keyCurrent == null ? m_currentID : PlayerUtils.GetInt(m_keyCurrent, -1);
        }
        set
        {
            if (m_keyCurrent == null)
            {
                m_currentID = value;
            }
            else
            {
                PlayerUtils.Save(m_keyCurrent, value);
            }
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
            return m_dicConfig.Values.ToList<IPayData>();
        }
    }
}
