/*
 * Keeps one lazily created instance that loads push-notice config rows, grouped by item ID, and
 * builds a weighted list of upgrade or compound suggestions for the current role, guns and pets.
 * GetNewPushData picks its candidates by whether a double gun is equipped, then hands them to
 * RandomAllPush for one weighted random pick. GetPushMessage looks up the text for an item and
 * level in the loaded rows. OnPushOver notifies whoever registered through AddListener.
 */
using System.Collections.Generic;
using UnityEngine;
public class PushManagerY  
{
    private const string m_xmlName = "pushNoticeCfg";
    private static PushManagerY m_instance;
    /// <summary>
    /// Filled once by Init, keyed by itemId; each list keeps the rows in file order, so
    /// GetPushMessage returns the first row whose level matches.
    /// </summary>
    private Dictionary<int, List<PushNotice>> m_pushMessageDic = new Dictionary<int, List<PushNotice>>();
    public CallBack_Void m_callBack = null;

    /// <summary>
    /// Rebuilt on every GetNewPushData call and read only by RandomAllPush.
    /// </summary>
    private List<PushData> m_pushDataList = new List<PushData>();

    /// <summary>
    /// These act as relative weights, because RandomAllPush normalises over only the entries
    /// actually added. For example, with the role at max level, main gun 0.2 and one unlockable gun
    /// 0.3 give chances of 0.4 and 0.6.
    /// </summary>
    public const float m_withoutSideGunCurrentRoleUpgradeRate = 0.5f;
    public const float m_withoutSideGunCurrentGunUpgradeRate = 0.2f;   
    public const float m_withoutSideGunUnlockWeaponRate = 0.3f;

