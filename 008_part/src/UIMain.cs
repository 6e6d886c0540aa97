/*
 * Drives the role-selection screen: one role at a time is shown by a 1-based index, and there can
 * be an extra trailing slot that shows a role gift pack until that pack is bought. Swipes and the
 * previous/next buttons move the index with wrap-around, then Refresh redraws every widget and the
 * 3D model from the role data for that index. Listeners are added in OnEnable and removed in
 * OnDisable, so item, gun, pet and role changes redraw the screen while it is active. The static
 * Show, Hide and BackToPrepareGame helpers reach the panel through the static instance set in
 * Awake. Other buttons log a page event, open another panel and hide this one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UIMain : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the static helpers dereference it, so the panel must have awoken before
    /// they are called.
    /// </summary>
    public static UIMain instance;

    public const string c_name = "UIMain";
    public static string PanelName { get { return c_name; } }
    public const string m_rewardTag = "RandomRewardTagYMY";
    public const string m_rewardGetTimesTag = "LuckButtonRewardGetTimesYMY";
    public const string m_firstPlayTag = "UIMainFirstPlay";
    /// <summary>
    /// Compared with the stored value under m_rewardGetTimesTag in OnClickVIPButton; while that
    /// stored value is below this limit, the free-reward rotation is tried first.
    /// </summary>
    public int m_rewardGetMaxTimes = 4;

    private const PayPosCustom m_payPos = default(PayPosCustom);

    public DOTweenAnimation m_roleInfoAnimation;
    public DOTweenAnimation[] m_roleGiftAnimation;
    public ButtonPayConfig m_unlockRoleGiftPay;
    public string m_stringBuyGiftSucess = "恭喜您，购买成功";

    //---------Sprite------------
    public GameObject m_rolePanel;
    public GameObject m_giftPanel;
    public GameObject m_playerRankUpgradeMark;
    public GameObject[] m_gunMark;
    public Text m_textOnGiftButton;

    public Image m_rankImage;
    public Image m_headLogo;
    public Text m_descriptionOfRoleText;

    public Image m_addMarkImage;
    public Image m_mainGunImage;
    public Image m_sideGunImage;

    public Image m_petIcon;

    public Text m_countDownText;
    public GameObject m_luckyButton;

    /// <summary>
    /// Latch set by the first large enough drag and cleared on pointer up, so one continuous drag
    /// moves at most one role.
    /// </summary>
    private bool m_isChangeIndex = false;
    /// <summary>
    /// 1-based index into the roles, plus one extra slot at the end while the role gift is
    /// unbought.
    /// </summary>
    private int m_roleIndex = 1;

    /// <summary>
    /// One-shot flag: when false, Init keeps RoleManager's current index instead of choosing one,
    /// then sets the flag back to true.
    /// </summary>
    public static bool IsChangeRoleIndex = true;

    public int RoleIndex
    {
        get
        {
            return m_roleIndex;
        }
    }

    /// <summary>
    /// Yields null on the gift slot, where m_roleAttr is null, so callers must check for null
    /// first.
    /// </summary>
    private Item m_roleItem
    {
        get
        {
            if (m_roleAttr == null)
            {
                return null;
            }
            else return m_roleAttr.Iitem;
        }
    }
    private RoleAttr _roleAttr;
    /// <summary>
    /// Cached per index: a new lookup happens only when showIndex no longer matches m_roleIndex.
    /// When the lookup returns null (the gift slot), nothing is cached and every read repeats the
    /// lookup.
    /// </summary>
    public RoleAttr m_roleAttr
    {
        get
        {
            if (_roleAttr == null || _roleAttr.showIndex != m_roleIndex)
            {
                _roleAttr = RoleManager.instance.getRoleAttrsByItemIDByIndex(m_roleIndex);
            }
            return _roleAttr;
        }
    }

    private UIModelShow m_model
    {
        get
        {
            return UIModelShow.instance;
        }
    }

    //-------------role info label-------------
    public UILevelStar m_roleBlood;
    public UnityEngine.UI.Text m_labelName;
    public ButtonPayConfig m_buttonUnlock;
    public ButtonPayConfig m_buttonUpgrade;
    public GameObject m_mainGunButton;
    public GameObject m_sideGunButton;
    public GameObject m_petButton;

    public Text m_textOnUpgradeButton;
    public string m_stringUnlock;
    public string m_stringQuickUpgrade;
    public string m_stringMax;
    public string m_stringUpgrade;
    public string m_stringUpgradeMax;
    private bool m_isCountDown;

    private GuidManager m_guideManager;
    public void Awake()
    {
        instance = this;
        m_guideManager = GetComponent<GuidManager>();

        // Drag events switch roles and up events reset the swipe latch.
        EventTriggerListener.Get(gameObject).onDrag = OnDragHandler;
        EventTriggerListener.Get(gameObject).onUp = OnUpHandler;
    }

    private void OnDragHandler(PointerEventData ped)
    {
        if (m_isChangeIndex) return;
        // Movements of 0.5 or less in one event are ignored as jitter.
        if (ped.delta.magnitude > 0.5f)
        {
            m_isChangeIndex = true;
            // A rightward drag (positive x) goes to the next role, and any other large drag goes
            // to the previous role.
            if (ped.delta.x > 0)
            {
                OnClickNextRole();
            }
            else
            {
                OnClickPreviousRole();
            }
        }
    }

    private void OnUpHandler(PointerEventData ped)
    {
        m_isChangeIndex = false;
    }

    public UIPositionPoint m_postionPoint;
    public static void Show()
    {
        UIModelShow.Show();
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        // Init runs after the panel is shown so that the role index and widgets are set for this
        // visit.
        instance.Init();
    }

    public static void BackToPrepareGame()
    {
        UIModelShow.Show();
        instance.Init();
        PrepareGame.Show();
    }
    void Update()
    {
        // The countdown text is rewritten every frame only while limited gifts remain.
        if (m_isCountDown) RefreshCountDown();
    }

    public void OnEnable()
    {
        // Menu music is restarted only when it is not already playing, so reopening the panel does
        // not restart the track.
        if (!MusicManager.instance.isMenuBGM())
        {
            MusicManager.instance.PauseBGM();
            MusicManager.instance.PlayMenuBGM();
        }
        GunManager.instance.AddListenerOnGun(RefreshGun);
        RoleManager.instance.AddListener(RefreshY);
        PetManagerY.instance.AddListenerOnPet(RefreshPet);

        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }

    public void OnDisable()
    {
        GunManager.instance.RemoveListenerOnGun(RefreshGun);
        RoleManager.instance.RemoveListener(RefreshY);
        PetManagerY.instance.RemoveListenerOnPet(RefreshPet);

        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    private void Init()
    {
        // A stored 0 means the normal game has never been started (OnClickStartGame stores 1), so
        // the guide finger is shown; otherwise the guide is ended.
        int firstPlay = PlayerUtils.GetInt(m_firstPlayTag, 0);
        if (firstPlay == 0)
        {
            m_guideManager.SetFingerPosWithoutSetAsLastSibling();
        }
        else
        {
            m_guideManager.SetEnd();
        }
        
        // The countdown runs only while GiftManager still has gift data left.
        if (GiftManager.instance.GetLeftGiftData().Count > 0)
        {
            m_isCountDown = true;
        }
        else
        {
            m_isCountDown = false;
        }

        if (IsChangeRoleIndex)
        {
            // If at least one MODEL_LEVEL item is owned, the manager chooses the index for this
            // panel; otherwise the index is reset to 1.
            if (ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count >= 1)
            {
                m_roleIndex = RoleManager.instance.GetRoleIndexUseForUIMainPanel();
            }
            else
            {
                RoleManager.instance.SetRoleIndex(1);
                m_roleIndex = RoleManager.instance.CurrentRoleIndex;
            }
        }
        else
        {
            m_roleIndex = RoleManager.instance.CurrentRoleIndex;
            // Restores the default so only the next Init after a false flag keeps the current
            // index.
            IsChangeRoleIndex = true;
        }
        RefreshY();
    }

    private void RefreshY()
    {
        Refresh(true);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="isModel">Is model.</param>
    private void Refresh(bool isPlayAnimation = false, bool isModel = true)
    {
        // A null attribute means the index is on the gift slot. That slot shows the gift panel and
        // its pay button instead of the role details.
        if (m_roleAttr == null)
        {
            MusicManager.instance.PlayRoleGift();
            m_giftPanel.SetActive(true);
            m_rolePanel.SetActive(false);

            // The pay button stays active only while the role gift has not been bought; the blank
            // strings are its two labels.
            m_unlockRoleGiftPay.init(GiftManager.instance.GiftDataDic[(int)ItemIDCustom.GIFT_ID_ROLE].m_payID, () => !GiftManager.instance.IsBuyRoleGift, " ", " ", TypeButtonPay.kPayCustom);
        }
        else
        {
            m_giftPanel.SetActive(false);
            m_rolePanel.SetActive(true);
            RefreshRoleInfo();
            RefreshGun();
            RefreshPet();
            RefreshButtonUnlock();
            RefreshButtonUpgrade();

            // When no limited gift is left, the countdown is stopped and its text hidden.
            if (!(GiftManager.instance.GetLeftGiftData().Count > 0))
            {
                m_isCountDown = false;
                m_countDownText.gameObject.SetActive(false);
            }
        }
        
        // OnItemUpgradeEvent passes false so an upgrade redraws the labels without reloading the
        // model.
        if (isModel)
        {
            RepeatRefreshRoleModel();
        }

        RefreshPlayerRankButton();
        RefreshNodes();
        RefreshLuckButton();
    }

    private void RefreshNodes()
    {
        // The indicator is 0-based, hence m_roleIndex - 1. Example: 4 roles with the gift unbought
        // gives 5 dots, and index 5 lights dot 4.
        m_postionPoint.init(m_roleIndex - 1, RoleManager.instance.getRoleCount() + (GiftManager.instance.IsBuyRoleGift ? 0 : 1));
    }

    private void RefreshGun()
    {
        RefreshGunImage();
        RefreshGunMark();
    }

    private void RefreshPet()
    {
        // The pet icon changes only when a pet is equipped; otherwise the old sprite is left in
        // place.
        if (PetManagerY.instance.GetIsEquipPet())
        {
            ImageUtil.SetSprite(m_petIcon, PetManagerY.instance.GetPetData(PetManagerY.EquippedPetItemID).CurrentSpriteName);
        }
    }

    private void RefreshGunMark()
    {
        // Item IDs below GUN_ID_ mean there is no recommended gun. All gun marks are shown only if
        // a gun is recommended and its mark is still set for this panel.
        if (PlayerManager.instance.GetRecommendGunItemID() >= (int)ItemIDCustom.GUN_ID_ && PlayerManager.instance.GetIsRecommendGunMark(PanelName))
        {
            for (int i = 0; i < m_gunMark.Length; i++)
            {
                m_gunMark[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < m_gunMark.Length; i++)
            {
                m_gunMark[i].SetActive(false);
            }
        }
    }

    private void RefreshGunImage()
    {
        // The main gun sprite is set only for a valid gun ID; otherwise the current sprite stays.
        if(GunManager.MainWeaponID >= (int)ItemIDCustom.GUN_ID_)
        {
            ImageUtil.SetSprite(m_mainGunImage, GunManager.instance.GetGunDataByItemID(GunManager.MainWeaponID).CurrentSpriteName);
        }

        // Both images are hidden first, so exactly one of the side gun image and the add mark ends
        // up visible.
        m_sideGunImage.gameObject.SetActive(false);
        m_addMarkImage.gameObject.SetActive(false);
        if (GunManager.SideWeaponID >= (int)ItemIDCustom.GUN_ID_)
        {
            m_sideGunImage.gameObject.SetActive(true);
            ImageUtil.SetSprite(m_sideGunImage, GunManager.instance.GetGunDataByItemID(GunManager.SideWeaponID).CurrentSpriteName);
        }
        else
        {
            m_addMarkImage.gameObject.SetActive(true);
        }
    }

    private void RefreshButtonUnlock()
    {
        // The unlock button stays active only while the role is not owned.
        m_buttonUnlock.init(m_roleAttr.getPayConfigIDUnlock(), () => !m_roleAttr.isGet()
            , m_stringUnlock, "", TypeButtonPay.kPayCustom);

    }
    private void RefreshButtonUpgrade()
    {
        if (m_roleAttr.isGet())
        {
            m_buttonUpgrade.gameObject.SetActive(true);
            // Upgrade pricing is chosen for the current level, and the last argument is the number
            // of levels left. Example: max 10 at level 7 passes 3.
            m_buttonUpgrade.init(m_roleAttr.getUpgradePayConfigID(GameHelper.getLevel(m_roleAttr))
                , () =>
                {
                    return !GameHelper.isMaxLevel(m_roleAttr);
                }
                , m_stringUpgrade, m_stringUpgradeMax
                , TypeButtonPay.kPayUpgrade, m_roleAttr.getMaxLevel() - GameHelper.getLevel(m_roleAttr));
        }
        else
        {
            m_buttonUpgrade.gameObject.SetActive(false);
        }
        m_mainGunButton.SetActive(true);
        m_sideGunButton.SetActive(true);
        m_petButton.SetActive(true);

    }
    
    public void RefreshRoleInfo()
    {
        // The star bar never shows less than the role's minimum level, even when the item level is
        // lower. This needs a non-null m_roleAttr, so it is only called on a real role.
        m_roleBlood.init(Mathf.Max(m_roleAttr.getMinLevel(), m_roleItem.Level));//设置血条
        m_labelName.text = m_roleItem.name;
        m_descriptionOfRoleText.text = m_roleAttr.Iitem.description;
        ImageUtil.SetSprite(m_headLogo, m_roleAttr.smallLogo);
        ImageUtil.SetSprite(m_rankImage, m_roleAttr.gradeSpriteName);
    }
    private void RefreshCountDown()
    {
        int countDownTime = (int)GiftManager.instance.GetCurrentCountDownTick();
        // Formats the remaining seconds as mm:ss with zero padding. Example: 125 gives 2 minutes
        // and 5 seconds, shown as "02:05". Minutes are not capped, so 6000 seconds shows "100:00".
        int min = countDownTime / 60;
        int sec = countDownTime % 60;
        string showString = "";
        showString += (min >= 10) ? string.Format("{0}:", min) : string.Format("0{0}:", min);
        showString += (sec >= 10) ? string.Format("{0}", sec) : string.Format("0{0}", sec);

        m_countDownText.text = showString;
    }

    private void RefreshLuckButton()
    {
        //幸运商店
        int giftCount = GiftManager.instance.GetLeftGiftData().Count;
        // A locked VIP counts as one more offer, so the button stays while a gift or the VIP offer
        // is available.
        int vipCount = VIPManagerY.instance.GetIsUnlock()? 0 : 1;

        int totalCount = giftCount + vipCount;

        // This method only hides the button when no offers remain; it never sets it active.
        if (totalCount <= 0) m_luckyButton.SetActive(false);
    }

    private void RefreshPlayerRankButton()
    {
        if (PlayerManager.instance.GetIsMaxLevel())
        {
            m_playerRankUpgradeMark.SetActive(false);
        }
        else
        {
            m_playerRankUpgradeMark.SetActive(true);
        }
    }

    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent ev = (ItemUpgradeEvent)evt;
        // Only an upgrade of the role on screen triggers a redraw, and the rank mark is refreshed
        // for any upgrade.
        if (m_roleItem != null && (int)ev.itemId == m_roleItem.itemId)
        {
            Refresh(false, false);
        }
        RefreshPlayerRankButton();
    }

    public void OnItemCountChangeEvent(object sender, GameEvent ge)
    {
        ItemCountChangeEvent evt = ge as ItemCountChangeEvent;

        RefreshLuckButton();
        if (!(GiftManager.instance.GetLeftGiftData().Count > 0))
        {
            m_isCountDown = false;
            m_countDownText.gameObject.SetActive(false);
        }
    }



    public void OnClose()
    {
        // Closing hides this panel and the model view, then returns to model selection.
        UIManager.instance.HidePanel(c_name);
        UIModelShow.Hide();
        SelectModelUI.Show();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name);
    }
    
    public void ResetToUnlockedRole()
    {
        // Jumps back to index 1 and syncs RoleManager before redrawing.
        m_roleIndex = 1;
        RoleManager.instance.SetRoleIndex(m_roleIndex);
        Refresh(true);
        m_roleInfoAnimation.DORestart();
    }
    
    public void OnClickPreviousRole()
    {
        int roleCount = (RoleManager.instance.getRoleCount() + (GiftManager.instance.IsBuyRoleGift ? 0 : 1));
        // Steps back with wrap-around on the 1-based index. Example: count 5 and index 1 gives
        // (1-2+5)%5+1 = 5; index 3 gives 2. Adding roleCount keeps the left operand of %
        // non-negative.
        m_roleIndex = (m_roleIndex - 1 - 1 + roleCount) % roleCount + 1;
        RoleManager.instance.SetRoleIndex(m_roleIndex);

        MusicManager.instance.PlayChangePage();


        Refresh(true);
        // Refresh has already applied the new index, so a null attribute here means the gift slot
        // was reached and its intro animations are replayed.
        if (m_roleAttr == null)
        {
            for (int i = 0; i < m_roleGiftAnimation.Length; i++)
            {
                m_roleGiftAnimation[i].DORestart();
            }
        }
        m_roleInfoAnimation.DORestart();


    }

    public void OnClickNextRole()
    {
        int roleCount = (RoleManager.instance.getRoleCount() + (GiftManager.instance.IsBuyRoleGift ? 0 : 1));
        // Steps forward with wrap-around. Example: count 5 and index 5 gives 5%5+1 = 1; index 2
        // gives 3.
        m_roleIndex = m_roleIndex % roleCount + 1;
        RoleManager.instance.SetRoleIndex(m_roleIndex);

        Refresh(true);


        if (m_roleAttr == null)
        {
            for (int i = 0; i < m_roleGiftAnimation.Length; i++)
            {
                m_roleGiftAnimation[i].DORestart();
            }
        }
        m_roleInfoAnimation.DORestart();

    }

    public void OnClickMainGun()
    {
        GunManager.instance.SetGunPos(0);
        JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "武器界面", "主武器按钮");

        GunMainPage.Show(0);
        Hide();
    }

    public void OnClickSideGun()
    {
        JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "武器界面", "副武器按钮");

        int gunOrder = 0;
        if (PlayerManager.instance.GetRecommendGunItemID() >= (int)ItemIDCustom.GUN_ID_)
        {
            // Opening the side weapon page clears this panel's recommend mark.
            if (PlayerManager.instance.GetIsRecommendGunMark(PanelName))//判断是否有新解锁副武器
            {
                gunOrder = Mathf.Max(GunManager.instance.GetGunOrderByItemID(PlayerManager.instance.GetRecommendGunItemID()), 0);
                PlayerManager.instance.ResetRecommendGunMark(PanelName);
            }
        }
        else
        {
            gunOrder = Mathf.Max(GunManager.instance.GetGunOrderByItemID(GunManager.SideWeaponID), 0);
        }
        // Position 1 selects the side weapon slot, and 0 in OnClickMainGun the main weapon slot.
        GunManager.instance.SetGunPos(1);
        GunMainPage.Show(1);
        Hide();
    }

    public void OnClickPet()
    {
        JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "宠物界面", "");
        PetMainPage.Show();
        Hide();
    }

    public void OnClickPlayerRankUpgrade()
    {
        JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "军阶界面", "");
        PlayerRankPanel.Show(PayPosCustom.kPayDefaultPos);
    }

    public void RepeatRefreshRoleModel()
    {
        // No gun item is passed, so the model is always built from the role alone, or empty on the
        // gift slot.
        Item gunItem = null;
        //判断是否已解锁人物，如果未解锁，请选择大礼包
        if (m_roleAttr == null)
        {
            m_model.init(null, null);
        }
        else
        {
            m_model.init(m_roleAttr.Iitem, gunItem);
        }
    }

    /// <summary>
    /// 看看是否可以开始关卡
    /// </summary>
    public void OnClickStartGame()
    {
        JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "准备界面", "普通模式按钮");

        // Mode 0 is the normal mode; OnClickUnlimitedLevel stores 1 for the endless mode.
        GameDataManager.setVal(G_DataType.ModeID, 0);

        // Stores the first-play flag, so later Init calls end the guide instead of showing the
        // finger.
        PlayerUtils.Save(m_firstPlayTag, 1);

        // Only an owned role can start; otherwise the unlock tip is shown. m_roleAttr is
        // dereferenced here, so this expects a real role index.
        if (m_roleAttr.Iitem.Count > 0)
        {
            LevelManager.instance.SetLevelMode(GameModel.BattleField);
            Refresh(true);
            UIModelShow.instance.MoveToLeft();
            PrepareGame.Show();
            Hide();
        }
        else
        {
            RoleUnlockTipPanel.Show();
        }

    }

    public void OnClickUnlimitedLevel()
    {
        JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "准备界面", "无尽挑战按钮");

        GameDataManager.setVal(G_DataType.ModeID, 1);
        if (m_roleAttr.Iitem.Count > 0)
        {
            LevelManager.instance.SetLevelMode(GameModel.Unlimited);
            Refresh(true);
            UIModelShow.instance.MoveToLeft();
            PrepareGame.Show();
            Hide();
        }
        else
        {
            RoleUnlockTipPanel.Show();
        }

    }

    /// <summary>
    /// Purchase callback: on success the game starts straight away, and on failure the stored index
    /// falls back to 1 and the panel redraws.
    /// </summary>
    void OnBuyRole(bool state)
    {
        if (state)
        {
            OnClickStartGame();
        }
        else
        {
            RoleManager.instance.SetRoleIndex(1);
            Refresh(true);
        }
    }
    void SaveRoleUIData()
    {
        // Writes the shown role's item ID as the current role, then saves the game data.
        RoleManager.instance.ICurrentID = m_roleAttr.Iitem.itemId;
        DataController.instance.SaveGameData();
    }
    bool CheckRoleModel(int mCurRoleID)
    {
        Item _itemRole = ItemManager.instance.GetItem(mCurRoleID);
        RoleAttr _roleAttr = RoleManager.instance.getRoleAttr(mCurRoleID);
        // Only items tagged "role" are checked for a model. A missing model shows a notice and
        // returns false, so the caller should not go on.
        if (_itemRole.tag == "role" && !GameModelHelper.getGameModelHelperByItemIDStart(ItemIDCustom.ROLE_ID_JIA).HasModel(_roleAttr.itemID))
        {
            ZPStudio.Logger.Error("提示下载人物");
            NoticeUI.Show(_itemRole.name + "还未到场，是否通知" + _itemRole.name + "参加?", OnConfirmDownloadRoleCallBack);
            return false;
        }
        else return true;
    }
    private void OnConfirmDownloadRoleCallBack(bool result)
    {
        if (result)
        {
        }
    }

    public void OnClickUnlock()
    {
        if (!m_roleAttr.isGet())
        {
            GameHelper.dealPay(m_roleAttr, DealReason.Unlock, PayPosCustom.kPayDefaultPos, null);
        }
    }
    
    public void OnClickUpgrade()
    {
        if (GameHelper.isMaxLevel(m_roleAttr)) return;
        JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "人物升级界面", m_roleIndex.ToString());
        RoleUpgrade.Show();
        Hide();
    }

    public void OnClickVIPButton()
    {
        #region VIP

        int giftCount = GiftManager.instance.GetLeftGiftData().Count;
        int vipCount = VIPManagerY.instance.GetIsUnlock() ? 0 : 1;

        int totalCount = giftCount + vipCount;

        // Nothing happens when there is no gift left and VIP is already unlocked.
        if (totalCount <= 0) return;

        //免费刷新功能
        if (PlayerUtils.GetInt(m_rewardGetTimesTag, 0) < m_rewardGetMaxTimes)
        {
            int rewardTag = PlayerUtils.GetInt(m_rewardTag, 0);
            // The stored counter cycles 1..4. Example: 0 becomes 1 (reward shown), then 2, 3, 4,
            // and then 5 wraps to 1 (reward again). While under the times limit, the first click
            // and every fourth click after it show the free reward panel.
            if (++rewardTag >= 5)
            {
                rewardTag = 1;
            }
            PlayerUtils.Save(m_rewardTag, rewardTag);
            if (rewardTag == 1)
            {
                JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "免费领取界面", "幸运奖励按钮");
                RewardPanel.Show();
                return;
            }
        }

        if (totalCount > 0)
        {
            // Random.Range with ints excludes the upper bound, so a gift is chosen with chance
            // giftCount/totalCount. Example: 2 gifts and locked VIP give values 0–2, where 0 and 1
            // open a gift and 2 opens VIP.
            if (Random.Range(0, totalCount) < giftCount)
            {
                GiftManager.instance.RandomGiftPanel("选人界面", PayPosCustom.kPayConsumeHallStore, "幸运奖励按钮");
            }
            else
            {
                JoymengManager.instance.logSender.SendPageLog(true, "选人界面", "VIP界面", "幸运奖励按钮");
                VIPPanel.Show(PayPosCustom.kPayDefaultPos);
            }
        }

        #endregion VIP
    }



    public void OnClickBuyVIP()
    {
        // An owned VIP item shows a tip instead of starting a second purchase.
        if (VIPManagerY.instance.Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已开通");
        }
        else PayTools.BuyItem((int)ItemIDCustom.VIP_ID, VIPManagerY.instance.vipData.m_payID, 1, PayPosCustom.kPayDefaultPos, OnBuyVIP);
    }

    void OnBuyVIP(bool state)
    {
        if (state)
        {
            VIPManagerY.instance.UnlockVIP();
        }
    }

    public void OnClickBuyRoleGift()
    {
        // A purchase starts only when the gift flag is unset and no gift item is held; otherwise
        // the already-unlocked tip is shown.
        if (!GiftManager.instance.IsBuyRoleGift && ItemManager.instance.GetItem((int)ItemIDCustom.GIFT_ID_ROLE).Count <= 0)
            PayTools.BuyItem((int)ItemIDCustom.GIFT_ID_ROLE,
                           GiftManager.instance.GiftDataDic[(int)ItemIDCustom.GIFT_ID_ROLE].m_payID,
                           1,
                           PayPosCustom.kPayDefaultPos,
                           OnBuyGift);
        else
        {
            UIManager.instance.showAlertTip("已解锁人物大礼包");
        }
    }
    
    #region 购买人物大礼包的相关
    public void OnClickStartAtRoleGiftPanel()
    {
        // With no gift item held this starts the purchase, otherwise the normal game.
        if (!(ItemManager.instance.GetItem((int)ItemIDCustom.GIFT_ID_ROLE).Count > 0))
        {
            OnClickBuyRoleGift();
        }
        else
        {
            OnClickStartGame();
        }
    }

    public void OnClikStartClassicAtRoleGiftPanel()
    {
        if (!(ItemManager.instance.GetItem((int)ItemIDCustom.GIFT_ID_ROLE).Count > 0))
        {
            OnClickBuyRoleGift();
        }
        else
        {
            OnClickStartGame();
        }
        
    }

    void OnBuyGift(bool state)
    {
        if (state)
        {
            UIManager.instance.showAlertTip(m_stringBuyGiftSucess);

            GiftManager.instance.UnLockRoleGift();
            // After unlocking, the selection jumps to the last index in the 1..count range; once
            // the gift is bought, that range has no extra gift slot.
            RoleManager.instance.SetRoleIndex(RoleManager.instance.getRoleCount());
            m_roleIndex = RoleManager.instance.getRoleCount();
            m_textOnGiftButton.text = "已购买";
            // Re-initialising with the now-true bought flag makes the gift pay button inactive.
            m_unlockRoleGiftPay.init(GiftManager.instance.GiftDataDic[(int)ItemIDCustom.GIFT_ID_ROLE].m_payID, () => !GiftManager.instance.IsBuyRoleGift, " ", " ", TypeButtonPay.kPayCustom);
        }
    }

    #endregion 购买人物大礼包的相关

    public void OnClickTimeGift()
    {
        // Opens a random gift panel under the hall time-gift pay position.
        GiftManager.instance.RandomGiftPanel("选人界面", PayPosCustom.kPayConsumeHallTimeGift, "限时奖励按钮");
    }
}
