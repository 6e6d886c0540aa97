using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The equipment of data/EquipmentAttr by item id. The equipped piece is saved under
/// "equipment_current_itemID" (-1 when none) and put into G_DataType.EQUIPMENTID as its offset
/// from item 850, where AdditionManager reads it. Index counts from 1.
/// </summary>
public class EquipmentManage : IManager
{
    private const string c_pathfileName = "EquipmentAttr";
    private const string c_keyCurrent = "equipment_current_itemID";
    private const int c_itemIDStart = 850;
    private static EquipmentManage s_instance = null;
    private Dictionary<int, EquipmentConfig> m_dicEquipment = new Dictionary<int, EquipmentConfig>();

    public static EquipmentManage instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new EquipmentManage();
                s_instance.loadingConfig();
            }
            return s_instance;
        }
    }

    private void loadingConfig()
    {
        m_dicEquipment.Clear();
        List<EquipmentConfig> configs = ReflectionUtils.ReadXmlTest_SerializeData<EquipmentConfig>("data/" + c_pathfileName);
        foreach (EquipmentConfig config in configs)
        {
            m_dicEquipment.Add(config.itemID, config);
        }
    }

    public int getCount()
    {
        return m_dicEquipment.Count;
    }

    public EquipmentConfig getEquipmentByIndex(int index)
    {
        foreach (KeyValuePair<int, EquipmentConfig> item in m_dicEquipment)
        {
            if (item.Value.index == index)
            {
                return item.Value;
            }
        }
        return null;
    }

    public EquipmentConfig getEquipmentByItemID(int itemID)
    {
        EquipmentConfig config;
        m_dicEquipment.TryGetValue(itemID, out config);
        return config;
    }

    public int getCurEquipmentItemID()
    {
        return PlayerUtils.GetInt(c_keyCurrent, -1);
    }

    public void setCurEquipmentItemID(int itemID)
    {
        PlayerUtils.Save(c_keyCurrent, itemID);
        GameDataManager.setVal(G_DataType.EQUIPMENTID, itemID == -1 ? -1 : itemID - c_itemIDStart);
    }

    public List<int> getNotBuyList()
    {
        List<int> list = new List<int>();
        foreach (KeyValuePair<int, EquipmentConfig> item in m_dicEquipment)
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
            return getCurEquipmentItemID();
        }
        set
        {
            setCurEquipmentItemID(value);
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
            return m_dicEquipment.Values.ToList<IPayData>();
        }
    }
}
