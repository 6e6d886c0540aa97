/*
 * Drives the pre-game preparation screen: the current rank and experience bar, the equipped main
 * and side weapons and pet, the summed power, and unlock or quick-upgrade pay buttons for the
 * current role. OnEnable starts or ends the guide depending on a saved first-play flag, subscribes
 * to gun, pet, rank, VIP and role changes, then runs Refresh; OnDisable removes the same
 * listeners. Refresh runs RefreshData before RefreshRank because RefreshRank reads the cached
 * experience values. The click handlers open the weapon or pet pages while pushing this panel on
 * the UI stack, or start the selected game mode.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class PrepareGame : BaseUIStack
{
    private const string m_name = "YPrepareStartPanel";

    private const PayPosCustom m_payPos = PayPosCustom.YYDJ_RowingUI_RowingPrepareGame;

    private const string m_firstPlayTag = "PrepareGameFirstTag";

    public ButtonPayConfig m_unlockRolePay;
    public ButtonPayConfig m_upgradeRolePay;

    /// <summary>
    /// RefreshAddMarkAnimation indexes this array as 0 main weapon, 1 side weapon, 2 pet, 3 VIP, so
    /// the order here must match.
    /// </summary>
    public DOTweenAnimation[] m_addMarkDoTweenAnimation;

    #region 变量类
    public Image m_rankImage;

    public GunShowItemTools m_mainGunInfo;
    public GunShowItemTools m_sideGunInfo;
	public GunShowItemTools m_petInfo;


    public GameObject m_vipInfo;


    public GameObject m_mainGunUpgradeMark;
    public GameObject m_sideGunUpgradeMark;
    public GameObject m_petUpgradeMark;

    public GameObject m_mainGunEquipMark;
    public GameObject m_sideGunEquipMark;
    public GameObject m_petEquipMark;
    public GameObject m_vipEquipMark;

    public GameObject m_unlockButton;
    public GameObject m_upgradeToMaxButton;
    public Text m_vipText;
    public Image m_vipImage;
    public Text m_playerRankText;
    public Text m_expText;
	public Text m_powerAllText;

    public BarCompare m_rankBarCompare;
    #endregion

    /// <summary>
    /// These are cached by RefreshData; when the rank listener calls RefreshRank on its own, it
    /// uses the experience values from the last full Refresh.
    /// </summary>
    int m_currentRank;
    int[] m_upgradeEXPArr;
    int m_currentAllEXP;
    int m_upgradeToMaxLevelPayID;

    GuidManager m_guideManager;
    public override UIType GetUItype()
    {
        return UIType.MainPage;
    }

    void OnEnable()
    {
        m_guideManager = GetComponent<GuidManager>();
        // A flag of 0 means the start button has never been pressed, since OnClickStartGame saves
        // 1; only then does the guide advance a step.
        int firstPlay = PlayerUtils.GetInt(m_firstPlayTag, 0);
        if (firstPlay == 0)
        {
            m_guideManager.ShowNextStep();
        }
        else
        {
            m_guideManager.SetEnd();
        }

        GunManager.instance.AddListenerOnGun(Refresh);
        PetManagerY.instance.AddListenerOnPet(Refresh);
        // Rank changes redraw only the rank area, not the whole panel.
        PlayerManager.instance.AddListenerOnPlayerRank(RefreshRank);
        VIPManagerY.instance.AddListener(Refresh);
        //拥有新的角色的时候也要刷新
        RoleManager.instance.AddListener(Refresh);
        Refresh();
    }
    void OnDisable()
    {
        GunManager.instance.RemoveListenerOnGun(Refresh);
        PetManagerY.instance.RemoveListenerOnPet(Refresh);
        PlayerManager.instance.RemoveListenerOnPlayerRank(RefreshRank);
        VIPManagerY.instance.RemoveListener(Refresh);
        //拥有新的角色的时候也要刷新
        RoleManager.instance.RemoveListener(Refresh);
    }

    void Refresh()
    {
        RefreshData();
        RefreshRank();
        RefreshGunImage();
        RefreshPet();
        RefreshVIP();
        RefreshPower();
        RefreshButton();
        RefreshAddMarkAnimation();
    }
    void RefreshData()
    {
        m_currentAllEXP = PlayerManager.instance.CurrentAllExp;
        m_upgradeEXPArr = PlayerManager.instance.UpgradeExp;
        m_upgradeToMaxLevelPayID = PlayerManager.instance.UpgradeToMaxLevelPayID;
    }
    void RefreshButton()
    {
       
        // Count of 0 or less means the role is not owned, so the unlock button replaces the
        // upgrade button; only the visible button's pay config is initialised.
        RoleAttr role=RoleManager.instance.getRoleAttrsByItemIDByIndex(RoleManager.instance.CurrentRoleIndex);
        if (role.Iitem.Count <= 0){
            m_unlockButton.SetActive(true);
            m_upgradeToMaxButton.SetActive(false);
            m_unlockRolePay.init(role.unlockPayConfigId, CanUnLockJudge, " ", " ", TypeButtonPay.IconPayButton, 0);
        }
        else
        {
            m_unlockButton.SetActive(false);
            if (role.Iitem.Level < role.maxLevel)
            {
                m_upgradeToMaxButton.SetActive(true);
                m_upgradeRolePay.init(role.quickUpgradePayConfigId, CanUpgradeJudge, " ", " ", TypeButtonPay.IconPayButton, 0);
            }
            else
            {
                m_upgradeToMaxButton.SetActive(false);
            }
        }

    }

    void RefreshRank()
    {
        m_currentRank = PlayerManager.instance.CurrentRank;
        m_playerRankText.text = ((RoleRankType)(m_currentRank)).ToString();
        ImageUtil.SetSprite(m_rankImage, PlayerManager.instance.RankSprite[m_currentRank]);

        // Example: thresholds [100, 300, 600], MaxLevel 3, rank 1 and total exp 180 give last 100
        // and next 300, so the bar and text show 80/200. At rank 0 the previous threshold is taken
        // as 0.
        int lastRankEXP = 0;
        if (m_currentRank > 0)
            lastRankEXP = m_upgradeEXPArr[m_currentRank - 1];

        // Min clamps the index so a rank at or above MaxLevel - 1 reads the last threshold instead
        // of running past the array.
        int nextRankEXP = m_upgradeEXPArr[Mathf.Min(PlayerManager.instance.MaxLevel - 1, m_currentRank)];

        if (PlayerManager.instance.Iitem.Level < PlayerManager.instance.MaxLevel)
        {
            // Max(0, ...) keeps the bar value from going negative when total exp is below the
            // previous threshold.
            m_rankBarCompare.Init(Mathf.Max(0, m_currentAllEXP - lastRankEXP), nextRankEXP - lastRankEXP);
			m_expText.text = string.Format("{0}/{1}", Mathf.Max(0,m_currentAllEXP - lastRankEXP), nextRankEXP - lastRankEXP);
        }
        else
        {
            // At max level the bar is shown full, using the width of the last step as both value
            // and total; with [100, 300, 600] and MaxLevel 3 that is 300/300. This branch needs
            // MaxLevel of at least 2.
            m_rankBarCompare.Init(m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 1] - m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 2],
                m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 1] - m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 2]);
            m_expText.text = string.Format("{0}/{1}", m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 1] - m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 2],
                m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 1] - m_upgradeEXPArr[PlayerManager.instance.MaxLevel - 2]);
        }
    }

	void RefreshGunImage(){
        GunData data;
        // IDs below 1100 take the unequipped branch, which hides the info and shows the equip mark
        // instead of the upgrade mark.
        if (GunManager.MainWeaponID >= 1100) //已装备了主武器
		{
			data = GunManager.instance.GetGunDataByItemID (GunManager.MainWeaponID);
			// Levels are 1-based here, so power is read at Level - 1; the code expects Level of at
			// least 1.
			m_mainGunInfo.Init (data.m_name, data.Iitem.Level, data.Iitem.spriteName, data.m_power [data.Iitem.Level - 1]);
            if (data.Iitem.Level < data.m_maxLevel)
            {
                m_mainGunUpgradeMark.SetActive(true);
            }
            else
            {
                m_mainGunUpgradeMark.SetActive(false);
            }
            m_mainGunEquipMark.SetActive(false);
        }
        else//未装备主武器
        {
            m_mainGunInfo.Hide();
            m_mainGunEquipMark.SetActive(true);
            m_mainGunUpgradeMark.SetActive(false);
        }

        // Same handling as the main weapon, for the side slot.
        if (GunManager.SideWeaponID >= 1100)
        {
            data = GunManager.instance.GetGunDataByItemID(GunManager.SideWeaponID);
            m_sideGunInfo.Init(data.m_name, data.Iitem.Level, data.Iitem.spriteName, data.m_power[data.Iitem.Level - 1]);
            if (data.Iitem.Level < data.m_maxLevel)
            {
                m_sideGunUpgradeMark.SetActive(true);
            }
            else
            {
                m_sideGunUpgradeMark.SetActive(false);
            }
            m_sideGunEquipMark.SetActive(false);
        }
        else
        {
            m_sideGunInfo.Hide();
            m_sideGunEquipMark.SetActive(true);
            m_sideGunUpgradeMark.SetActive(false);
        }
    }

    void RefreshPet()
    {
        // Pet IDs below 31 are treated as no pet; unlike guns, the pet sprite is also chosen per
        // level from m_spriteName.
        if (PetManagerY.EquippedPetItemID >= 31)
        {
            PetData petData = PetManagerY.instance.GetPetData(PetManagerY.EquippedPetItemID);
            m_petInfo.Init(petData.m_name, petData.Iitem.Level, petData.m_spriteName[petData.Iitem.Level - 1], petData.m_power[petData.Iitem.Level - 1]);
            if (petData.Iitem.Level < petData.m_maxLevel)
            {
                m_petUpgradeMark.SetActive(true);
            }
            else
            {
                m_petUpgradeMark.SetActive(false);
            }
            m_petEquipMark.SetActive(false);
        }
        else
        {
            m_petInfo.Hide();

            m_petEquipMark.SetActive(true);
            m_petUpgradeMark.SetActive(false);
        }
    }
    void RefreshVIP()
    {
            // The VIP mark is shown on every refresh without checking VIP ownership.
            m_vipEquipMark.SetActive(true);
    }
    void RefreshAddMarkAnimation()
    {
        //随机播放一个动画
        List<int> randomList = new List<int>();
        if (GunManager.MainWeaponID < 1100)
        {
            randomList.Add(0);
        }
        if (GunManager.SideWeaponID < 1100)
        {
            randomList.Add(1);
        }
        if (PetManagerY.EquippedPetItemID < 31)
        {
            randomList.Add(2);
        }
        if (VIPManagerY.instance.Iitem.Count <=0)
        {
            randomList.Add(3);
        }

        if (randomList.Count >0)
        {
            // Random.Range with int arguments excludes the upper bound, so the pick is always a
            // valid list index; a list [0, 2] plays animation 0 or 2.
            int randomInt = randomList[UnityEngine.Random.Range(0, randomList.Count)];
            for (int i = 0; i < m_addMarkDoTweenAnimation.Length; i++)
            {
                if (randomInt == i)
                {
                    m_addMarkDoTweenAnimation[i].DOPlay();
                }
                else
                {
                    m_addMarkDoTweenAnimation[i].DOPause();
                }

            }
        }
    }

    void RefreshPower()
    {
        // Sums the role's power with each equipped item's power at its current level; a slot whose
        // lookup returns null adds nothing, while role power is always added.
        int power = 0;

        RoleAttr role = RoleManager.instance.getRoleAttrsByItemIDByIndex(RoleManager.instance.CurrentRoleIndex);
        power += role.powerList[role.Iitem.Level - 1];

        GunData gundata = GunManager.instance.GetGunDataByItemID(GunManager.MainWeaponID);
        if(gundata!=null)
        {
            power += gundata.m_power[gundata.Iitem.Level- 1];
        }

        gundata = GunManager.instance.GetGunDataByItemID(GunManager.SideWeaponID);
        if (gundata != null)
        {
            power += gundata.m_power[gundata.Iitem.Level - 1];
        }

        PetData petData = PetManagerY.instance.GetPetData(PetManagerY.EquippedPetItemID);
        if (petData != null)
        {
            power += petData.m_power[petData.Iitem.Level - 1];
        }
        
        m_powerAllText.text = power.ToString();
    }


    static public void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, (int)PanelCustom.None);
    }
    static public void Hide()
    {
        UIManager.instance.HidePanel(m_name, false);
    }

    public void OnClose()
    {
        // Clears the role-change flag before returning to the main UI.
        UIMain.IsChangeRoleIndex = false;
		UIMain.Show ();
		Hide ();
    }


    public void OnClickMainWeapon()
    {
        AldeniaManager.instance.logSender.SendPageLog(true, "准备界面", "武器界面", "主武器按钮");
        // The slot index, 0 for main and 1 for side, goes to both SetGunPos and GunMainPage.Show;
        // pushing this panel lets the stack return here.
        GunManager.instance.SetGunPos(0);
        GunMainPage.Show(0);
        UIStackManager.instance.Push(gameObject);
    }

    public void OnClickSideWeapon()
    {
        AldeniaManager.instance.logSender.SendPageLog(true, "准备界面", "武器界面", "副武器按钮");
        GunManager.instance.SetGunPos(1);
        GunMainPage.Show(1);
        UIStackManager.instance.Push(gameObject);
    }

    public void OnClickPet()
    {
        AldeniaManager.instance.logSender.SendPageLog(true, "准备界面", "宠物界面", "");
        PetMainPage.Show();
        UIStackManager.instance.Push(gameObject);
    }


	public void OnClickUnlock(){
	}

	public void OnClickUpgrade(){

        RoleAttr roleAttr = RoleManager.instance.getRoleAttrsByItemIDByIndex(RoleManager.instance.CurrentRoleIndex);
        // At maxLevel an alert is shown and no payment starts; otherwise the role is
        // quick-upgraded to maxLevel with no callback passed.
        if (roleAttr.Iitem.Level >= roleAttr.maxLevel)
        {
            UIManager.instance.showAlertTip("已满级");
            return;
        }
		PayTools.UpgradeItem(roleAttr.itemID, roleAttr.quickUpgradePayConfigId,
            roleAttr.maxLevel,PayPosCustom.YJJY_RowingUI_RowingPrepareGame, null);
	}

	public void OnClickVIP(){
        // Count above 0 means VIP is already owned, so an alert replaces opening the VIP panel.
        if (VIPManagerY.instance.Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已开通");
            return;
        }
        VIPPanel.Show(PayPosCustom.YJJY_RowingUI_RowingPrepareGame);
        AldeniaManager.instance.logSender.SendPageLog(true, "准备界面", "VIP界面", "");
	}

	public void OnClickStartGame()
    {
        // Saved before the ownership check, so even a start attempt with an unowned role marks
        // first play and ends the guide on the next enable.
        PlayerUtils.Save(m_firstPlayTag, 1);

        RoleAttr roleAttr = RoleManager.instance.getRoleAttrsByItemIDByIndex(RoleManager.instance.CurrentRoleIndex);

        // An unowned role opens the unlock tip and leaves this panel shown.
        if (roleAttr.isGet())
        {
            if (LevelManager.instance.LevelMode == GameModel.NormalMode)
            {
                AldeniaManager.instance.logSender.SendPageLog(false, "准备界面", "开始游戏按钮", "普通模式");
                RoleManager.instance.SetRoleIndex(roleAttr.showIndex);
                // The stored RoleIndex is showIndex - 1, while SetRoleIndex in normal mode
                // receives showIndex itself.
                GameDataManager.setVal(G_DataType.RoleIndex, roleAttr.showIndex - 1);
                UIMapManager.instance.ShowMap();
            }
            else if (LevelManager.instance.LevelMode == GameModel.EndlessMode)
            {
                AldeniaManager.instance.logSender.SendPageLog(false, "准备界面", "开始游戏按钮", "无尽模式");
                GameDataManager.setVal(G_DataType.RoleIndex, roleAttr.showIndex - 1);
                // Endless mode writes level ID 101 both to saved data and to ModelLevelManager
                // before entering; any other mode only hides the panels.
                GameDataManager.setVal(G_DataType.DataKey_RowingModel_CurrentLevel, 101);
                ModelLevelManager.instance.CurLevelID = 101;
                ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
            }
			UIModelShow.Hide ();
            Hide();
        }
        else
        {
            RoleUnlockTipPanel.Show();
        }
    }
    public void OnBuyRole(bool state)
    {
        
    }

# region 付费回调
 	/// <summary>
 	/// Both judges always return true, so the pay buttons are never blocked by this panel.
 	/// </summary>
 	bool CanUnLockJudge()
    {
        return true;
    }
	bool CanUpgradeJudge()
	{
		return true;
	}
#endregion
}
