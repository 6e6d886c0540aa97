/*
 * Runs the weapon screen, which shows one gun at a time or, in a gift slot, a gift offer. Show
 * records the requested slot, and Init subscribes Refresh to gun and player-rank changes, lets
 * GunManager pick the current index and redraws; OnDisable removes both subscriptions. Refresh
 * reads the current GunData, caches its current and next-level stats in private fields, then calls
 * a fixed series of Refresh* methods that read those fields to toggle buttons and fill texts and
 * bars. Button handlers start purchases through PayTools or change the equipped gun or index on
 * GunManager. None of them calls Refresh directly, so redrawing depends on the listeners added in
 * Init.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GunMainPage : MonoBehaviour
{
    /// <summary>
    /// Z offset handed to GameHelper.MovePanelZ each time Show opens the panel.
    /// </summary>
    public float m_uiDeapth = -1000;

    /// <summary>
    /// Key under which UIManager shows and hides this panel; Show and Hide both use it.
    /// </summary>
    private const string m_name = "YGunMainPage";

    /// <summary>
    /// Purchase position passed to every PayTools call and to PlayerRankPanel.Show from this page.
    /// </summary>
    private const PayPosCustom m_payPos = PayPosCustom.YGunMainPage_PayFromItemIcon;
    /// <summary>
    /// Set in Awake; the static Show, Hide and MapUIToGunMainPage dereference it, so Awake must
    /// have run before any of them is called.
    /// </summary>
    public static GunMainPage instance;

    public GameObject m_gunPanel;
    public GameObject m_giftPanel;
    public ButtonPayConfig m_unlockGiftPay;
    public ButtonPayConfig m_payUpgradeToSpecifiedLevel;
    public ButtonPayConfig m_payUpgradeToMax;
    public Text m_textOnGiftButton;

    public GameObject m_gunState;

    public UIModelHelper m_gunModelHelper;

    public Image m_gunleftTopImage;
    public Image m_gunRightTopImage;

    public Image[] m_currentStateRank;
    public Image[] m_nextStateRank;

    public GameObject m_gunInfoPanel;
    public Image[] m_gunInfoPanelRank;
    public Text m_gunInfoPanelIntroduceText;
    public Text m_gunInfoPanelNameText;
    public Text m_gunInfoPanelPowerText;
    public GameObject m_upgradeToSpecifiedLevelButton;
    public GameObject m_upgradeToMaxLevelButton;
    public GameObject m_equipButton;
    public GameObject m_roleToEquipButton;
    public GameObject m_roleRankToUpgradeButton;


    public GameObject m_alreadyEquipMark;
    public Text m_textOnAlreadyEquipMark;
    public Text m_textOnCanEquipMark;
    public GameObject m_gunPosImage;
    public Text m_textOnGunPosImage;

    public Image m_skillIcon;

    public GameObject m_upgradeProgressBar;
    public GameObject m_barOnUpgradeProgressBar;
    public Text m_upgradeProgressText;

    public GameObject m_unlockButton;
    public ButtonPayConfig m_unlockButtonPay;

    public GameObject m_upgradeButton;
    public GameObject m_maxLevelButton;
    public ButtonPayConfig buttonUpgradeRole;

    public Text m_degreePreText;
    public Text m_degreeAftText;

    /// <summary>
    /// Default label texts; as public serialized fields they can be overridden in the inspector.
    /// </summary>
    public string m_stringUpgradeToSpecialLevel = "进阶";
    public string m_stringUpgrade;
    public string m_stringUpgradeMax;
   
    public string m_stringSetAsMainWeapon = "已设为主武器";
    public string m_stringSetAsSideWeapon = "已设为副武器";
    public string m_stringDegree = "等级";
    public string m_stringUnlock = "购  买";
    public string m_stringUnlockGift = "立即购买";

    public DataCompare m_damageCompare;
    public DataCompare m_firingRateCompare;
    public DataCompare m_accurateCompare;


    public GameObject m_upgradePanel;
    public GameObject m_upgradeToMaxMark;
    public GameObject m_upgradeAftPanel;
    public Text m_upgradePanelBeforeName;
    public Text m_upgradePanelBeforePower;
    public Text m_upgradePanelAfterName;
    public Text m_upgradePanelAfterPower;
    public GameObject m_upgradePanelBeforeDamageBar;
    public GameObject m_upgradePanelBeforeFiringRateBar;
    public GameObject m_upgradePanelBeforeAccurateBar;
    public GameObject m_greenArrow;
    public Text m_upgradePanelBeforeDamageText;
    public Text m_upgradePanelBeforeFiringRateText;
    public Text m_upgradePanelBeforeAccurateText;

    public float m_upgradePanelDamageBarLength = 180f;

    public DataCompare m_upgradePanelDamageCompare;
    public DataCompare m_upgradePanelFiringRateCompare;
    public DataCompare m_upgradePanelAccurateComopare;

    public UIPositionPoint m_pointList;

    public float m_upGunModelYPos;
    public float m_downGunModelYPos;

    public Transform m_upgradeEffectParent;
    public GameObject m_upgradeEffect;
    public float m_upgradeEffectDisappearTime = 1f;

    /// <summary>
    /// Null when GunManager's current index has no gun data; Refresh then shows the gift panel
    /// instead of the gun panel.
    /// </summary>
    private GunData m_gunData;
    /// <summary>
    /// Weapon slot: 0 is the main weapon and 1 the side weapon; values of 0 or less count as main
    /// in RefreshGunInfoPanel. Show sets it, and every Refresh that finds gun data overwrites it
    /// from GunManager.GunPosID.
    /// </summary>
    private int m_gunPos;

    void Awake()
    {
        instance = this;
        // Drag and release on the page's root object drive the swipe handlers below.
        EventTriggerListener.Get(this.gameObject).onDrag = OnDragHandler;
        EventTriggerListener.Get(this.gameObject).onUp = OnUpHandler;
    }

    // 拖拽滑动
    private bool m_isChangeIndex = false;
    /// <summary>
    /// Moves to a neighbouring gun once per press: the first drag event whose delta is longer than
    /// 0.5 switches the gun, and m_isChangeIndex then blocks later drag events until OnUpHandler
    /// clears it.
    /// </summary>
    void OnDragHandler(UnityEngine.EventSystems.PointerEventData ped)
    {
        if (m_isChangeIndex) return;
        if (ped.delta.magnitude > 0.5f)
        {
            m_isChangeIndex = true;
            // A rightward drag (positive x) goes to the next gun; any other direction, including
            // purely vertical drags, goes to the previous one.
            if (ped.delta.x > 0)
            {
                OnClickNext();
            }
            else
            {
                OnClickPrevious();
            }
        }
    }

    void OnUpHandler(UnityEngine.EventSystems.PointerEventData ped)
    {
        // Releasing the pointer re-arms the swipe, so each press changes the gun at most once.
        m_isChangeIndex = false;
    }

    void OnDisable()
    {
        // Undoes the two subscriptions made in Init so a hidden page stops redrawing on gun or
        // rank changes.
        GunManager.instance.RemoveListenerOnGun(Refresh);
        PlayerManager.instance.RemoveListenerOnPlayerRank(Refresh);
    }

    /// <summary>
    /// 显示枪界面
    /// </summary>
    /// <param name="pos">哪个枪位（0：主武器，1：副武器）</param>
    public static void Show(int pos)
    {
        // The panel is shown and positioned first; m_gunPos is set next so Init's Refresh can read
        // it.
        GameHelper.ShowPanelExpand(UIManager.instance, m_name);
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDeapth);
        instance.m_gunPos = pos;
        instance.Init();
    }

    void Init()
    {
        // Every Show runs Init, so these subscriptions are added each time the page opens and are
        // removed again only in OnDisable.
        GunManager.instance.AddListenerOnGun(Refresh);
        PlayerManager.instance.AddListenerOnPlayerRank(Refresh);
        // GunManager chooses the current index before the first Refresh reads GetCurrentGunData.
        GunManager.instance.SetGunIndexRandomlyByIsGet();
        Refresh();
    }

    /// <summary>
    /// Updates the 3D model and the two corner images: with no gun data the model helper is cleared
    /// with null, otherwise it shows the gun, its effect state, a height and the level sprites.
    /// </summary>
    private void RefreshModel()
    {
        if (m_gunData == null)
        {
            m_gunModelHelper.init(null, false);
        }
        else
        {
            m_gunModelHelper.init(m_gunData.Iitem, false);
			m_gunModelHelper.SetGunEffect(GetGunEffectState());
            Vector3 model_gunLocalPosition = m_gunModelHelper.transform.localPosition;
            // An owned gun still below its specified level sits at the lower height; owned guns at
            // or above it, and guns not owned (Count 0), use the upper height.
            if (m_gunData.Iitem.Count > 0 && 
                m_gunData.Iitem.Level < m_gunData.m_spcifiedLevel)
            {
                model_gunLocalPosition.y = m_downGunModelYPos;
            }
            else
            {
                model_gunLocalPosition.y = m_upGunModelYPos;
            }
            // The height goes through AutoFloating.ResetOriginalPos so the floating motion centres
            // on the new y; the model helper's transform must carry an AutoFloating component or
            // this line throws.
            m_gunModelHelper.transform.GetComponent<AutoFloating>().ResetOriginalPos(model_gunLocalPosition);

            // Levels are 1-based while m_spriteName is 0-based: the left image shows the current
            // level's sprite and the right one the specified level's sprite.
            ImageUtil.SetSprite(m_gunleftTopImage, m_gunData.m_spriteName[m_gunData.Iitem.Level - 1]);
            ImageUtil.SetSprite(m_gunRightTopImage, m_gunData.m_spriteName[m_gunData.m_spcifiedLevel - 1]);
        }
    }

    private bool m_isMapToThisPanel = false;
    /// <summary>
    /// Opens the page like Show and then sets m_isMapToThisPanel, which makes OnClose call
    /// OpenRecommendGunSwitch instead of the normal back navigation.
    /// </summary>
    public static void MapUIToGunMainPage(int pos)
    {
        Show(pos);
        instance.m_isMapToThisPanel = true;
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name);
    }

    void Refresh()
    {
        m_gunData = GunManager.instance.GetCurrentGunData();


        if (m_gunData != null)
        {
            // Current-level stats use index Level-1, capped at maxLevel-1 so it stays in the
            // per-level arrays; with maxLevel 5 and Level 5 the index is 4.
            m_currentAccurate = m_gunData.m_CRI[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level - 1)];
        	m_currentDamage = m_gunData.m_damage[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level - 1)];
        	m_currentFiringRate = m_gunData.m_firingRate[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level - 1)];
            m_currentPower = m_gunData.m_power[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level - 1)];

            // These per-step tables are capped at maxLevel-2, the last upgrade step; with maxLevel
            // 5 a gun at Level 4 or 5 both read index 3, so a maxed gun keeps the last step's
            // rank, pay ID and count.
            m_currentUpgradeRoleRank = m_gunData.m_roleRankToUpgradeGun[Mathf.Min(m_gunData.m_maxLevel - 2, m_gunData.Iitem.Level - 1)];
            m_currentUpgradePayID = m_gunData.m_upgradePayID[Mathf.Min(m_gunData.m_maxLevel - 2, m_gunData.Iitem.Level - 1)];
            m_currentNeedUpgradeTimes = m_gunData.m_upgradeTimes[Mathf.Min(m_gunData.m_maxLevel - 2, m_gunData.Iitem.Level - 1)];

            // Next-level stats use index Level, capped at maxLevel-1; at max level they equal the
            // current values, so the power text shows a +(0) gain.
            m_afterAccurate = m_gunData.m_CRI[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level)];
            m_afterDmage = m_gunData.m_damage[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level)];
            m_afterFiringRate = m_gunData.m_firingRate[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level)];
            m_afterPower = m_gunData.m_power[Mathf.Min(m_gunData.m_maxLevel - 1, m_gunData.Iitem.Level)];

            m_afterUpgradeRoleRank = m_gunData.m_roleRankToUpgradeGun[Mathf.Min(m_gunData.m_maxLevel - 2, m_gunData.Iitem.Level)];

            // The slot is taken from GunManager here, so the value passed to Show only lasts until
            // the first Refresh that finds a gun.
            m_gunPos = GunManager.instance.GunPosID;
        }

        
        if (m_gunData == null)
        {
            // No gun data: this index is the gift slot, so the gift sound plays and the gift panel
            // replaces the gun panel.
            MusicManager.instance.PlayGunGift();
            m_giftPanel.SetActive(true);
            // Once the gift is bought its pay button is hidden; otherwise the button is bound to
            // gift 1140's pay ID with a predicate that always allows paying.
            if (GiftManager.instance.IsBuyGunGift)
            {
                m_unlockGiftPay.gameObject.SetActive(false);
            }
            else
            {
                m_unlockGiftPay.init(GiftManager.instance.GiftDataDic[1140].m_payID, () => true, m_stringUnlockGift);

            }

            m_gunPanel.SetActive(false);
        }
        else
        {
            // 进枪面板
            m_gunPanel.SetActive(true);

            m_giftPanel.SetActive(false);

            // All of these read the fields cached above, so they must run after that block; they
            // run only when m_gunData is not null.
            RefreshMainOrSide();
            RefreshTopRank();
            RefreshGreenArrow();
            RefreshGunInfoPanel();
            RefreshUpgradeProgress();
            RefreshUnlockButton();
            RefreshEquipButton();
            RefreshUpgradeButton();
            RefreshUpgradePanel();
            RefreshRoleEquipButton();
            RefreshRoleUpgradeButton();
            RefreshPlayerRankUpgradeButton();

        }

        // Page dots and the model are updated in both branches; each of them handles a null
        // m_gunData itself.
        RefreshPoint();
        RefreshModel();
    }

    /// <summary>
    /// Shows the slot badge with the main or side marker only when this gun is owned and is the
    /// current main or side weapon; an unowned gun whose ID matches still gets no badge.
    /// </summary>
    private void RefreshMainOrSide()
    {
        int mainWeaponID = GunManager.MainWeaponID;
        int sideWeaponID = GunManager.SideWeaponID;

        m_gunPosImage.SetActive(true);

        if (m_gunData != null)
        {
            if (mainWeaponID == m_gunData.m_itemID && m_gunData.Iitem.Count>0)
            {
                m_textOnGunPosImage.text = "主";
            }
            else if (sideWeaponID == m_gunData.m_itemID && m_gunData.Iitem.Count > 0)
            {
                m_textOnGunPosImage.text = "副";
            }
            else
            {
                m_gunPosImage.SetActive(false);
            }
        }
        else
        {
            m_gunPosImage.SetActive(false);
        }
    }

    private void RefreshPoint()
    {
        // Total dots are GunCount plus one gift slot while the gift is unbought, the same total
        // OnClickPrevious and OnClickNext use for wrapping.
        m_pointList.init(GunManager.instance.CurrentGunNum, GunManager.instance.GunCount+(GiftManager.instance.IsBuyGunGift? 0:1));
    }

    /// <summary>
    /// Shows the current and target rank rows only for an owned gun below its specified level, then
    /// updates the two upgrade shortcut buttons.
    /// </summary>
    private void RefreshTopRank()
    {
        if (m_gunData == null)
        {
            m_gunState.SetActive(false);
        }
        else
        {
            // Hidden here and decided again in RefreshUpgradeToSpecifiedLevelOrToMaxLevel at the
            // end of this branch.
            m_upgradeToMaxLevelButton.SetActive(false);
            if (m_gunData.Iitem.Count <= 0 || m_gunData.Iitem.Level >= m_gunData.m_spcifiedLevel)
            {
                m_gunState.SetActive(false);
            }
            else
            {
                m_gunState.SetActive(true);
                int level = m_gunData.Iitem.Level;

                // A rank is a string where each character maps to one rank sprite; extra images
                // are hidden, so a 2-character rank on 5 images shows 2 and hides 3.
                string rank = m_gunData.m_rank[level - 1];
                for (int i = 0; i < m_currentStateRank.Length; i++)
                {
                    if (i < rank.Length)
                    {
                        m_currentStateRank[i].gameObject.SetActive(true);
                        ImageUtil.SetSprite(m_currentStateRank[i], ImageShareManager.instance.GetRankSpriteName(rank[i]));
                    }
                    else
                    {
                        m_currentStateRank[i].gameObject.SetActive(false);
                    }
                }

                if (m_gunData.Iitem.Level < m_gunData.m_spcifiedLevel)
                {
                    // The target row shows the rank of the specified level.
                    rank = m_gunData.m_rank[m_gunData.m_spcifiedLevel - 1];
                }
                else
                {
                    rank = m_gunData.m_rank[m_gunData.m_maxLevel - 1];
                }
                for (int i = 0; i < m_nextStateRank.Length; i++)
                {
                    if (i < rank.Length)
                    {
                        m_nextStateRank[i].gameObject.SetActive(true);
                        ImageUtil.SetSprite(m_nextStateRank[i], ImageShareManager.instance.GetRankSpriteName(rank[i]));
                    }
                    else
                    {
                        m_nextStateRank[i].gameObject.SetActive(false);
                    }
                }
            }

            RefreshUpgradeToSpecifiedLevelOrToMaxLevel();
        }

    }
    /// <summary>
    /// 刷新升级到升级点或者到max的按扭
    /// </summary>
    void RefreshUpgradeToSpecifiedLevelOrToMaxLevel()
    {
        // Both buttons start hidden and at most one is turned on: owned and below the specified
        // level gives the specified-level button, at or above it but below max gives the max
        // button, and unowned or maxed guns get neither.
        m_upgradeToSpecifiedLevelButton.SetActive(false);
        m_upgradeToMaxLevelButton.SetActive(false);

        if (m_gunData.Iitem.Count > 0)
        {
            int level = m_gunData.Iitem.Level;
            if (level < m_gunData.m_spcifiedLevel)
            {
                m_upgradeToSpecifiedLevelButton.SetActive(true);
                m_payUpgradeToSpecifiedLevel.init(m_gunData.m_upgradeToSpecifideLevelPayID, () => true);
            }
            else if (level >= m_gunData.m_spcifiedLevel && level < m_gunData.m_maxLevel)
            {
                m_upgradeToMaxLevelButton.SetActive(true);
                m_payUpgradeToMax.init(m_gunData.m_upgradeToMaxPayID, () => true);
            }
        }
    }

    /// <summary>
    /// Stat cache filled by Refresh from the current GunData and read by the Refresh* methods,
    /// OnClickUpgrade and UpgradeOnce; values are only as fresh as the last Refresh.
    /// </summary>
    private int m_currentDamage;
    private int m_afterDmage;
    private int m_currentFiringRate;
    private int m_afterFiringRate;
    private int m_currentAccurate;
    private int m_afterAccurate;
    private int m_currentPower;
    private int m_afterPower;
    private int m_currentUpgradeRoleRank;
    /// <summary>
    /// Pay ID of the current single upgrade step, bound to buttonUpgradeRole in
    /// RefreshUpgradeButton.
    /// </summary>
    private int m_currentUpgradePayID;

    private int m_afterUpgradeRoleRank;

    /// <summary>
    /// Single upgrades needed to finish the current step; UpgradeOnce compares its counter against
    /// it.
    /// </summary>
    private int m_currentNeedUpgradeTimes;


    /// <summary>
    /// Fills the info panel, shown only for a gun that is not owned; it compares the gun currently
    /// in this slot with this gun at max level.
    /// </summary>
    void RefreshGunInfoPanel()
    {
        if (m_gunData != null && m_gunData.Iitem.Count <= 0)
        {
            m_gunInfoPanel.SetActive(true);
            m_gunInfoPanelNameText.text = m_gunData.m_name;

            int preDamage = 0;
            int preFiringRate = 0;
            int preAccurate = 0;

            int damage = 0;
            int firingRate = 0;
            int accurate = 0;

            int curPower = 0;

            int weaponItemID = -1;

            // The weapon compared against is the one in the slot this page is editing.
            if (m_gunPos <= 0)
                weaponItemID = GunManager.instance.GetMainWeaponItemID();
            else
                weaponItemID = GunManager.instance.GetSideWeaponItemID();
            // Only item IDs of 1100 or more are looked up; smaller IDs leave the compared values
            // and power at zero.
            if (weaponItemID >= 1100)
            {
                GunData data = GunManager.instance.GetGunDataByItemID(weaponItemID);
                curPower = data.m_power[data.Iitem.Level - 1];
                preDamage = data.m_damage[data.Iitem.Level - 1];
                preFiringRate = data.m_firingRate[data.Iitem.Level - 1];
                preAccurate = data.m_CRI[data.Iitem.Level - 1];
            }


            // This gun's side of the comparison always uses its max-level values, not its current
            // level.
            damage = m_gunData.m_damage[m_gunData.m_maxLevel - 1];
            firingRate = m_gunData.m_firingRate[m_gunData.m_maxLevel - 1];
            accurate = m_gunData.m_CRI[m_gunData.m_maxLevel - 1];


            // The third argument is the scale cap: 300 for damage and firing rate, 38 for
            // accuracy, the same caps RefreshUpgradePanel uses for its bars.
            m_damageCompare.Init(preDamage, damage, 300);
            m_firingRateCompare.Init(preFiringRate, firingRate, 300);
            m_accurateCompare.Init(preAccurate, accurate, 38);

            // Shows the slotted gun's power plus how much this gun at its current level would add,
            // with losses shown as +(0).
            m_gunInfoPanelPowerText.text = NumCompareToClolrString(curPower, m_gunData.m_power[m_gunData.Iitem.Level - 1]);
            m_gunInfoPanelIntroduceText.text = m_gunData.m_introduce;

            string rank = m_gunData.m_rank[m_gunData.Iitem.Level - 1];
            for (int i = 0; i < m_gunInfoPanelRank.Length; i++)
            {
                if (i < rank.Length)
                {
                    m_gunInfoPanelRank[i].gameObject.SetActive(true);
                    ImageUtil.SetSprite(m_gunInfoPanelRank[i], ImageShareManager.instance.GetRankSpriteName(rank[i]));
                }
                else
                {
                    m_gunInfoPanelRank[i].gameObject.SetActive(false);
                }
            }

        }
        else
            m_gunInfoPanel.SetActive(false);

    }

    /// <summary>
    /// Shows the progress bar for an owned gun below max level; it is hidden in all other cases.
    /// </summary>
    void RefreshUpgradeProgress()
    {
        if (m_gunData == null)
        {
            m_upgradeProgressBar.SetActive(false);
        }
        else
        {
            m_upgradeProgressBar.SetActive(false);
            if (m_gunData.Iitem.Count > 0 && m_gunData.Iitem.Level < m_gunData.m_maxLevel)
            {
                m_upgradeProgressBar.SetActive(true);

                // Counter of single upgrades already bought on this step, compared with the count
                // the step requires.
                int needUpgradeTimes = GunManager.GetGunUpgradeTimes(m_gunData.Iitem.itemId);

                int curNeedUpgradeTimes = m_gunData.m_upgradeTimes[Mathf.Min(m_gunData.m_maxLevel - 2, m_gunData.Iitem.Level - 1)];

                m_upgradeProgressText.text = string.Format("{0}/{1}", needUpgradeTimes, curNeedUpgradeTimes);
                // The fill width is the done/required share of the bar's own width; with 2/5 and a
                // 200-wide bar the fill is 80 wide, keeping its current height.
                float percent = (float)needUpgradeTimes / (float)curNeedUpgradeTimes;
                float maxWidth = m_upgradeProgressBar.GetComponent<RectTransform>().rect.width;

                Vector2 size;
                size.x = maxWidth * percent;
                size.y = m_barOnUpgradeProgressBar.GetComponent<RectTransform>().rect.height;
                m_barOnUpgradeProgressBar.GetComponent<RectTransform>().sizeDelta = size;
            }
        }
    }

    /// <summary>
    /// The unlock button appears only for a gun not yet owned and is bound to its unlock pay ID.
    /// </summary>
    void RefreshUnlockButton()
    {
        if (m_gunData != null && m_gunData.Iitem.Count <= 0)
        {
            m_unlockButton.SetActive(true);
            m_unlockButtonPay.init(m_gunData.m_unlockPayID, () => true, m_stringUnlock);
        }
        else
            m_unlockButton.SetActive(false);
    }

    /// <summary>
    /// For an owned gun the player's rank allows equipping, this shows the already-equipped mark
    /// with its main or side text, or the equip button when the gun is not equipped; everything
    /// else leaves both hidden.
    /// </summary>
    void RefreshEquipButton()
    {
        if (m_gunData == null)
        {
            m_equipButton.SetActive(false);
        }
        else
        {
            m_equipButton.SetActive(false);
            m_alreadyEquipMark.SetActive(false);
            if (m_gunData.Iitem.Count > 0 && m_gunData.m_roleRankToEquip <= PlayerManager.instance.CurrentRank)
            {
                if (GunManager.instance.GetCurrentCurrentGunIsEquip())
                {
                    m_alreadyEquipMark.SetActive(true);
                    if (m_gunData.Iitem.itemId == GunManager.MainWeaponID)
                    {
                        m_textOnAlreadyEquipMark.text = m_stringSetAsMainWeapon;
                    }
                    else if (m_gunData.Iitem.itemId == GunManager.SideWeaponID)
                    {
                        m_textOnAlreadyEquipMark.text = m_stringSetAsSideWeapon;
                    }
                }
                else if(PlayerManager.instance.CurrentRank>=m_gunData.m_roleRankToEquip)
                {
                    m_equipButton.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Reached only from the non-null branch of Refresh; the arrow shows while the gun is below max
    /// level.
    /// </summary>
    void RefreshGreenArrow()
    {
        if (m_gunData.Iitem.Level < m_gunData.m_maxLevel)
        {
            m_greenArrow.SetActive(true);
        }
        else
            m_greenArrow.SetActive(false);
    }

    /// <summary>
    /// The upgrade button is hidden for unowned guns and when the player's rank is below the step's
    /// requirement, in which case RefreshRoleUpgradeButton shows the rank requirement instead; a
    /// maxed gun shows the max-level button.
    /// </summary>
    void RefreshUpgradeButton()
    {
        m_maxLevelButton.gameObject.SetActive(false);
        if (!(m_gunData.Iitem.Count > 0))
        {
            buttonUpgradeRole.gameObject.SetActive(false);
        }
        else
        {
            int currentRank = PlayerManager.instance.CurrentRank;
            if (currentRank >= m_currentUpgradeRoleRank)
            {
                if (m_gunData.Iitem.Level < m_gunData.m_maxLevel)
                {
                    buttonUpgradeRole.gameObject.SetActive(true);
                    // The step that reaches the specified level gets the special label; with
                    // specified level 5, a gun at Level 4 shows m_stringUpgradeToSpecialLevel.
                    if (m_gunData.Iitem.Level == m_gunData.m_spcifiedLevel - 1)
                    {
                        // callback_pay allows paying only while the gun is below max level.
                        buttonUpgradeRole.init(m_currentUpgradePayID, callback_pay, m_stringUpgradeToSpecialLevel, m_stringUpgradeMax, TypeButtonPay.Double, 0);
                    }
                    else
                    {
                        buttonUpgradeRole.init(m_currentUpgradePayID, callback_pay, m_stringUpgrade, m_stringUpgradeMax, TypeButtonPay.Double, 0);
                    }
                }
                else
                {
                    buttonUpgradeRole.gameObject.SetActive(false);
                    m_maxLevelButton.SetActive(true);
                }
            }
            else
            {
                buttonUpgradeRole.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Fills the before/after upgrade panel for an owned gun; the before values come from the
    /// cached current stats and bars.
    /// </summary>
    void RefreshUpgradePanel()
    {
        if (m_gunData == null)
        {
            m_upgradePanel.SetActive(false);
        }
        else
        {
            if (!(m_gunData.Iitem.Count>0))
            {
                m_upgradePanel.SetActive(false);
            }
            else
            {
                m_upgradePanel.SetActive(true);
                m_upgradePanelBeforeName.text = m_gunData.m_name;
                m_upgradePanelAfterName.text = m_gunData.m_name;

                m_upgradePanelBeforePower.text = m_currentPower.ToString();
                m_upgradePanelAfterPower.text = NumCompareToClolrString(m_currentPower, m_afterPower);

                // Bar length is value / cap × m_upgradePanelDamageBarLength; damage 150 with cap
                // 300 and length 180 gives 90.
                SetImageLengthByAttribute(m_upgradePanelBeforeDamageBar, m_gunData.m_damage[m_gunData.Iitem.Level - 1], 300, m_upgradePanelDamageBarLength);
                SetImageLengthByAttribute(m_upgradePanelBeforeFiringRateBar, m_gunData.m_firingRate[m_gunData.Iitem.Level - 1], 300, m_upgradePanelDamageBarLength);
                SetImageLengthByAttribute(m_upgradePanelBeforeAccurateBar, m_gunData.m_CRI[m_gunData.Iitem.Level - 1], 38, m_upgradePanelDamageBarLength);

                m_upgradePanelBeforeDamageText.text = m_currentDamage.ToString();
                m_upgradePanelBeforeFiringRateText.text = m_currentFiringRate.ToString();
                m_upgradePanelBeforeAccurateText.text = m_currentAccurate.ToString();

                // Below max, the after panel shows the current-to-next comparisons; at max it is
                // hidden and the max mark is shown.
                if (m_gunData.Iitem.Level < m_gunData.m_maxLevel)
                {
                    m_upgradeAftPanel.SetActive(true);
                    m_upgradeToMaxMark.SetActive(false);

                        m_upgradePanelDamageCompare.Init(m_currentDamage, m_afterDmage, 300);
                        m_upgradePanelFiringRateCompare.Init(m_currentFiringRate, m_afterFiringRate, 300);
                        m_upgradePanelAccurateComopare.Init(m_currentAccurate, m_afterAccurate, 300);
                }
                else
                {
                    m_upgradeAftPanel.SetActive(false);
                    m_upgradeToMaxMark.SetActive(true);
                }

                m_degreePreText.text = string.Format("{0}{1}", m_stringDegree, m_gunData.Iitem.Level);
                // The next level is capped at max, so a gun at Level 5 of 5 shows level 5 on both
                // sides.
                m_degreeAftText.text = string.Format("{0}{1}", m_stringDegree, Mathf.Min(m_gunData.Iitem.Level + 1, m_gunData.m_maxLevel));

            }
        }
    }

    /// <summary>
    /// For an owned gun, shows the required rank for equipping when the player's rank is below
    /// m_roleRankToEquip; the label is the RoleRankType enum name of that rank.
    /// </summary>
    void RefreshRoleEquipButton()
    {
        if (m_gunData == null)
        {
            m_roleToEquipButton.SetActive(false);
        }
        else
        {
            if(!(m_gunData.Iitem.Count>0))
            {
                m_roleToEquipButton.SetActive(false);
            }
            else
            {
                int currentRank = PlayerManager.instance.CurrentRank;
                if(currentRank>=m_gunData.m_roleRankToEquip)
                {
                    m_roleToEquipButton.SetActive(false);
                }
                else
                {
                    m_roleToEquipButton.SetActive(true);
                    m_roleToEquipButton.GetComponent<RoleImageAndTextConfig>().Init(((RoleRankType)m_gunData.m_roleRankToEquip).ToString(), ImageShareManager.instance.GetPlayerRankSpriteName(m_gunData.m_roleRankToEquip));
                }
            }
        }
    }

    /// <summary>
    /// The counterpart of buttonUpgradeRole: for an owned gun below max, shows the rank needed for
    /// the next step when the player's rank is below it.
    /// </summary>
    void RefreshRoleUpgradeButton()
    {
        if (m_gunData == null)
        {
            m_roleRankToUpgradeButton.SetActive(false);
        }
        else
        {
            m_roleRankToUpgradeButton.SetActive(false);
            if (m_gunData.Iitem.Count > 0)
            {
                int currentRank = PlayerManager.instance.CurrentRank;
                if (currentRank < m_currentUpgradeRoleRank)
                {
                    if (m_gunData.Iitem.Level < m_gunData.m_maxLevel)
                    {
                        m_roleRankToUpgradeButton.SetActive(true);
                        m_roleRankToUpgradeButton.GetComponent<RoleImageAndTextConfig>().Init(((RoleRankType)m_currentUpgradeRoleRank).ToString(), ImageShareManager.instance.GetPlayerRankSpriteName(m_currentUpgradeRoleRank));
                    }
                }
            }
        }
    }

    void RefreshPlayerRankUpgradeButton()
    {

    }

    /// <summary>
    /// Ensures the model parent has an AutoFloating component and sets amplitude 10, frequency 3
    /// and the right-vector axis on it.
    /// </summary>
    public void AddRotateComponent()
    {
        GameObject go = m_gunModelHelper.m_modelParent.gameObject;
        if (go != null)
        {
            if (go.GetComponent<AutoFloating>() == null)
            {
                go.AddComponent<AutoFloating>();
            }
            go.GetComponent<AutoFloating>().m_amplitude = 10;
            go.GetComponent<AutoFloating>().m_frequence = 3;
            go.GetComponent<AutoFloating>().m_axis = Axis.RightVector;
        }
    }

    public void Add(Axis s,float a)
    {
        
    }

    /// <summary>
    /// Pay-button predicate: true only while the gun is below max level.
    /// </summary>
    private bool callback_pay()
    {
        return m_gunData.Iitem.Level < m_gunData.m_maxLevel;
    }

    private string AppendStringWithColor(string pre, string after)
    {
        // Appends the second value in green rich text as a +(…) suffix.
        return pre + "<color=#7FFF00>+(" + after + ")</color>";
    }

    /// <summary>
    /// Only non-negative gains are shown: (120, 150) gives 120 followed by a green +(30), and (150,
    /// 120) gives 150 followed by +(0).
    /// </summary>
    private string NumCompareToClolrString(int preNum, int afterNum)
    {
        afterNum = Mathf.Max(0, afterNum - preNum);
        return preNum.ToString() + "<color=#7FFF00>+(" + afterNum.ToString() + ")</color>";
    }

    /// <summary>
    /// Sets the bar's width to attribute / maxAttr × barMaxLength while keeping its height;
    /// negative attributes become 0, and values above maxAttr give a bar longer than barMaxLength.
    /// </summary>
    void SetImageLengthByAttribute(GameObject obj, int attribute, int maxAttr, float barMaxLength)
    {
        attribute = Mathf.Max(0, attribute);

        float percent = (float)attribute / (float)maxAttr * barMaxLength;
        Vector2 size = new Vector2();
        size.x = percent;
        size.y = obj.GetComponent<RectTransform>().rect.height;
        obj.GetComponent<RectTransform>().sizeDelta = size;
    }

#region 按钮接口
    /// <summary>
    /// 升级
    /// </summary>
    public void OnClickUpgrade()
    {
        // Nothing happens for a gun that is not owned.
        if (!(m_gunData.Iitem.Count > 0))
        {
            
        }
        else
        {
            // Same as Level >= maxLevel: a maxed gun cannot be upgraded further.
            if(m_gunData.Iitem.Level-1 >= m_gunData.m_maxLevel-1)
            {
                return;
            }
            int currentRank = PlayerManager.instance.CurrentRank;
            if (currentRank >= m_currentUpgradeRoleRank)
            {
                // The guard above keeps Level-1 at most maxLevel-2, so indexing the per-step table
                // without a cap stays in range.
                int upgradePayID = m_gunData.m_upgradePayID[m_gunData.Iitem.Level - 1];
                // Buys one single upgrade; UpgradeOnce counts it and raises the level only when
                // the step's count is reached.
                PayTools.UpgradeOneTime(m_gunData.Iitem.itemId, upgradePayID, m_payPos, UpgradeOnce);
            }
            else
            {
                print("等级不够升级");
            }
        }
    }
    /// <summary>
    /// 装备
    /// </summary>
    public void OnClickEquip()
    {
        // An equipped gun is left as it is; otherwise it goes into the slot this page edits (0
        // main, 1 side).
        if (GunManager.instance.GetCurrentCurrentGunIsEquip())
        {

        }
        else
        {
            if (m_gunPos == 0)
            {
                GunManager.instance.SetMainWeaponItemID(m_gunData.Iitem.itemId);
            }
            else if (m_gunPos == 1)
            {
                GunManager.instance.SetSideWeaponItemID(m_gunData.Iitem.itemId);
            }
        }
    }
    /// <summary>
    /// 解锁
    /// </summary>
    public void OnClickUnlockButton()
    {
        // Buys one unit of the gun with its unlock pay ID; owned guns are ignored.
        if (m_gunData.Iitem.Count > 0)
            return;
        PayTools.BuyItem(m_gunData.Iitem.itemId, m_gunData.m_unlockPayID, 1, m_payPos, OnBuyGun);
    }

    /// <summary>
    /// After a successful purchase: sound, effect, unlock, then auto-equip into the current slot if
    /// the player's rank allows it.
    /// </summary>
    void OnBuyGun(bool state)
    {
        if (state)
        {
            MusicManager.instance.PlayGunUnlock(m_gunData.Iitem.itemId);
            ShowEffect();
            GunManager.instance.UnlockGunByItemID(m_gunData.Iitem.itemId);
            if (PlayerManager.instance.CurrentRank >= m_gunData.m_roleRankToEquip)
            {
                if (m_gunPos == 0)
                {
                    GunManager.instance.SetMainWeaponItemID(m_gunData.Iitem.itemId);
                }
                else if (m_gunPos == 1)
                {
                    GunManager.instance.SetSideWeaponItemID(m_gunData.Iitem.itemId);
                }
            }
        }
    }

    /// <summary>
    /// 进阶
    /// </summary>
    public void OnClickUpgradeToSpecialLevel()
    {
        // The single-upgrade counter is reset before the purchase and again on success, so
        // progress from single upgrades does not carry over past the jump to the specified level.
        GunManager.instance.SetGunUpgradeTimes(m_gunData.Iitem.itemId, 0);
        PayTools.UpgradeItem(m_gunData.Iitem.itemId, m_gunData.m_upgradeToSpecifideLevelPayID, m_gunData.m_spcifiedLevel, m_payPos, OnUpgradeToSpecifiedLevel);
    }
    void OnUpgradeToSpecifiedLevel(bool state)
    {
        if (state)
        {
            PlayUpgradeEffect();
            GunManager.instance.SetGunUpgradeTimes(m_gunData.Iitem.itemId, 0);
        }
    }

    /// <summary>
    /// 升级到最大值
    /// </summary>
    public void OnClickUpgradeToMaxLevel()
    {
        // Resets the counter, then buys a jump straight to max level; the success callback only
        // plays the effect.
        GunManager.instance.SetGunUpgradeTimes(m_gunData.Iitem.itemId, 0);
        PayTools.UpgradeItem(m_gunData.Iitem.itemId, m_gunData.m_upgradeToMaxPayID, m_gunData.m_maxLevel, m_payPos, OnUpgradeToMaxLevel);
    }
    void OnUpgradeToMaxLevel(bool state)
    {
        if (state)
        {
            PlayUpgradeEffect();
        }
    }

    /// <summary>
    /// 等级装备
    /// </summary>
    public void OnClickRankEquip()
    {
        // EquipOrUpgradeNum tells the rank panel it was opened for equipping (0) rather than
        // upgrading (1); after it, OnPlayerRankUpgradeEquip equips the gun if the rank now
        // suffices.
        GunManager.instance.EquipOrUpgradeNum = 0;

        PlayerRankPanel.Show(m_payPos, OnPlayerRankUpgradeEquip);
    }

    void OnPlayerRankUpgradeEquip()
    {
        if (PlayerManager.instance.CurrentRank >= m_gunData.m_roleRankToEquip)
        {
            if (m_gunPos == 0)
            {
                GunManager.instance.SetMainWeaponItemID(m_gunData.Iitem.itemId);
            }
            else if (m_gunPos == 1)
            {
                GunManager.instance.SetSideWeaponItemID(m_gunData.Iitem.itemId);
            }
        }
    }

    /// <summary>
    /// 等级升级
    /// </summary>
    public void OnClickRankUpgrade()
    {
        // Opens the rank panel in upgrade mode (1) with no callback.
        GunManager.instance.EquipOrUpgradeNum = 1;
        PlayerRankPanel.Show(m_payPos, null);
    }

    /// <summary>
    /// 前一把枪
    /// </summary>
    public void OnClickPrevious()
    {
        // The total is added before the modulo so index 0 wraps backwards; with 4 guns and an
        // unbought gift the total is 5, and from 0 this gives (0-1+5)%5 = 4.
        int index = ((GunManager.instance.CurrentGunNum - 1 + GunManager.instance.GunCount + (GiftManager.instance.IsBuyGunGift? 0:1)) % ( GunManager.instance.GunCount + (GiftManager.instance.IsBuyGunGift ? 0 : 1)));
        GunManager.instance.SetCurrentGunNum(index);
    }

    /// <summary>
    /// 后一把枪
    /// </summary>
    public void OnClickNext()
    {
        // Wraps forward over the same total; with a total of 5, index 4 goes to 0.
        int index = ((GunManager.instance.CurrentGunNum + 1) % (GunManager.instance.GunCount + (GiftManager.instance.IsBuyGunGift ? 0 : 1)));
        GunManager.instance.SetCurrentGunNum(index);
    }

    /// <summary>
    /// 玩家等级提升到最大
    /// </summary>
    public void OnClickPlayerRankUpgrade()
    {
        // Nothing is bought once the player's rank is 8 or higher, the same value passed as the
        // target level to UpgradeItem.
        if (PlayerManager.instance.CurrentRank >= 8)
        {
            return;
        }

        PayTools.UpgradeItem(PlayerManager.instance.Iitem.itemId, PlayerManager.instance.UpgradeToMaxLevelPayID, 8, m_payPos, null);
    }
    #endregion

    #region 升级回调
    /// <summary>
    /// Counts successful single upgrades: with a step needing 3, the first two purchases store 1
    /// and 2, and the third reaches 3, raises the level by one and resets the counter to 0.
    /// m_currentNeedUpgradeTimes is the value cached at the last Refresh.
    /// </summary>
    void UpgradeOnce(bool isUpgrade, int itemID, int para)
    {
        if (!isUpgrade)
        {
            return;
        }
        PlayUpgradeEffect();

        int needUpgradeTimes = GunManager.GetGunUpgradeTimes(m_gunData.Iitem.itemId);
        needUpgradeTimes++;

        if (needUpgradeTimes >= m_currentNeedUpgradeTimes)
        {
            int level = m_gunData.Iitem.Level;
            ItemManager.instance.UpgradeItemTo(m_gunData.Iitem.itemId, level + 1);
            GunManager.instance.SetGunUpgradeTimes(m_gunData.Iitem.itemId, 0);
        }
        else
        {
            GunManager.instance.SetGunUpgradeTimes(m_gunData.Iitem.itemId, needUpgradeTimes);
        }
    }
    #endregion

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnClose()
    {
        // Arriving through MapUIToGunMainPage returns through OpenRecommendGunSwitch and clears
        // the flag; otherwise navigation depends on the UI stack, and the page is hidden in every
        // case.
        if (m_isMapToThisPanel)
        {
            PlayerManager.instance.OpenRecommendGunSwitch();
            m_isMapToThisPanel = false;
        }
        else
        {
            // With a WeaponMenu on top of the stack it is popped and PrepareGame is shown; any
            // other top panel is left as is, and an empty stack returns to UIMain.
            if (UIStackManager.instance.stack.Count > 0)
            {
                UIType topPanelType = ((GameObject)UIStackManager.instance.stack.Peek()).GetComponent<BaseUIStack>().GetUItype();
                if (topPanelType == UIType.WeaponMenu)
                {
                    UIStackManager.instance.Pop();
                    PrepareGame.Show();
                }
            }
            else
            {

                UIMain.Show();
            }
        }

        Hide();
    }


    public void OnClickBuyGunGift()
    {
        // Owning gift item 1140 shows a tip and stops; otherwise one unit is bought with the
        // gift's pay ID.
        if (GiftManager.instance.GiftDataDic[1140].Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已拥有枪械礼包");
            return;
        }
        PayTools.BuyItem(1140, GiftManager.instance.GiftDataDic[1140].m_payID, 1, m_payPos, OnBuyGunGift);
    }
    public string m_stringBuySuccess = "恭喜您，购买成功";
    /// <summary>
    /// On success the gift pay button is hidden, the button text changes, GiftManager unlocks the
    /// gift and a success tip appears.
    /// </summary>
    void OnBuyGunGift(bool state)
    {
        if(state)
        {
            m_unlockGiftPay.gameObject.SetActive(false);
            m_textOnGiftButton.text = "已购买";
            GiftManager.instance.UnlockGunGift();
            UIManager.instance.showAlertTip(m_stringBuySuccess); 
        }
    }

    /// <summary>
    /// 播放升级特效
    /// </summary>
    void PlayUpgradeEffect()
    {
        // Called after successful upgrade purchases: the gun's upgrade sound plus the shared
        // upgrade effect.
        MusicManager.instance.PlayGunUpgrade(m_gunData.Iitem.itemId);
        ShowEffect();
    }

    /// <summary>
    /// Spawns one copy of the effect under m_upgradeEffectParent at its local origin on the UI
    /// layer (set on the root object only) and destroys it after m_upgradeEffectDisappearTime
    /// seconds.
    /// </summary>
    void ShowEffect()
    {
        GameObject go = Instantiate(m_upgradeEffect);
        go.layer = LayerMask.NameToLayer("UI");
        go.transform.SetParent(m_upgradeEffectParent);
        go.transform.localPosition = Vector3.zero;
        go.SetActive(true);
        Destroy(go, m_upgradeEffectDisappearTime);
    }


    /// <summary>
    /// The model effect is on for every gun except item 1100, which gets it only after reaching its
    /// specified level.
    /// </summary>
    bool GetGunEffectState()
    {
        bool state = true;
        if (m_gunData.Iitem.itemId == 1100)
        {
            if (!m_gunData.GetIsReachSpecifiedLevel())
            {
                state = false;
            }
        }
        return state;
    }
}
