/*
 * Keeps the table of guns loaded from the "data/GunInfo" XML, one GunData per row keyed by row
 * position, and tracks which gun the UI has selected by that key. Equipped main and side weapon
 * item IDs, per-gun upgrade counts and the last-used slot are stored through PlayerUtils keys, so
 * they outlive the instance. UI code subscribes with AddListenerOnGun; each setter that changes
 * selection, slots, gun position or upgrade count invokes that callback. Item count and upgrade
 * events also invoke it, but only for the selected gun's item. Item IDs below 1100 are treated as
 * "no weapon" throughout.
 */
using UnityEngine;
using System.Collections.Generic;




/// <summary>
/// 枪的效果管理
/// </summary>
public class GunManager 
{
    /// <summary>
    /// 枪伤害上限
    /// </summary>
    public const int m_damageMax = 300;
    /// <summary>
    /// 枪射速上限
    /// </summary>
    public const int m_firingRateMax = 300;
    /// <summary>
    /// 枪暴击率上限
    /// </summary>
    public const int m_criRateMax = 38;
    /// <summary>
    /// 枪xml名称
    /// </summary>
    private const string m_xmlName = "GunInfo";
    /// <summary>
    /// 主武器Tag
    /// </summary>
    private const string m_mainWeaponTag = "MainWeapon";
    /// <summary>
    /// 副武器Tag
    /// </summary>
    private const string m_sideWeaponTage = "SideWeapon";
    /// <summary>
    /// 枪升级次数
    /// </summary>
    private const string m_upgradeTimesTag = "UpgradeTimes";
    /// <summary>
    /// 上一次武器Tag
    /// </summary>
    private const string m_lastWeaponTag = "GunManagerLastWeaponTag";
    private static GunManager m_instance;

    /// <summary>
    /// Lazily created singleton: Init runs on first access only, so the XML is parsed and the two
    /// event listeners are registered a single time through this path.
    /// </summary>
    public static GunManager instance
    {
        get 
        {
            if (m_instance == null)
            {
                m_instance = new GunManager();
                // Init runs after the field is assigned, so any later access returns this object
                // without loading again.
                m_instance.Init();
            }
            return m_instance; 
        }
    }
    #region 数据
    /// <summary>
    /// 所有枪的数据池
    /// </summary>
    private Dictionary<int, GunData> m_gunDataDic = new Dictionary<int, GunData>();
    /// <summary>
    /// Dictionary key of the selected gun, which is its row position in the XML, not its item ID.
    /// </summary>
    private int m_currentGunNum = 0;
    public int CurrentGunNum
    {
        get { return m_currentGunNum; }
    }

    /// <summary>
    /// Keys are 0..Count-1 in row order, so valid selection indices run from 0 to GunCount-1.
    /// </summary>
    public int GunCount
    {
        get 
        {
            return m_gunDataDic.Count;
        }
    }
    /// <summary>
    /// 主武器ID等于0不显示
    /// </summary>
    public static int MainWeaponID 
    {
        // With nothing saved this returns 1100, so a new player starts with item 1100 in the main
        // slot.
        get { return PlayerUtils.GetInt(m_mainWeaponTag,1100);
        }
    }
    public static int SideWeaponID
    {
        // The default -1 is below 1100, so no side weapon counts as equipped until one is saved.
        get { return PlayerUtils.GetInt(m_sideWeaponTage,-1); }
    }
    private Item m_gunGiftItem;

    /// <summary>
    /// 购买大礼包枪位置ID
    /// </summary>
    private int m_gunPosID;
    public int GunPosID
    {
        get { return m_gunPosID; }
    }

    
    private int m_equipOrUpgradeNum;
    /// <summary>
    /// 需要装配/升级的枪位置
    /// </summary>
    public int EquipOrUpgradeNum
    {
        get { return m_equipOrUpgradeNum; }
        set { m_equipOrUpgradeNum = value; }
    }

    
    /// <summary>
    /// Holds the item ID stored by SetTrialGunItemID after its conversion of small values.
    /// </summary>
    private int m_trialGunItemID;