    /// <summary>
    /// Double-gun weights: role 0.4, while 0.3 is split across upgradable weapons and 0.3 across
    /// pets that are not at max level.
    /// </summary>
    public const float m_withDoubleGunCurrentRoleUpgradeRate = 0.4f;
    public const float m_withDoubleGunWeaponUpgradeRate = 0.3f;
    public const float m_withDoubleGunPetRate = 0.3f;
    public PushManagerY()
    {
        
    }  
    /// <summary>
    /// The first access constructs the instance and runs Init, so the config file is read once.
    /// </summary>
    public static PushManagerY instance  
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new PushManagerY();
                m_instance.Init();
            }
            return m_instance;
        }
    }
    private void Init()
    {
       // A null or empty result leaves the dictionary empty, and GetPushMessage then returns its
       // default string for every item.
       List<PushNotice> list = ReflectionUtils.ReadXmlTest_SerializeData<PushNotice>("data/pushNoticeCfg");       
       if(list != null && list.Count > 0)
       {
            PushNotice msgTemp = new PushNotice();            
            for(int i = 0; i< list.Count; i++)
            {
                // Rows sharing an itemId are appended to one list, so several levels per item are
                // kept.
                if (m_pushMessageDic.ContainsKey(list[i].itemId))
                {
                    m_pushMessageDic[list[i].itemId].Add(list[i]);
                }
                else
                {
                    List<PushNotice> messages = new List<PushNotice>();
                    messages.Add(list[i]);
                    m_pushMessageDic.Add(list[i].itemId, messages);
                }             
            }
       }    
    }
    public void InitLog()
    {

    }
    public void AddListener(CallBack_Void callBack)
    {
        // Delegates combine, so a callback added twice runs twice, and each RemoveListener call
        // takes off one occurrence.
        m_callBack += callBack;
    }
    // RemoveListener
    public void RemoveListener(CallBack_Void callBack)
    {
        m_callBack -= callBack;
    }
        
    public PushData GetNewPushData()
    {
        // Cleared first so candidates from an earlier call cannot be picked again.
        m_pushDataList.Clear();
        if (GunManager.instance.GetIsDoubleGunEquipped())
        {
            //主角
            PushData pushData = new PushData();
            RoleAttr currentRoleAttrs = RoleManager.instance.GetCurrentRoleAttrs();
            // The role is offered only while it can still level up; at max level it gets no weight
            // at all.
            if (!currentRoleAttrs.GetIsMaxLevel())
            {
                pushData.m_itemID = currentRoleAttrs.itemID;
                pushData.m_type = PushTypeY.UpgradeUI;
                pushData.m_rate = m_withDoubleGunCurrentRoleUpgradeRate;
                m_pushDataList.Add(pushData);
            }
            //武器
            List<int> upgradeWeaponList = new List<int>();
            // Both guns are looked up by fixed IDs; a missing gun or one at max level adds no
            // entry.
            GunData mainGun = GunManager.instance.GetGunDataByItemID(GunManager.MainWeaponID);
            GunData sideGun = GunManager.instance.GetGunDataByItemID(GunManager.SideWeaponID);            
            if (mainGun != null && !mainGun.GetIsMaxLevel())
            {
                upgradeWeaponList.Add(GunManager.MainWeaponID);
            }
            if(sideGun != null && !sideGun.GetIsMaxLevel())
            {
                upgradeWeaponList.Add(GunManager.SideWeaponID);
            }           
            if(upgradeWeaponList.Count > 0)
            {
                for (int i = 0; i < upgradeWeaponList.Count; i++)
                {
                    PushData pushDataTemp = new PushData();
                    pushDataTemp.m_itemID = upgradeWeaponList[i];
                    // The 0.3 share is divided evenly, so two upgradable guns get 0.15 each.
                    pushDataTemp.m_rate = m_withDoubleGunWeaponUpgradeRate / upgradeWeaponList.Count;
                    pushDataTemp.m_type = PushTypeY.UpgradeUI;
                    m_pushDataList.Add(pushDataTemp);
                }
            }
            // 宠物
            List<int> upgradePetItemIDList = PetManagerY.instance.GetPetItemIDListThatDontReachMaxLevel();
            // Each non-max pet gets an equal part of 0.3, for example 0.1 each for three pets. A
            // locked pet is pushed to Compound to unlock it, an unlocked one to UpgradeUI.
            if (upgradePetItemIDList.Count > 0)
            {
                for (int i = 0; i < upgradePetItemIDList.Count; i++)
                {
                    PushData pushDataTemp = new PushData();
                    pushDataTemp.m_itemID = upgradePetItemIDList[i];
                    pushDataTemp.m_rate = m_withDoubleGunPetRate / upgradePetItemIDList.Count;
                    PetData petData = PetManagerY.instance.GetPetData(upgradePetItemIDList[i]);
                    if (!petData.GetIsUnlock())
                    {
                        pushDataTemp.m_type = PushTypeY.Compound;
                    }
                    else
                    {
                        pushDataTemp.m_type = PushTypeY.UpgradeUI;
                    }
                    m_pushDataList.Add(pushDataTemp);
                }
            }
        }
        else
        {
            // 主角
            PushData pushData = new PushData();            
            RoleAttr currentRoleAttrs = RoleManager.instance.GetCurrentRoleAttrs();
            if(!currentRoleAttrs.GetIsMaxLevel())
            {
                pushData.m_itemID = currentRoleAttrs.itemID;
                pushData.m_type = PushTypeY.UpgradeUI;
                pushData.m_rate = m_withoutSideGunCurrentRoleUpgradeRate;
                m_pushDataList.Add(pushData);
            }
            //武器
            PushData mainPushData = new PushData();
            // A null main gun is logged and skipped, so the other candidates can still be chosen.
            GunData mainGun = GunManager.instance.GetMainGunData();
            if(mainGun != null)
            {
                if (!mainGun.GetIsMaxLevel())
                {
                    mainPushData.m_itemID = GunManager.MainWeaponID;
                    mainPushData.m_rate = m_withoutSideGunCurrentGunUpgradeRate;
                    mainPushData.m_type = PushTypeY.UpgradeUI;
                    m_pushDataList.Add(mainPushData);
                }
            }
            else
            {
                ZPStudio.Logger.Error("主武器为空");
            }
           
            // Guns still locked but equippable at the current rank are offered for Compound and
            // share 0.3 equally.
            List<int> ableToCompoundGunItemD = GunManager.instance.GetGunItemIDThatLockedYetCurrentRankCanEuip();
            
            if(ableToCompoundGunItemD.Count > 0)
            {
                for(int i = 0; i < ableToCompoundGunItemD.Count; i++)
                {
                    PushData mainPushData1 = new PushData();
                    mainPushData1.m_itemID = ableToCompoundGunItemD[i];
                    mainPushData1.m_type = PushTypeY.Compound;
                    mainPushData1.m_rate = m_withoutSideGunUnlockWeaponRate / ableToCompoundGunItemD.Count;
                    m_pushDataList.Add(mainPushData1);
                }
            }             
        }       
        // Returns null when no candidate was added.
        return RandomAllPush();       
    }
    private PushData RandomAllPush()
    {
        if (m_pushDataList.Count > 0)
        {
            // Sums all weights so the random draw covers the whole cumulative range.
            float value = 0f;
            for(int i = 0; i < m_pushDataList.Count; i++)
            {
                value += m_pushDataList[i].m_rate;
            }
            int index = 0;
            value = Random.Range(0f, value);
            float valueTemp = m_pushDataList[index].m_rate;
            // Walks the cumulative weights until they reach the draw. With rates 0.5, 0.2, 0.3 and
            // a draw of 0.6: 0.5 is below it, so index becomes 1 with 0.7, and entry 1 is
            // returned. A draw exactly on a boundary stays on the earlier entry.
            while (value > valueTemp)
            {
                valueTemp += m_pushDataList[++index].m_rate;
            }
            return m_pushDataList[index];
        }
        return null;
    }
    public void OnPushOver()
    {
        // Null when no listener is registered, so nothing is invoked.
        if (m_callBack != null)
        {
            m_callBack();
        }
    }
    #region 给定itemid 给出push消息
    public string GetPushMessage(int itemID, int level)
    {
        // Returned unchanged when the item is absent or none of its rows has the requested level.
        string returnString = "1234Test";
        if (m_pushMessageDic.ContainsKey(itemID))
        {
            for(int i = 0; i < m_pushMessageDic[itemID].Count; i++)
            {
                if(m_pushMessageDic[itemID][i].level == level)
                {
                    returnString = m_pushMessageDic[itemID][i].message;
                    break;
                }                
            }
        }        
        return returnString;
    }
    #endregion
}

