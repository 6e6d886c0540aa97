/*
 * Lazily created singleton that owns every role's RoleAttr, keyed by item id and loaded from the
 * roleAttrs data file on first access. It keeps two separate selections: the role id saved in
 * PlayerPrefs, and an in-memory showIndex naming the role the main UI is showing. Item count and
 * upgrade events for the shown role are forwarded to callbacks registered through AddListener, so
 * open panels can refresh. The roles are also exposed as an IPayData list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UILib;
using UnityEngine;
using ZPStudio;


public class RoleManager : IManager
{
    private const string Role_Att_File_Name = "roleAttrs";

    private const string Role_Level_Attr_File_Name = "roleLevelAttrs";

    private const string Role_Skin_File_Name = "skinAttrs";

    public int curRoleLevel = 1;

    private const string m_roleIndexTag = "roleIndex";

    public int CurrentRoleIndex
    {
        get { return m_currentRoleIndex; }
    }

    public int curRoleID
    {
        // Persisted across sessions; 100 is returned when nothing has been saved yet.
        get { return PlayerPrefs.GetInt("role_currents_id", 100); }

        set { PlayerPrefs.SetInt("role_currents_id", value); }
    }

    public int getCurRoleItemID()
    {
        return curRoleID;
    }

    private static RoleManager _instance;

    private Dictionary<int, RoleAttr> mRoleAttrs = new Dictionary<int, RoleAttr>();

    public void Initialize()
    {
        LoadRoleAttrCfg();
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }

    public void InitLog()
    {
    }

    private void LoadRoleAttrCfg()
    {
        // Each entry is initialised before being stored, and an itemID that appears twice makes
        // Dictionary.Add throw. A missing or empty list logs an error and leaves the existing
        // dictionary as it was.
        List<RoleAttr> list = ReflectionUtils.ReadXmlTest_SerializeData<RoleAttr>("data/" + Role_Att_File_Name);
        if (list != null && list.Count > 0)
        {
            int count = list.Count;
            this.mRoleAttrs.Clear();
            RoleAttr attrs;
            for (int i = 0; i < count; i++)
            {
                attrs = list[i];
                attrs.Init();
                mRoleAttrs.Add(attrs.itemID, attrs);
            }
        }
        else
        {
            ZPStudio.Logger.Error("加载人物配置文件出错");
        }
    }

    private void OnItemCountChangeEvent(object sender, GameEvent ge)
    {
        ItemCountChangeEvent cVTEvt = ge as ItemCountChangeEvent;
        Item item = ItemManager.instance.GetItem((int)cVTEvt.itemId);
        // Only role items whose showIndex matches the role on display trigger the callbacks; a
        // role-tagged item with no entry in mRoleAttrs makes the indexer throw
        // KeyNotFoundException.
        if (item.tag == "role" && mRoleAttrs[(int)cVTEvt.itemId].showIndex == m_currentRoleIndex)
        {
            if (m_callBack != null)
            {
                m_callBack();
            }
        }
    }

    private void OnItemUpgradeEvent(object sender, GameEvent ge)
    {
        ItemUpgradeEvent cVTEvt = ge as ItemUpgradeEvent;
        Item item = ItemManager.instance.GetItem((int)cVTEvt.itemId);
        if (item.tag == "role" && mRoleAttrs[(int)cVTEvt.itemId].showIndex == m_currentRoleIndex)
        {
            if (m_callBack != null)
            {
                m_callBack();
            }
        }
    }

    /// <summary>
    /// Multicast delegate built up by AddListener and RemoveListener; it is null while no handler
    /// is registered.
    /// </summary>
    private CallBack_Void m_callBack;

    public void AddListener(CallBack_Void callback)
    {
        m_callBack += callback;
    }
    public void RemoveListener(CallBack_Void callback)
    {
        m_callBack -= callback;
    }

    
    public int getRoleCount()
    {
        return mRoleAttrs.Count;
    }

    public RoleAttr getRoleAttrsByItemID(int itemID)
    {
        // Returns null silently when the id is absent, unlike getRoleAttr, which also logs.
        if (mRoleAttrs.ContainsKey(itemID))
        {
            return mRoleAttrs[itemID];
        }
        return null;
    }

    public RoleAttr GetCurrentRoleAttrs()
    {
        // Linear search by showIndex; if two roles share an index, whichever the dictionary
        // enumerates first is returned.
        foreach (KeyValuePair<int, RoleAttr> kvp in mRoleAttrs)
        {
            if (kvp.Value.showIndex == CurrentRoleIndex)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    public RoleAttr getRoleAttrsByItemIDByIndex(int index)
    {
        foreach (KeyValuePair<int, RoleAttr> kvp in mRoleAttrs)
        {
            if (kvp.Value.showIndex == index)
            { 
                return kvp.Value;
            }
        }
        return null;
    }



    public static RoleManager instance
    {
        get
        {
            // The first access builds the instance and runs Initialize, so the config load and
            // event subscriptions happen once.
            if (_instance == null)
            {
                _instance = new RoleManager();
                _instance.Initialize();
            }
            return _instance;
        }
    }

    public RoleAttr getRoleAttr(int id)
    {
        // Ids under 100 are treated as offsets: 3 becomes 103, so callers may pass either form.
        if (id < 100)
        {
            id += 100;
        }
        if (mRoleAttrs.ContainsKey(id))
        {
            return mRoleAttrs[id];
        }
        else
        {
            ZPStudio.Logger.Error("没有找到ID为 ： " + id + " 的人物属性");
            return null;
        }
    }

    public int getSkinIDWithRoleID(int roleid)
    {
        return 0;
    }

    public void UnLockRole(int itemID)
    {
        RoleAttr attr = getRoleAttr(itemID);
        // An owned role is left untouched, so its rewards are not granted twice.
        if (attr.Iitem.Count > 0)
            return;
        GameHelper.AddItemTo(ItemManager.instance, itemID, 1);
        attr.AddReward();
        if (attr.Iitem.Level < attr.minLevel)
        {
            ItemManager.instance.UpgradeItemTo(itemID, attr.minLevel);
        }
    }

    public int GetRoleIndexUseForUIMainPanel()
    {
        List<int> list;
        RoleAttr temp;
        // With even odds the pool is either owned roles or unowned ones, and one showIndex is
        // drawn from it. If the pool is empty, Unity's integer Random.Range excludes its upper
        // bound, so with 6 roles the fallback picks 1 to 5.
        if (UnityEngine.Random.value <= 0.5f)
        {
            list = new List<int>();
            foreach (var item in mRoleAttrs)
            {
                temp = item.Value;
                if (temp.Iitem.Count > 0)
                {
                    list.Add(temp.showIndex);
                }
            }
            if (list.Count <= 0)
            {
                m_currentRoleIndex = UnityEngine.Random.Range(1, getRoleCount());
            }
            else
                m_currentRoleIndex = list[UnityEngine.Random.Range(0, list.Count)];
        }
        else
        {
            list = new List<int>();
            foreach (var item in mRoleAttrs)
            {
                temp = item.Value;
                if (temp.Iitem.Count <= 0)
                {
                    list.Add(temp.showIndex);
                }
            }
            if (list.Count <= 0)
            {
                m_currentRoleIndex = UnityEngine.Random.Range(1, getRoleCount());
            }
            else
                m_currentRoleIndex = list[UnityEngine.Random.Range(0, list.Count)];
        }
        // The pick becomes the current index, which later filters the event callbacks and
        // GetCurrentRoleAttrs.
        return m_currentRoleIndex;
    }

    public void SetRoleIndex(int index)
    {
        m_currentRoleIndex = index;
    }

    /// <summary>
    /// showIndex of the role on display; kept only in memory and starting at 1.
    /// </summary>
    private int m_currentRoleIndex = 1;

    private List<IPayData> _IData;

    public List<IPayData> IData
    {
        get
        {
            // Rebuilt only when the role count differs from the cached list; otherwise the same
            // list object is returned.
            if (_IData == null || _IData.Count != mRoleAttrs.Count)
            {
                _IData = mRoleAttrs.Select((temp) => (IPayData)temp.Value).ToList();
            }
            return _IData;
        }
    }

    /// <summary>
    /// Maps the interface's current id onto the PlayerPrefs-backed curRoleID.
    /// </summary>
    public int ICurrentID
    {
        get
        {
            return curRoleID;
        }
        set
        {
            curRoleID = value;
        }
    }

    public List<int> ICurrentIDs
    {
        get
        {
            throw new NotImplementedException();
        }
        set
        {
            throw new NotImplementedException();
        }
    }
}