    public static bool IsMainWeapon
    {
        // A stored 0, or no value at all, means the main slot; the setter writes 0 for true and 1
        // for false.
        get { return PlayerUtils.GetInt(m_lastWeaponTag, 0) == 0 ? true : false; }
        set
        {
            if (value)
            {
                PlayerUtils.Save(m_lastWeaponTag, 0);
            }
            else
            {
                PlayerUtils.Save(m_lastWeaponTag, 1);
            }

        }
    }

    #endregion

    #region 回调
    /// <summary>
    /// Multicast delegate that stays null while nothing is subscribed, which is why each caller
    /// checks for null first.
    /// </summary>
    private CallBack_Void m_callBackOnGun;
    #endregion

    public void Init()
    {
        LoadXML();
        // LoadXML runs first so the dictionary is filled before the restored index is used by the
        // event handlers.
        m_currentGunNum = PlayerUtils.GetInt("currentGunNum", 0);
        m_gunGiftItem = ItemManager.instance.GetItem(1140);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgrade);
    }

    public void initLog()
    {

    }

    /// <summary>
    /// 解析xml
    /// </summary>
    private void LoadXML()
    {
        // Comma-separated fields become per-level arrays; for example a damage value of "10,20,30"
        // becomes [10, 20, 30].
        List<GunConfig> data = ReflectionUtils.ReadXmlTest_SerializeData<GunConfig>("data/" + m_xmlName);
        if (data != null && data.Count > 0)
        {
            for (int i = 0; i < data.Count; i++)
            {
                GunData gun = new GunData();
                gun.m_itemID = data[i].ItemID;
                // Rank values are kept as strings, unlike the numeric per-level fields.
                gun.m_rank = data[i].rank.Split(',');
                gun.m_CRI = StringArrToIntArr(data[i].CRI.Split(','));
                gun.m_damage = StringArrToIntArr(data[i].damage.Split(','));
                gun.m_firingRate = StringArrToIntArr(data[i].firingRate.Split(','));
                gun.m_gunType = data[i].gunType;
                gun.m_maxLevel = data[i].maxLevel;
                gun.m_spcifiedLevel = data[i].specifiedLevel;
                gun.m_upgradePayID = StringArrToIntArr(data[i].upgradePayID.Split(','));
                gun.m_upgradeTimes = StringArrToIntArr(data[i].upgradeTimes.Split(','));
                gun.m_upgradeToMaxPayID = data[i].upgradeToMaxPayID;
                gun.m_upgradeToSpecifideLevelPayID = data[i].upgradeToSpecifiedLevelPayID;
                gun.m_name = data[i].name;
                gun.m_power = StringArrToIntArr(data[i].power.Split(','));
                gun.m_introduce = data[i].introduce;
                gun.m_roleRankToEquip = data[i].roleRankToEquip;
                gun.m_roleRankToUpgradeGun = StringArrToIntArr(data[i].roleRankToUpgradeGun.Split(','));
                gun.m_unlockPayID = data[i].unlockPayID;
                gun.m_shootType = data[i].shootType;
                // Shoot speed and reload time are parsed as floats through GameHelper; magazine
                // size goes through GameHelper's int version rather than the local helper.
                gun.m_shootSpeed = GameHelper.StringArrToFloatArr(data[i].shootSpeedGame.Split(','));
                gun.m_magazineSize = GameHelper.StringArrToIntArr(data[i].magazineSize.Split(','));
                gun.m_reloadTime = GameHelper.StringArrToFloatArr(data[i].reloadTime.Split(','));
                gun.m_spriteName = data[i].spriteName.Split(',');
                gun.m_bulletID = data[i].bulletID;
                // The key is the loop index, so GetGunOrderByItemID and SetCurrentGunNum work in
                // row positions.
                m_gunDataDic.Add(i, gun);
            }
        }
        
    }

    private void OnItemUpgrade(object sender, GameEvent ge)
    {
        // Nothing happens when no one is listening or the selected index lies past the loaded
        // rows.
        if (m_callBackOnGun == null || m_currentGunNum >= m_gunDataDic.Count)
            return;
        ItemUpgradeEvent e = (ItemUpgradeEvent)ge;
        // Only an upgrade of the selected gun's item triggers the callback; other guns are
        // ignored.
        if ((int)e.itemId == m_gunDataDic[m_currentGunNum].m_itemID)
        {
            m_callBackOnGun();
        }
    }

    private void OnItemCountChange(object sender,GameEvent ge)
    {
        if (m_callBackOnGun == null)
            return;
        ItemCountChangeEvent e =(ItemCountChangeEvent)ge;
        // ContainsKey rejects any index with no row, negative ones included.
        if(m_gunDataDic.ContainsKey(m_currentGunNum))
        {
            if ((int)e.itemId == m_gunDataDic[m_currentGunNum].m_itemID)
            {
                m_callBackOnGun();
            }
        }
    }
    /// <summary>
    /// Converts each string with Extensions.ToInt, keeping order and length, so index i still maps
    /// to the same level.
    /// </summary>
    private int[] StringArrToIntArr(string[] stringArr)
    {
        int[] intArr = new int[stringArr.Length];
        for (int i = 0; i < stringArr.Length; i ++)
        {
            intArr[i] = Extensions.ToInt(stringArr[i]);
        }
        return intArr;
    }

    public GunData GetCurrentGunData()
    {
        // Returns null for an index at or past the row count; the dictionary lookup then only runs
        // for keys that exist.
        if (m_currentGunNum >= m_gunDataDic.Count)
            return null;
        return m_gunDataDic[m_currentGunNum];
    }

    /// <summary>
    /// 随机设置枪的下标
    /// </summary>
    public void SetGunIndexRandomlyByIsGet()
    {
        // Collects the keys of guns the player doesn't own (item count 0 or less) and picks one at
        // random; if every gun is owned, any row is picked. With 5 guns where 0 and 2 are owned,
        // the list is [1, 3, 4].
        List<int> list = new List<int>();
        foreach (KeyValuePair<int, GunData> item in m_gunDataDic)
        {
            if (item.Value.Iitem.Count <= 0)
            {
                list.Add(item.Key);
            }
        }
        if (list.Count > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so the pick stays within
            // the list.
            SetCurrentGunNum(list[UnityEngine.Random.Range(0, list.Count)]);
        }
        else
        {
            SetCurrentGunNum(UnityEngine.Random.Range(0, m_gunDataDic.Count));
        }
    }

    /// <summary>
    /// 获取主武器的枪的itemID
    /// </summary>
    /// <returns></returns>
    public int GetMainWeaponItemID()
    {
        return MainWeaponID;
    }
    /// <summary>
    /// 设置主武器
    /// </summary>
    /// <param name="itemid"></param>
    public void SetMainWeaponItemID(int itemid)
    {
        // When the player's rank is below the gun's equip rank, the call returns quietly: nothing
        // is saved and no callback fires.
        GunData data = instance.GetGunDataByItemID(itemid);
        if (PlayerManager.instance.CurrentRank < data.m_roleRankToEquip)
        {
            return;
        }
        PlayerUtils.Save(m_mainWeaponTag, itemid);
        if (m_callBackOnGun != null)
        {
            m_callBackOnGun();
        }
    }

    public void SetSideWeaponItemID(int itemID)
    {
        // Unlike the main slot, no rank check is made here.
        PlayerUtils.Save(m_sideWeaponTage, itemID);
        if (m_callBackOnGun != null)
        {
            m_callBackOnGun();
        }
    }

    public int GetSideWeaponItemID()
    {
        return SideWeaponID;
    }

    /// <summary>
    /// 获取装配的主GunData 武器ID为0表示没有此武器
    /// </summary>
    /// <returns></returns>
    public GunData GetMainGunData()
    {
        int mainWeaponID = MainWeaponID;
        // Any ID below 1100, such as the side slot's default -1, means the slot is empty and
        // yields null.
        if (mainWeaponID < 1100)
            return null;
        foreach (KeyValuePair<int, GunData> item in m_gunDataDic)
        {
            if (item.Value.m_itemID == mainWeaponID)
            {
                return item.Value;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取副GunData 枪为0不显示
    /// </summary>
    /// <returns></returns>
    public GunData GetSideGunData()
    {
        int sideWeaponID = SideWeaponID;
        if (sideWeaponID < 1100)
            return null;
        foreach (KeyValuePair<int, GunData> item in m_gunDataDic)
        {
            if (item.Value.m_itemID == sideWeaponID)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 当前枪武器是否已经装配
    /// </summary>
    /// <returns></returns>
    public bool GetCurrentCurrentGunIsEquip()
    {
        // True when the selected gun's item ID matches either the main or the side slot.
        bool state = false;
        int mainWeaponId = GetMainWeaponItemID();
        int sideWeaponID = GetSideWeaponItemID();
        if (mainWeaponId == m_gunDataDic[m_currentGunNum].Iitem.itemId || sideWeaponID == m_gunDataDic[m_currentGunNum].Iitem.itemId)
        {
            state = true;
        }

        return state;
    }
    /// <summary>
    /// 通过ID获取枪信息
    /// </summary>
    /// <returns></returns>
    public GunData  GetGunDataByItemID(int itemID)
    {
        // Linear scan by item ID returning the first match, or null if no row has that ID.
        foreach (KeyValuePair<int, GunData> item in m_gunDataDic)
        {
            if (item.Value.m_itemID == itemID)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 设置需要装配的枪位置
    /// </summary>
    /// <param name="gunPos"></param>
    public void SetGunPos(int gunPos)
    {
        // The position is kept only in memory, not saved, then listeners are told.
        m_gunPosID = gunPos;
        if (m_callBackOnGun != null)
        {
            m_callBackOnGun();
        }
    }

    public void SetTrialGunItemID(int itemid)
    {
        m_trialGunItemID = itemid;
        // Values below 1100 are read as a 1-based gun number: 1 becomes 1100 and 3 becomes 1102.
        // Values of 1100 and above are stored as given.
        if (itemid < 1100)
        {
            m_trialGunItemID = 1100 + itemid - 1;
        }
    }
    public int GetTrialGunItemID()
    {
        return m_trialGunItemID;
    }
    /// <summary>
    /// 通过玩家当前等级获取相应等级枪的ItemID用与玩家体验枪功能
    /// </summary>
    /// <returns></returns>
    public int GetGunItemIDByPlayerRank(int rank)
    {
        
        // Returns the item ID of the first gun the scan meets whose equip rank equals the given
        // rank exactly, or -1 if none does.
        int gunItemID = -1;
        foreach (KeyValuePair<int, GunData> item in m_gunDataDic)
        {
            if (item.Value.m_roleRankToEquip == rank)
            {
                gunItemID = item.Value.m_itemID;
                break;
            }
        }
        return gunItemID;
    }

    
    /// <summary>
    /// 获取枪升级次数
    /// </summary>
    /// <returns></returns>
    public static int GetGunUpgradeTimes(int itemID)
    {

        // The key joins ID and tag, so item 1100 is stored under "1100UpgradeTimes"; the method is
        // static so it can be read without the instance.
        return PlayerUtils.GetInt(itemID + m_upgradeTimesTag, 0);
    }
    /// <summary>
    /// 设置枪升级次数
    /// </summary>
    /// <param name="times"></param>
    public void SetGunUpgradeTimes(int itemID, int times)
    {
        PlayerUtils.Save(itemID + m_upgradeTimesTag, times); 
        if (m_callBackOnGun != null)
        {
            m_callBackOnGun();
        }
    }

    public void AddListenerOnGun(CallBack_Void callback)
    {
        // Adding the same delegate twice makes it run twice per notification; each removal takes
        // off one copy.
        m_callBackOnGun += callback;
    }
    public void RemoveListenerOnGun(CallBack_Void callBack)
    {
        m_callBackOnGun -= callBack;
    }

    /// <summary>
    /// 设置枪的下标
    /// </summary>
    /// <param name="currentGunNum"></param>
    public void SetCurrentGunNum(int currentGunNum)
    {
        // The index is stored without a range check; GetCurrentGunData returns null for an index
        // past the rows.
        m_currentGunNum = currentGunNum;
        if (m_callBackOnGun!=null)
        {
            m_callBackOnGun();
        }
    }

    /// <summary>
    /// 通过ItemID 获取枪下标
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public int GetGunOrderByItemID(int itemID)
    {
        // Returns the dictionary key (row position) for the item ID, or -1 when no row matches.
        foreach (KeyValuePair<int, GunData> item in m_gunDataDic)
        {
            if (item.Value.m_itemID == itemID)
            {
                return item.Key;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// 通过itemID解锁枪
    /// </summary>
    public  void UnlockGunByItemID(int itemID)
    {
        // Unlocking means adding one of the gun's item to the inventory through ItemManager.
        GameHelper.AddItemTo(ItemManager.instance,itemID,1);
    }

    public bool GetIsDoubleGunEquipped()
    {
        // Both slots must hold IDs of 1100 or more to count as double-equipped.
        if (MainWeaponID < 1100)
        {
            return false;
        }
        if (SideWeaponID < 1100)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// 尚未拥有的枪（当前军衔可以装配的）
    /// </summary>
    /// <returns></returns>
    public List<int> GetGunItemIDThatLockedYetCurrentRankCanEuip()
    {
        List<int> list = new List<int>();
        int curRank = PlayerManager.instance.CurrentRank;
        foreach (var item in m_gunDataDic)
        {
            // Lists guns the rank already allows but the player doesn't own yet.
            if (curRank >= item.Value.m_roleRankToEquip && item.Value.Iitem.Count <= 0)
            {
                list.Add(item.Value.Iitem.itemId);
            }
        }
        return list;
    }


    /// <summary>
    /// 等级未满（当前军衔可以升级）
    /// </summary>
    /// <returns></returns>
    public List<int> GetItemIDThatDontReachMaxYetCanUpgradeToMaxLevel()
    {
        List<int> list = new List<int>();
        int curRank = PlayerManager.instance.CurrentRank;
        foreach (var item in m_gunDataDic)
        {
            // Uses the equip rank, not the per-level upgrade ranks, together with GetIsMaxLevel.
            if (curRank >= item.Value.m_roleRankToEquip && (!item.Value.GetIsMaxLevel()))
            {
                list.Add(item.Value.m_itemID);
            }
        }
        return list;
    }


    /// <summary>
    /// 除装配中武器之外，可以装配的武器
    /// </summary>
    /// <param name="gunposType"></param>
    /// <returns></returns>
    public List<int> GetItemIDThatCanEquipExceptEquippedWeapon(GunPosType gunposType)
    {
        List<int> list = new List<int>();
        int curRank = PlayerManager.instance.CurrentRank;
        // Only the chosen slot's current gun is excluded; the result holds owned guns the rank
        // allows, apart from that one.
        int itemID = gunposType == GunPosType.MainWeapon ? MainWeaponID : SideWeaponID;
        foreach (var item in m_gunDataDic)
        {
            if (item.Value.Iitem.Count > 0 && item.Value.Iitem.itemId != itemID && curRank >= item.Value.m_roleRankToEquip)
            {
                list.Add(item.Value.m_itemID);
            }
        }
        return list;
    }
}
