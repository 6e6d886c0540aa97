/*
 * Shows a pooled level-details panel for a chosen level and starts that level. The static Show
 * brings the panel forward, then runs Init on the single instance that Awake stored. Init picks a
 * guide step, replays the tweens, looks up the level's LevelData and subscribes to VIP changes
 * before filling in title, target, rewards and VIP button. Hide undoes that subscription. The
 * start button checks entry through ModelLevelManager, saves the first-play flag and current
 * level, hides this panel and the map, then enters the level. Other buttons open the weapon page,
 * the VIP panel or a random upgrade popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelInfoPage : BaseUIStack
{
    const string m_name = "YLevelInfoPanel"; //界面名字
    /// <summary>
    /// Saved int read in Init: 0 runs the next guide step and any other value ends the guide.
    /// OnClickStart saves 1 only once a level really starts, so the guide keeps showing until then.
    /// </summary>
    const string m_firstPlayTag = "LevelInfoPageFirstPlayTag";
    const PayPosCustom m_payPos = PayPosCustom.levelIndoPage;

    public UIModelHelper m_leftModel;
    public UIModelHelper m_rightModel;

    public GameObject m_levelInfoPanel;
    public GameObject m_vipButton;

    public Text m_titleText;
    public Text m_targetText;
    /// <summary>
    /// Reward slots filled pairwise from the level's reward array; slots beyond the number of
    /// rewards are hidden.
    /// </summary>
    public Text[] m_rewardText;
    public Image[] m_rewardImage;
    public Text m_mainWeaponTipText;
    public Text m_sideWeaponTipText;
    public Image m_targetImage;

    int m_levelID = 0;
    public SimpleTweenAni[] m_simpleTweenAniArr;
    public DG.Tweening.DOTweenAnimation[] m_doTweenAnimaton;

    /// <summary>
    /// Set in Awake; the static Show and Hide and outside callers all work through this one panel.
    /// </summary>
    public static LevelInfoPage instance;
    LevelData m_levelData;
    GuidManager m_guideManager;

    public float m_topY = 0;
    public float m_midY = -140;
    
    public string m_stringCanEquip = "有新武器";
    public string m_stringCanUpgrade = "可升级";
   
    public static string PanelName
    {
        get
        {
            return m_name;
        }
    }

    void Awake()
    {
        instance = this;        
        m_guideManager = GetComponent<GuidManager>();
    }

    #region 外部方法

    //外部调用
    public static void Show(int levelID)
    {
        GameHelper.ShowPoolPanel(m_name);
        GameHelper.MovePanelZ(UIManager.instance, m_name, -50f);

        instance.Init(levelID);
    }

    void Init(int levelID)
    {
        int firstState = PlayerUtils.GetInt(m_firstPlayTag);
        if (firstState == 0)
        {
            m_guideManager.ShowNextStep();
        }
        else
        {
            m_guideManager.SetEnd();
        }

        for (int i = 0; i < m_simpleTweenAniArr.Length; i++)
        {
            m_simpleTweenAniArr[i].PlayForwaed();
        }
        for (int i = 0; i < m_doTweenAnimaton.Length; i++)
        {
            m_doTweenAnimaton[i].DORestart();
        }

        m_levelID = levelID;
        m_levelData = LevelManager.instance.LevelDataDic[levelID];
        // Paired with RemoveListener in Hide, so the button also refreshes when VIP state changes
        // while the panel is open.
        VIPManagerY.instance.AddListener(RefreshVIPButton);
        Refresh();
    }

    public static void Hide()
    {
        // Removing instance.RefreshVIPButton matches the delegate added in Init, because delegates
        // on the same target and method compare equal.
        VIPManagerY.instance.RemoveListener(instance.RefreshVIPButton);
        GameHelper.HidePoolPanel(m_name);
    }
    #endregion
    #region 内部方法
    void Refresh()
    {
        RefreshTitle();
        RefreshTarget();
        RefreshReward();
        RefreshVIPButton();
    }

    void RefreshVIPButton()
    {
        if (VIPManagerY.instance.GetIsUnlock())
        {
            m_vipButton.SetActive(false);
        }
        else
        {
            m_vipButton.SetActive(true);
        }
    }

    void RefreshTitle()
    {
        m_titleText.text = "第" + m_levelID + "关";
    }

    void RefreshTarget()
    {
        //敌人图片
        ImageUtil.SetSprite(m_targetImage, m_levelData.m_enemySpriteName);

        //targetText          
        m_targetText.text = m_levelData.m_target;
    }

    void RefreshReward()
    {
        // The array holds item ID and count pairs, so slot i reads the ID at i*2 and the count at
        // i*2+1. Example: [10,10,20,20,30,30] gives len 3, slot 1 shows item 20 with count 20, and
        // a fourth slot is hidden. With an odd length, integer division drops the last value.
        int len = m_levelData.m_passRewardArr.Length / 2;//道具id，道具数
        for (int i = 0; i < m_rewardImage.Length; i++)
        {
            if (i < len)
            {
                m_rewardImage[i].gameObject.SetActive(true);
                Item item = ItemManager.instance.GetItem(m_levelData.m_passRewardArr[i * 2]);
                ImageUtil.SetSprite(m_rewardImage[i], item.spriteName);
            }
            else
            {
                m_rewardImage[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < m_rewardText.Length; i++)
        {
            if (i < len)
            {
                m_rewardText[i].gameObject.SetActive(true);
                Item item = ItemManager.instance.GetItem(m_levelData.m_passRewardArr[i * 2]);
                m_rewardText[i].text = item.name + "X" + m_levelData.m_passRewardArr[i * 2 + 1];
            }
            else
            {
                m_rewardText[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 按钮事件
    public void OnClickClose()
    {
        if (LevelMapUI.instance != null)
        {
            LevelMapUI.instance.RefreshMapToCenter();
        }
        Hide();
    }

    public void OnClose()
    {
        OnClickClose();
    }

    public void OnClickStart()
    {
        ModelLevelManager.instance.CurLevelID = m_levelID;
        // Only these two results stop the start; any other result falls through and the level is
        // entered.
        switch (ModelLevelManager.instance.CheckCanGame(true))
        {
            case EnterGameResult.Lock_Physical:
                UI_ModelLeveBuyPhysicalPanel.Show();
                return;
            case EnterGameResult.Last_Level_Not_Complete:
                UIManager.instance.showAlertTip("关卡尚未解锁");
                return;
        }
        // Saved only after the checks pass, so a blocked attempt leaves the guide running next
        // time.
        PlayerUtils.Save(m_firstPlayTag, 1);
        LevelManager.instance.SetCurrentLevelID(m_levelID);
        GameDataManager.setVal(G_DataType.CURRENT_SELECTED_LEVEL_ID, m_levelID);

        LevelMapUI.Hide();
        Hide();
        setGameDataToGame();//游戏的数据


    }

    public void OnClickMainGun()
    {
        int weaponID = GunManager.MainWeaponID;
        GunManager.instance.SetGunPos(0);
        // Weapon IDs of 1100 or more are turned into their order in the gun list, and lower IDs
        // select order 0. Position 0 here is the main slot; OnClickSideGun uses 1 for the side
        // slot.
        if (weaponID >= 1100)
        {
            int order = GunManager.instance.GetGunOrderByItemID(weaponID);
            GunManager.instance.SetCurrentGunNum(order);
        }
        else
        {
            GunManager.instance.SetCurrentGunNum(0);
        }
        GunMainPage.MapUIToGunMainPage(0);
    }
    public void OnClickSideGun()
    {
        int weaponID = GunManager.SideWeaponID;
        GunManager.instance.SetGunPos(1);
        if (weaponID >= 1100)
        {
            int order = GunManager.instance.GetGunOrderByItemID(weaponID);
            GunManager.instance.SetCurrentGunNum(order);
        }
        else
        {
            GunManager.instance.SetCurrentGunNum(0);
        }
        GunMainPage.MapUIToGunMainPage(1);
    }

    public void OnClickVIP()
    {
        VIPPanel.Show(m_payPos);
        AldeniaManager.instance.logSender.SendPageLog(true, "关卡详情界面", "VIP界面", "");
    }

    void setGameDataToGame()
    {
        ModelLevelManager.instance.CurLevelID = m_levelID;
        GameDataManager.setVal(G_DataType.GAME_MODE_TYPE, 0);
        ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
    }

    #endregion


    public void OnClickPush()
    {
        RoleAttr attr = RoleManager.instance.GetCurrentRoleAttrs();
        List<int> pushList = new List<int>();
        // Candidates are the current role unless it is at max level, then guns and pets not yet at
        // max. Random.Range with int bounds excludes the upper bound, so the index is always
        // valid, and an empty list shows nothing. The same ID drives the popup and the log line,
        // whose label depends on the item tag.
        if (!attr.GetIsMaxLevel())
        {
            pushList.Add(attr.itemID);
        }
        pushList.AddRange(GunManager.instance.GetItemIDThatDontReachMaxYetCanUpgradeToMaxLevel());
        pushList.AddRange(PetManagerY.instance.GetPetItemIDListThatDontReachMaxLevel());

        if (pushList.Count > 0)
        {
            int random = UnityEngine.Random.Range(0, pushList.Count);
            PushPanel.Show(pushList[random], m_payPos);
            Item item = ItemManager.instance.GetItem(pushList[random]);
            if (item.tag == "role")
            {
                AldeniaManager.instance.logSender.SendPageLog(true, "关卡详情界面", "人物升级弹框", "");
            }
            else if(item.tag == "pet")
            {
                AldeniaManager.instance.logSender.SendPageLog(true, "关卡详情界面", "宠物弹框界面", "");
            }
            else if(item.tag == "gun")
            {
                AldeniaManager.instance.logSender.SendPageLog(true, "关卡详情界面", "武器弹框界面", "");
            }
        }
    }
}
