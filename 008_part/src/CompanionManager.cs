using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The companions of data/CompanionAttr by item id; index counts from 1. A level names the
/// companions that fight in it (ModelLevelMessage.getSkillIDs), so the manager keeps no saved
/// choice: ICurrentID holds only what was set in this session, -1 at first.
/// </summary>
public class CompanionManager : IManager
{
    private const string c_pathfileName = "CompanionAttr";
    private static CompanionManager s_instance = null;
    private Dictionary<int, CompanionConfig> m_dicCompanion = new Dictionary<int, CompanionConfig>();
    private int m_currentID = -1;

    public static CompanionManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new CompanionManager();
                s_instance.loadingConfig();
            }
            return s_instance;
        }
    }

    private void loadingConfig()
    {
        m_dicCompanion.Clear();
        List<CompanionConfig> configs = ReflectionUtils.ReadXmlTest_SerializeData<CompanionConfig>("data/" + c_pathfileName);
        foreach (CompanionConfig config in configs)
        {
            m_dicCompanion.Add(config.itemID, config);
        }
    }

    public int getCount()
    {
        return m_dicCompanion.Count;
    }

    public CompanionConfig getCompanionByIndex(int index)
    {
        foreach (KeyValuePair<int, CompanionConfig> item in m_dicCompanion)
        {
            if (item.Value.index == index)
            {
                return item.Value;
            }
        }
        return null;
    }

    public CompanionConfig getCompanionByItemID(int itemID)
    {
        CompanionConfig config;
        m_dicCompanion.TryGetValue(itemID, out config);
        return config;
    }

    public int ICurrentID
    {
        get
        {
            return m_currentID;
        }
        set
        {
            m_currentID = value;
        }
    }

    public List<int> ICurrentIDs
    {
        get
        {
            List<int> list = new List<int>();
            if (m_currentID != -1)
            {
                list.Add(m_currentID);
            }
            return list;
        }
        set
        {
            m_currentID = (value == null || value.Count == 0) ? -1 : value[0];
        }
    }

    public List<IPayData> IData
    {
        get
        {
            return m_dicCompanion.Values.ToList<IPayData>();
        }
    }
}
