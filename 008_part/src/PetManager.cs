/*
 * Loads pet definitions from the data/PetInfo XML into a dictionary keyed by row order. It tracks
 * which pet is currently shown and which is equipped, and notifies subscribers when either
 * changes. The lazy instance accessor creates the manager and runs Init. Init reads the saved
 * current pet index, parses the config and subscribes to item count and upgrade events. Per-pet
 * upgrade counts and the equipped pet ID live in PlayerUtils storage, while the current index is
 * only read from storage at start. A floating motion component, a pick-up event and config shapes
 * for player data sit alongside.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PetManagerY
{
    private const string m_xmlName = "PetInfo";

    /// <summary>
    /// Keys are config row indices 0..n-1 assigned in LoadXML, not item IDs, so any lookup by item
    /// ID has to scan the values.
    /// </summary>
    private Dictionary<int, PetData> m_petDataDic = new Dictionary<int, PetData>();
    /// <summary>
    /// Index into m_petDataDic, not an item ID; the event handlers ignore it when it falls outside
    /// the loaded range.
    /// </summary>
    private int m_currentPetNum = 0;
    private const string m_currentPetNumTag = "currentPetNum";
    private const string m_upgradeTimesTag = "PetUpgradeTimes";
    private const string m_equipPetIDTag = "EquipPetItemID";//装备宠物
    /// <summary>
    /// Multicast delegate built by AddListenerOnPet and invoked after a change to the current,
    /// equipped or upgraded pet.
    /// </summary>
    private CallBack_Void m_callBack;
    private static PetManagerY m_instance;

    public const int m_damageMax = 300;
    public const int m_firingRateMax = 300;
    public const int m_existTimeMax = 53;

    public Dictionary<int, PetData> PetDataDic
    {
        get
        {
            return m_petDataDic;
        }
    }
    public int CurrentPetNum
    {
        get
        {
            return m_currentPetNum;
        }
    }

    public int PetCount
    {
        get { return m_petDataDic.Count; }
    }

    public void Init()
    {
        // Read before LoadXML runs, so the saved index may exceed the pet count; the handlers
        // check it against the count before using it.
        m_currentPetNum = PlayerUtils.GetInt(m_currentPetNumTag, 0);
        LoadXML();
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgrade);
    }
    public void initLog()
    {
    }
    private void LoadXML()
    {
        // Each row's comma-separated fields are split into arrays, e.g. a coolDown of "5,4,3"
        // becomes {5, 4, 3}; a null or empty list leaves the dictionary empty.
        List<PetConfigY> configList = ReflectionUtils.ReadXmlTest_SerializeData<PetConfigY>("data/PetInfo");
        if (null != configList && configList.Count > 0)
        {
            for (int i = 0; i < configList.Count; i++)
            {
                PetData petData = new PetData();
                petData.m_coolDown = StringArrToIntArr(configList[i].coolDown.Split(','));
                petData.m_damage = StringArrToIntArr(configList[i].damage.Split(','));
                petData.m_firingRate = StringArrToIntArr(configList[i].firingRate.Split(','));
                petData.m_introduce = configList[i].introduce;
                petData.m_itemID = configList[i].itemID;
                petData.m_maxLevel = configList[i].maxLevel;
                petData.m_name = configList[i].name;
                petData.m_rank = configList[i].rank.Split(',');
                petData.m_specifiedLevel = configList[i].specifiedLevel;
                petData.m_unlockPayID = configList[i].unlockPayID;
                petData.m_upgradePayID = StringArrToIntArr(configList[i].upgradePayID.Split(','));
                petData.m_upgradeTimes = StringArrToIntArr(configList[i].upgradeTimes.Split(','));
                petData.m_upgradeToMaxLevelPayID = configList[i].upgradeToMaxLevelPayID;
                petData.m_upgradeToSpecifiedLevelPayID = configList[i].upgradeToSpecifiedLevelPayID;
                petData.m_power = StringArrToIntArr(configList[i].power.Split(','));
                petData.m_shoootSpeed = GameHelper.StringArrToFloatArr(configList[i].shootSpeed.Split(','));
                petData.m_existTime = GameHelper.StringArrToFloatArr(configList[i].existTime.Split(','));
                petData.m_damageGame = GameHelper.StringArrToFloatArr(configList[i].damageGame.Split(','));
                petData.m_spriteName = configList[i].spriteName.Split(',');
                petData.m_bulletID = configList[i].bulletID;
                // Keys restart at 0 on every load, so calling Init a second time would make Add
                // throw on a duplicate key; the instance accessor calls Init only once.
                m_petDataDic.Add(i, petData);
            }
        }
    }

    private int[] StringArrToIntArr(string[] stringArr)
    {
        int[] intArr = new int[stringArr.Length];
        for (int i = 0; i < stringArr.Length; i++)
        {
            intArr[i] = Extensions.ToInt(stringArr[i]);
        }
        return intArr;
    }
    private void OnItemCountChange(object sender, GameEvent ge)
    {
        // Fires the callback only when the changed item is the pet currently selected; events for
        // other items are ignored.
        if (m_callBack == null || m_currentPetNum >= m_petDataDic.Count) return;
        ItemCountChangeEvent eve = (ItemCountChangeEvent)ge;
        if (m_petDataDic.ContainsKey(m_currentPetNum))
        {
            if ((int)eve.itemId == m_petDataDic[m_currentPetNum].m_itemID)
            {
                if (m_callBack != null)
                {
                    m_callBack();
                }
            }
        }
    }
    private void OnItemUpgrade(object sender, GameEvent ge)
    {
        // Same filter as OnItemCountChange, applied to upgrade events for the current pet.
        if (m_callBack == null || m_currentPetNum >= m_petDataDic.Count) return;
        ItemUpgradeEvent eve = (ItemUpgradeEvent)ge;
        if (m_petDataDic.ContainsKey(m_currentPetNum))
        {
            if ((int)eve.itemId == m_petDataDic[m_currentPetNum].m_itemID)
            {
                if (m_callBack != null)
                {
                    m_callBack();
                }
            }
        }
    }

    public void AddListenerOnPet(CallBack_Void callBack) { m_callBack += callBack; }
    public void RemoveListenerOnPet(CallBack_Void callBack) { m_callBack -= callBack; }


    /// <summary>
    /// Persists the equipped pet item ID and notifies listeners; the ID is not checked against the
    /// loaded pets.
    /// </summary>
    public void SetEquippedPet(int itemID)
    {
        PlayerUtils.Save(m_equipPetIDTag, itemID);
        if (m_callBack != null)
        {
            m_callBack();
        }
    }


    /// <summary>
    /// The storage key is the item ID followed by the tag, e.g. item 3101 uses
    /// "3101PetUpgradeTimes"; 0 is returned when nothing was saved.
    /// </summary>
    public static int GetPetUpgradeTimes(int itemID) { return PlayerUtils.GetInt(itemID + m_upgradeTimesTag, 0); }

    public void SetPetUpgradeTimes(int itemID, int times) 
    { 
        PlayerUtils.Save(itemID + m_upgradeTimesTag, times);
        if (m_callBack != null)
        {
            m_callBack();
        }
    }

    /// <summary>
    /// Changes only the in-memory index; the stored value that Init reads is not updated here.
    /// </summary>
    public void SetCurrentPetNum(int currentNum)
    {
        m_currentPetNum = currentNum;
        if (m_callBack != null)
        {
            m_callBack();
        }
    }

   

    /// <summary>
    /// Linear scan over the rows that returns null when no row has this item ID;
    /// GetPetOrderByItemID runs the same scan but returns the row key, or -1.
    /// </summary>
    public PetData GetPetData(int itemID)
    {
        foreach (KeyValuePair<int, PetData> pair in m_petDataDic)
        {
            if (pair.Value.m_itemID == itemID)
            {
                return pair.Value;
            }
        }
        return null;
    }

    public int GetPetOrderByItemID(int itemID)
    {
        foreach (KeyValuePair<int, PetData> pair in m_petDataDic)
        {
            if (pair.Value.m_itemID == itemID) return pair.Key;
        }
        return -1;
    }

    public void UnLockPetByItemID(int itemID)
    {
        Item item = ItemManager.instance.GetItem(itemID);
        GameHelper.AddItemTo(ItemManager.instance, itemID, 1);
    }

    /// <summary>
    /// Includes pets that are not owned (count 0 or less) as well as owned pets still below their
    /// max level.
    /// </summary>
    public List<int> GetPetItemIDListThatDontReachMaxLevel()
    {
        List<int> itemIDList = new List<int>();
        foreach (KeyValuePair<int, PetData> pair in m_petDataDic)
        {
            if (pair.Value.Iitem.Count <= 0 || !pair.Value.GetIsMaxLevel())
            {
                itemIDList.Add(pair.Value.Iitem.itemId);
            }
        }

        return itemIDList;
    }

    public bool GetIsEquipPet()
    {
       // EquippedPetItemID is -1 when nothing is saved, so that default reads as not equipped.
       return EquippedPetItemID >= 31 ? true : false;
    }

    public void SetEquipPetRandomFromGet()
    {
        // Random.Range with int arguments excludes the upper bound, so keys 0..Count-1 are drawn;
        // with no pets loaded, the lookup of key 0 throws.
        SetEquippedPet(m_petDataDic[UnityEngine.Random.Range(0, m_petDataDic.Count)].m_itemID);
    }

    /// <summary>
    /// Prefers a random pet the player does not own and picks any row once all are owned; both
    /// paths go through SetCurrentPetNum, so listeners are notified.
    /// </summary>
    public void SetPetIndexRandomlyByIsGet()
    {
        List<int> notGetPetIndex = new List<int>();
        foreach (KeyValuePair<int, PetData> pair in m_petDataDic)
        {
            if (!(pair.Value.Iitem.Count > 0))
            {
                notGetPetIndex.Add(pair.Key);
            }
        }

        if (notGetPetIndex.Count > 0)
        {
            SetCurrentPetNum(notGetPetIndex[UnityEngine.Random.Range(0, notGetPetIndex.Count)]);
        }   
        else
        {
            SetCurrentPetNum(UnityEngine.Random.Range(0, m_petDataDic.Count));
        }
    }


    public static int EquippedPetItemID//获取装备宠物
    {
        // Returns -1 when no pet has been equipped.
        get { return PlayerUtils.GetInt(m_equipPetIDTag, -1); }
    }

    /// <summary>
    /// 单例化。
    /// </summary>
    public static PetManagerY instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PetManagerY();
                // Runs once, on first access, so the event listeners are registered a single time.
                m_instance.Init();
            }
            return m_instance;
        }
    }
}//End:Class

public class PetWavePosition : MonoBehaviour
{
    Transform self;
    public float timeScale = 1f;
    public float positionScale = 1f;

    // Use this for initialization
    void Start()
    {
        self = transform;
    }

    // Update is called once per frame
    void Update()
    {
        float t = Mathf.Sin(Time.time);
        // Adds a sine offset to the current y each frame rather than to a fixed base. The
        // per-frame step therefore swings between -positionScale and +positionScale and the
        // displacement accumulates; a larger timeScale slows the cycle.
        self.localPosition = new Vector3(self.localPosition.x, self.localPosition.y + Mathf.Sin(Time.time / timeScale) * positionScale, self.localPosition.z);
    }
}


public class PickUpPetEvent : GameEvent
{

    /// <summary>
    /// Tag passed to the GameEvent base; listeners register under this string.
    /// </summary>
    public const string Evt_Tag = "PickUpPetEvent";

    public PickUpPetEvent(int petId)
        : base(Evt_Tag)
    {
        this.petId = petId;
    }

    public int petId;
}



/// <summary>
/// These defaults follow the format PlayerManager.LoadXML parses: comma lists of EXP thresholds,
/// id_amount reward pairs and sprite names.
/// </summary>
public class PlayerConfig
{
    public int itemID = 3100;
    public int upGradeToMaxLevlPayID = 1;
    public int maxLevel = 8;
    public string upgradeEXP = "100,200,300,400,500,600,700,800,1000";
    public string dayReward = "2_100,2_200,2_300,2_400,1_10,1_20,1_30,1_40,1_50";
    public string smallLogo = "b0,b1,b2,b3,b4,b5,b6,b7,b8,b9";
}

public class PlayerLevelExpsCfg
{
    public int maxLevel = 100;
    public string exps = "60_100_200";
}