/// <summary>
/// Plain data record of push settings; every field starts at zero.
/// </summary>
public class PushMessage
{
    public PushMessage()
    {

    }
    //推送Id
    public int id = 0;
    //关卡Id
    public int levelId = 0;
    // 主角Id
    public int roleId = 0;
    // 武器Id
    public int equipId = 0;
    // 宠物Id
    public int petId = 0;
    // 皮肤Id
    public int skinId = 0;
    // 坐骑Id
    public int riderId = 0;
    //根据是否有主角判断。1为有。0为没有
    public int isRoleGift = 0;
    //根据是否有宠物判断。1为有。0为没有
    public int isPetGift = 0;
    //根据是否有坐骑判断。1为有。0为没有
    public int isRiderGift = 0;
    //根据是否有道具判断。1为有。0为没有
    public int isPropGift = 0;
    //根据主角是否已经解锁判断
    public int isRandomRole = 0;
    //根据宠物是否已经解锁判断
    public int isRandomPet = 0;
    //根据坐骑是否已经解锁判断
    public int isRandomRider = 0;
    //根据皮肤是否已经解锁判断
    public int isRandomSkin = 0;
    //可推送次数
    public int pushTime = 0;
    public float pushRate = 0f;
}

/// <summary>
/// One row of the push-notice config. itemId and level are the lookup keys used by Init and
/// GetPushMessage, and message is the text returned.
/// </summary>
public class PushNotice
{
    public string message = "";
    public int itemId = 31;
    public int level = -1;
    public int type = 1; // 1 进阶界面， 2合成

    /// <summary>
    /// Shared static instance with itemId and type set to -1, and level left at its -1 default.
    /// </summary>
    public static PushNotice Empty = new PushNotice() { message = "", itemId = -1, type = -1 };
}
