/*
 * Singleton registry of ship configs, loaded from the ShipAttr data on first access and keyed by
 * item ID. Lookups go by item ID directly, or by the index field through a scan. The selected ship
 * is stored through PlayerUtils under one key, defaults to item 1300, and is exposed both as a
 * single ID and as a one-element list. IData offers the configs as pay data, built once and
 * reused.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ShipManager : IManager {
    private const string c_pathfileName = "ShipAttr";
    private static ShipManager s_instance = null;
    private Dictionary<int, ShipConfig> m_dicShip = new Dictionary<int, ShipConfig>();

    private int m_startCoins = 0;

    public ShipManager() { }

    public static ShipManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new ShipManager();
                // init runs before the instance is returned, so every caller sees the loaded
                // configs.
                s_instance.init();
            }
            return s_instance;
        }
    }
    private void init()
    {
        loadingConfig();
    }
    private void loadingConfig()
    {
        m_dicShip.Clear();
        List<ShipConfig> shipConfigs = ReflectionUtils.ReadXmlTest_SerializeData<ShipConfig>("data/" + c_pathfileName);
        foreach (ShipConfig item in shipConfigs)
        {
            item.init();
            // Dictionary.Add throws on a duplicate key, so each item ID in the data must be
            // unique.
            m_dicShip.Add(item.itemID, item);
        }
    }

    public ShipConfig getShipConfigByItemID(int itemID)
    {
        if (m_dicShip.ContainsKey(itemID))
        {
            return m_dicShip[itemID];
        }
        else return null;
    }
    public ShipConfig getShipConfigByIndex(int index)
    {
        // Returns the first match in dictionary order, or null if no config has this index.
        foreach (KeyValuePair<int, ShipConfig> item in m_dicShip)
        {
            if (item.Value.index == index)
            {
                return item.Value;
            }
        }
        return null;
    }
    public int getShipCount()
    {
        return m_dicShip.Count;
    }
    public int getCurrentShip()
    {
        return PlayerUtils.GetInt("ship__current_itemID", 1300);
    }

    public void setCurrentShipByItemID(int itemID)
    {
        PlayerUtils.Save("ship__current_itemID", itemID);
    }

    public void setStartCoins(int coin)
    {
        m_startCoins = coin;
    }

    public int ICurrentID
    {
        get
        {
            return getCurrentShip();
        }
        set
        {
            setCurrentShipByItemID(value);
        }
    }

    /// <summary>
    /// The one ship in use, as a list.
    /// </summary>
    public List<int> ICurrentIDs
    {
        get
        {
            return new List<int> { ICurrentID };
        }
        set
        {
            // A null or empty list is ignored, and only the first element is stored.
            if (value != null && value.Count > 0)
            {
                ICurrentID = value[0];
            }
        }
    }

    private List<IPayData> _IData;
    public List<IPayData> IData
    {
        get
        {
            // Built from the dictionary on first read and returned unchanged afterwards.
            if (_IData == null)
                _IData = m_dicShip.Select(temp => temp.Value).ToList<IPayData>();
            return _IData;
        }
    }
}
