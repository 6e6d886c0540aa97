/*
 * Keeps the player's rank as the level of a rank item, driven by total experience saved in
 * PlayerUtils and a threshold table read from data/PlayerInfo. Adding or setting experience clamps
 * it, recomputes the rank by walking the thresholds and pushes the new level through ItemManager.
 * An upgrade event for that item makes this class pick a recommended gun and notify rank
 * listeners. Helpers turn experience into rank, progress within a rank and band width for display.
 * The accessor does not call Init, so the threshold arrays stay null until Init is called
 * separately.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using ZPStudio;
using System;


public class PlayerManager : IItemData
{
    public int ItemID
    {
        get
        {
            return m_itemID;
        }
    }

    private const string m_xmlName = "PlayerInfo";

    private int m_itemID;
    private const string m_playerCurrentAllExpTag = "PlayerCurrentAllExp";
    private const string m_playerMaxScoreTag = "PlayerMaxScore";
    private const string m_recommendGunItemIDTag = "RecommendGunIDTag";
    private const string m_recommendGunClickTag = "RecommendGunClickTag";

    private static PlayerManager m_instance;

    #region common

    /// <summary>
    /// Cumulative EXP thresholds in which entry i is the total needed to leave rank i; with the
    /// default table, rank 2 spans 200 to 300.
    /// </summary>
    private int[] m_upgradeExp;
    private int m_maxLevel;
    /// <summary>
    /// Flattened pairs with one pair per rank: rank r uses entries 2r and 2r+1.
    /// </summary>
    private int[] m_dayReward;
    private string[] m_rankSprite;

    #endregion
    private CallBack_Void m_callBack;
    private Item m_item;

    /// <summary>
    /// Panels whose recommended-gun mark is stored; the mark getters reject any other name.
    /// </summary>
    private List<string> m_recommendGunPanelNameList = new List<string>();//推荐炮台生效的面板

    int m_upgradeToMaxLevelPayID = -100;


    private bool m_isRecommendGun = false;
    private bool m_isOpenRecommendGunSwitch = false;
    private int m_recommendGunItemID = -1;

    public static PlayerManager instance
    {
        get
        {
            if (m_instance == null)
            {
                // Init is not called here, so LoadXML and the listener setup run only when Init is
                // called separately.
                m_instance = new PlayerManager();
            }
            return m_instance;
        }
    }

    public int CurrentRank
    {
        get
        {
            return Iitem.Level;
        }
    }

    public int CurrentAllExp
    {
        get { return PlayerUtils.GetInt(m_playerCurrentAllExpTag, 0); }
    }

    public int[] UpgradeExp
    {
        get { return m_upgradeExp; }
    }

    public int MaxLevel
    {
        get { return m_maxLevel; }
    }

    public int[] DayReward
    {
        get { return m_dayReward; }
    }

    public string[] RankSprite
    {
        get { return m_rankSprite; }
    }

    public int UpgradeToMaxLevelPayID
    {
        get
        {
            return m_upgradeToMaxLevelPayID;
        }
    }


    public int RecommendGunItemID
    {
        get
        {
            return m_recommendGunItemID;
        }
    }

    public void Init()
    {
        LoadXML();
        InitRecommendGunPanelName();

        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgrade);
        GunManager.instance.AddListenerOnGun(CheckRecommendGunIsBuy);
    }

    /// <summary>
    /// Reacts only to upgrades of the rank item: a new rank may bring a different recommended gun,
    /// and listeners such as the rank panel refresh.
    /// </summary>
    private void OnItemUpgrade(object sender, GameEvent ge)
    {
        ItemUpgradeEvent eve = (ItemUpgradeEvent)ge;
        if ((int)eve.itemId == m_itemID)
        {
            CheckRecommendGun();
            if (m_callBack != null)
            {
                m_callBack();
            }
        }
    }

    private void LoadXML()
    {
        List<PlayerConfig> configList = ReflectionUtils.ReadXmlTest_SerializeData<PlayerConfig>("data/PlayerInfo");
        if (null != configList && configList.Count > 0)
        {
            m_itemID = configList[0].itemID;
            m_upgradeToMaxLevelPayID = configList[0].upGradeToMaxLevlPayID;
            m_upgradeExp = StringArrToIntArr(configList[0].upgradeEXP.Split(','));
            m_maxLevel = configList[0].maxLevel;
            // e.g. "2_100,2_200" becomes {2, 100, 2, 200}, with each pair kept adjacent.
            m_dayReward = AnalysisInt_IntToIntArr(configList[0].dayReward.Split(','));
            m_rankSprite = configList[0].smallLogo.Split(',');
        }
    }

    private void InitRecommendGunPanelName()
    {
        m_recommendGunPanelNameList.Clear();
        m_recommendGunPanelNameList.Add(UIMain.PanelName);
        m_recommendGunPanelNameList.Add(LevelMapUI.PanelName);
    }

    private int[] AnalysisInt_IntToIntArr(string[] str)
    {
        List<int> intGather = new List<int>();
        for (int i = 0; i < str.Length; i++)
        {
            string[] strArr = str[i].Split('_');
            int[] temp = StringArrToIntArr(strArr);
            intGather.AddRange(temp.ToList());
        }
        return intGather.ToArray();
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

    public void AddListenerOnPlayerRank(CallBack_Void callback) { m_callBack += callback; }
    public void RemoveListenerOnPlayerRank(CallBack_Void callback) { m_callBack -= callback; }

    /// <summary>
    /// Clamps to the last threshold (800 with the default table), so the saved EXP never exceeds
    /// the max-rank total; the rank is then recomputed before listeners are notified.
    /// </summary>
    public void SetAllExp(int exp)
    {
        if (exp >= m_upgradeExp[m_maxLevel - 1])
        {
            exp = m_upgradeExp[m_maxLevel - 1];
        }
        PlayerUtils.Save(m_playerCurrentAllExpTag, exp);
        UpdateRank();
        if (m_callBack != null)
        {
            m_callBack();
        }
    }

    public void AddEXP(int exp)
    {
        SetAllExp(CurrentAllExp + exp);
    }

    /// <summary>
    /// Walks upward from the stored rank while the total EXP reaches the next threshold, so the
    /// rank never goes down here. E.g. rank 0 with 250 EXP passes 100 and 200 and stops below 300,
    /// giving rank 2; reaching maxLevel ends the walk at maxLevel.
    /// </summary>
    private void UpdateRank()
    {
        int curRank = Iitem.Level;
        if (curRank >= m_maxLevel) return;
        int left = 0;
        int right = 0;
        if (curRank <= 0) left = 0;
        else left = m_upgradeExp[curRank - 1];
        right = m_upgradeExp[curRank];
        while (CurrentAllExp >= right)
        {
            curRank++;
            if (curRank >= m_maxLevel)
            {
                curRank = m_maxLevel;
                break;
            }
            left = m_upgradeExp[curRank - 1];
            right = m_upgradeExp[Math.Min(curRank, m_maxLevel - 1)];
        }
        ItemManager.instance.UpgradeItemTo(m_itemID, curRank);
    }

    /// <summary>
    /// Starts from rank 0 on each call and returns progress within the rank as a fraction: 250 EXP
    /// gives (250-200)/(300-200) = 0.5. At max rank it measures against the last band, so 800 gives
    /// (800-700)/100 = 1; it needs maxLevel of at least 2.
    /// </summary>
    public float GetUpgradeRankPercent(float exp)
    {
        int curRank = 0;
        int left = 0;
        int right = m_upgradeExp[curRank];
        while (exp >= right)
        {
            curRank++;
            if (curRank >= m_maxLevel)
            {
                curRank = m_maxLevel;
                left = m_upgradeExp[curRank - 2];
                right = m_upgradeExp[curRank - 1];
                break;
            }
            left = m_upgradeExp[curRank - 1];
            right = m_upgradeExp[curRank];
        }
        float distance = right - left;
        return (exp - left) / distance;
    }

    /// <summary>
    /// Same threshold walk as GetUpgradeRankPercent, capped at maxLevel: 250 gives 2, and 800 or
    /// more gives 8 with the defaults.
    /// </summary>
    public int GetRankByEXP(float exp)
    {
        int curRank = 0;

        int right = m_upgradeExp[curRank];
        while (exp >= right)
        {
            curRank++;
            if (curRank >= m_maxLevel)
            {
                curRank = m_maxLevel;
                break;
            }
            right = m_upgradeExp[Math.Min(curRank, m_maxLevel - 1)];
        }
        return curRank;
    }

    /// <summary>
    /// Looks up the gun matched to the current rank and records it only if the player does not own
    /// it and its ID is at least 1100; the ID is then saved and every listed panel gets its mark
    /// set.
    /// </summary>
    public void CheckRecommendGun()
    {
        int itemID = 0;

        itemID = GunManager.instance.GetGunItemIDByPlayerRank(CurrentRank);

        if (ItemManager.instance.GetItem(itemID).Count <= 0 && (itemID >= 1100))
        {
            m_recommendGunItemID = itemID;
            m_isRecommendGun = true;
            PlayerUtils.Save(m_recommendGunItemIDTag, m_recommendGunItemID);
            SetRecommendGunMarkOnSpecifiedPanel();
        }
    }

    public string GetSpriteNameByDegree(int rank)
    {
        return m_rankSprite[rank];
    }

    /// <summary>
    /// Registered with GunManager in Init. Once the recommended gun is owned, the saved ID is reset
    /// to 0, while m_recommendGunItemID keeps its value.
    /// </summary>
    private void CheckRecommendGunIsBuy()
    {
        if (m_recommendGunItemID >= 1100)
        {
            if (ItemManager.instance.GetItem(m_recommendGunItemID).Count > 0)
            {
                PlayerUtils.Save(m_recommendGunItemIDTag, 0);
            }
        }
    }
    private void SetRecommendGunMarkOnSpecifiedPanel()
    {
        for (int i = 0; i < m_recommendGunPanelNameList.Count; i++)
        {
            PlayerUtils.Save(m_recommendGunPanelNameList[i] + m_recommendGunClickTag, 1);
        }
    }

    /// <summary>
    /// Returns the saved ID, 0 when none is saved, rather than the in-memory field.
    /// </summary>
    public int GetRecommendGunItemID()
    {
        return PlayerUtils.GetInt(m_recommendGunItemIDTag, 0);
    }

    /// <summary>
    /// 指定面板的推荐炮台是否被标记，只用指定面板获取推荐炮台才会生效
    /// </summary>
    public bool GetIsRecommendGunMark(string panelName)
    {
        // Unknown panel names are logged and read as unmarked; the mark is a per-panel stored flag
        // set by SetRecommendGunMarkOnSpecifiedPanel.
        if (!m_recommendGunPanelNameList.Contains(panelName))
        {
            ZPStudio.Logger.Error("不存在   " + panelName);
            return false;
        }
        return PlayerUtils.GetInt(panelName + m_recommendGunClickTag, 0) > 0 ? true : false;
    }

    /// <summary>
    /// 重置指定面板的推荐炮台是否被标记
    /// </summary>
    public void ResetRecommendGunMark(string panelName)
    {
        if (!m_recommendGunPanelNameList.Contains(panelName))
        {
            ZPStudio.Logger.Error("不存在"+panelName);
            return;
        }
        PlayerUtils.Save(panelName + m_recommendGunClickTag, 0);
    }
    public void ResetRecommendGun()
    {
        m_recommendGunItemID = 0;
        m_isRecommendGun = false;
    }

    public void OpenRecommendGunSwitch()
    {
        m_isOpenRecommendGunSwitch = true;
    }

    public void CloseRecommendGunSwitch()
    {
        m_isOpenRecommendGunSwitch = false;
    }

    /// <summary>
    /// For ranks 1 to 7 this is the width of the current band whatever EXP is already earned, e.g.
    /// rank 2 gives 300-200 = 100. At rank 0 it is what remains to the first threshold, and rank 8
    /// or above returns 0.
    /// </summary>
    public int GetNeedExpToUpgradeNextRank()
    {
        int result = 0;
        if (CurrentRank > 0 && CurrentRank < 8)
        {
            result = m_upgradeExp[CurrentRank] - m_upgradeExp[CurrentRank - 1];
        }
        else if (CurrentRank <= 0)
        {
            result = m_upgradeExp[CurrentRank] - CurrentAllExp;
        }
        return result;
    }

    /// <summary>
    /// EXP earned inside the current band, e.g. rank 2 with 250 gives 250-200 = 50. The cap of 6
    /// makes rank 8 measure from the seventh threshold, and rank 0 returns the full total.
    /// </summary>
    public int GetExpPreNum()
    {
        int expPreNum = 0;
        if (CurrentRank > 0 && CurrentRank <= 8)
        {
            expPreNum = CurrentAllExp - m_upgradeExp[Math.Min(CurrentRank - 1, 6)];
        }
        else
        {
            expPreNum = CurrentAllExp;
        }
        return expPreNum;
    }

    /// <summary>
    /// Uses a strict comparison, so EXP exactly on a threshold counts as the end of the lower band:
    /// 200 gives 200-100 = 100, while 250 gives 50. The input is first clamped to the range 0 to
    /// the last threshold.
    /// </summary>
    public int GetEXPreNumByEXPNum(int exp)
    {
        exp = Math.Min(exp, m_upgradeExp[m_maxLevel - 1]);
        exp = Math.Max(0, exp);

        int expPreNum = 0;
        int currentRank = 0;
        while (exp > m_upgradeExp[currentRank])
        {
            currentRank++;
            if (currentRank >= m_maxLevel)
                break;
        }
        if (currentRank > 0)
            expPreNum = m_upgradeExp[--currentRank];
        return exp - expPreNum;
    }

    /// <summary>
    /// Width of the band containing exp, found by the same strict walk: 250 gives 300-200 = 100 and
    /// 50 gives 100-0 = 100. The rank is capped at maxLevel-1 so the index stays valid.
    /// </summary>
    public int GetEXPAftNumByEXPNum(int exp)
    {
        exp = Math.Min(exp, m_upgradeExp[m_maxLevel - 1]);
        exp = Math.Max(0, exp);

        int expPreNum = 0;
        int currentRank = 0;
        while (exp > m_upgradeExp[currentRank])
        {
            currentRank++;
            if (currentRank >= m_maxLevel)
            {
                currentRank = m_maxLevel - 1;
                break;
            }
        }
        if (currentRank > 0)
            expPreNum = m_upgradeExp[currentRank - 1];
        return m_upgradeExp[currentRank] - expPreNum;
    }

    /// <summary>
    /// Width of the current rank's band; the caps 7 and 6 make rank 8 report the last band, 800-700
    /// = 100 with the defaults.
    /// </summary>
    public int GetExpAftNum()
    {
        int expAftNum = 0;
        if (CurrentRank <= 0)
        {
            expAftNum = m_upgradeExp[CurrentRank];
        }
        else
        {
            expAftNum = m_upgradeExp[Math.Min(CurrentRank, 7)] - m_upgradeExp[Math.Min(CurrentRank - 1, 6)];
        }
        return expAftNum;
    }
    /// <summary>
    /// Base 1.0 plus the current role's bonus, plus the VIP bonus only when the VIP item is owned;
    /// e.g. bonuses of 0.1 and 0.2 give 1.3.
    /// </summary>
    public float GetExpAddRate()
    {
        float addRate = 1.0f;

        RoleAttr role = RoleManager.instance.getRoleAttrsByItemIDByIndex(RoleManager.instance.CurrentRoleIndex);
        addRate += role.CurrentExpAddRate;

        if (VIPManagerY.instance.Iitem.Count > 0)
        {
            addRate += VIPManagerY.instance.ExpAddRate;
        }
        return addRate;
    }
    /// <summary>
    /// Same sum as GetExpAddRate, built from the coin bonuses.
    /// </summary>
    public float GetCoinAddRate()
    {
        float addRate = 1.0f;

        RoleAttr role = RoleManager.instance.getRoleAttrsByItemIDByIndex(RoleManager.instance.CurrentRoleIndex);
        addRate += role.CurretnCoinAddRate;

        if (VIPManagerY.instance.Iitem.Count > 0)
        {
            addRate += VIPManagerY.instance.CoinAddRate;
        }
        return addRate;
    }
    public bool GetIsMaxLevel()
    {
        return CurrentRank >= m_maxLevel;
    }

    /// <summary>
    /// Looks up item 3100 once and caches it; CurrentRank and UpdateRank read its Level.
    /// </summary>
    public Item Iitem
    {
        get
        {
            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(3100);
            }
            return m_item;
        }
    }

}//End:Class
