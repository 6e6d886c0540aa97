/*
 * Runs the pet screen as a swipeable carousel over PetManagerY's pets. While the pet gift is
 * unbought, the carousel has one extra slot, which shows the gift offer instead of a pet. OnEnable
 * subscribes Refresh to the manager's pet listener, so the panel redraws whenever the manager
 * notifies. Each redraw starts from the manager's current pet number. Refresh looks that number up
 * in PetDataDic, then lets each Refresh* method toggle and fill its own buttons and panels. What
 * they show depends on whether the pet is owned (Iitem.Count) and on its level compared with
 * m_specifiedLevel and m_maxLevel. Click handlers buy or upgrade through PayTools and react in
 * callbacks, which play effects and update counters but never call Refresh themselves.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The static instance field is set in Awake and read by the static Show, so Show only works after
/// the panel's Awake has run once.
/// </summary>
public class PetMainPage : MonoBehaviour {

    /// <summary>
    /// Panel name passed to UIManager and GameHelper by Show, MapUIToPetMainPage and Hide.
    /// </summary>
    const string m_name = "YPetMainPanel";
    /// <summary>
    /// Purchase position passed to every PayTools call on this panel.
    /// </summary>
    const PayPosCustom m_payPos = PayPosCustom.PetMainPage;

    /// <summary>
    /// Z value that Show applies to the panel through GameHelper.MovePanelZ.
    /// </summary>
    public float m_uiDepth = -3000f;
    /// <summary>
    /// Seconds before ShowEffect destroys each effect instance it spawns.
    /// </summary>
    public float m_upgradeEffectDisappearTime = 1f;

    /// <summary>
    /// Inspector-editable display strings; the ones written into labels or tips below are
    /// m_stringPower, m_stringEquip, m_stringDegree, m_stringUnlock, m_stringUnlockGift and
    /// m_stringBuySuccess.
    /// </summary>
    public string m_stringUpgrade = "升级";
    public string m_stringUpgradeToSpecialLevel = "进化";
    public string m_stringUpgradeMax = "已满级";
    public string m_stringPower = "战斗力";
    public string m_stringEquip = "出 战";
    public string m_stringDegree = "等级";
    public string m_stringUnlock = "购  买";
    public string m_stringUnlockGift = "购  买";
    public string m_stringBuySuccess = "恭喜您，购买成功";

    //显示出场动画
	public DG.Tweening.DOTweenAnimation m_topInfoAnimation;

    /// <summary>
    /// Active only for an owned pet whose level is below m_specifiedLevel.
    /// </summary>
    public GameObject m_evolutionPanel;
    //升级面板和进阶面板上的星级图标引用
    public Image[] m_rankImagePreEvolution;
    /// <summary>
    /// Each image slot maps to one character of a rank string; slots past the string's length are
    /// hidden.
    /// </summary>
    public Image[] m_rankImageAftEvolution;

    /// <summary>
    /// The pet panel and the gift panel are never active together; Refresh chooses between them by
    /// whether m_petData is null.
    /// </summary>
    public GameObject m_petPanel;
    public GameObject m_giftPanel;

    public ButtonPayConfig m_unlockGiftButtonPay;
    public Text m_textOnGiftButton;

    //底部列表点
    public UIPositionPoint m_pointList;

    //升级到特定级别按钮
    public GameObject m_upgradeToSpecifiedLevelButton;
    //升级到最高级按钮
    public GameObject m_upgradeToMaxLevelButton;
    //升级到特定级别
    public ButtonPayConfig m_payUpgradeToSpecifiedLevelButton;
    //升级到最高级
    public ButtonPayConfig m_payUpgradeToMaxLevel;
    /// <summary>
    /// Shown only for an unowned pet, and its price is paid in Diamond.
    /// </summary>
    public GameObject m_unlockButton;
    public ButtonPayConfig m_unlockPay;
    /// <summary>
    /// Exactly one of m_equipButton and m_alreadyEquipButton is shown for an owned pet, and neither
    /// for an unowned one.
    /// </summary>
    public GameObject m_equipButton;
    public GameObject m_alreadyEquipButton;
    public Text m_textOnEquipButton;
    public GameObject m_upgradeButton;
    public GameObject m_maxLevleButton;
    public ButtonPayConfig m_upgradeButtonPay;

    /// <summary>
    /// Shown only while the current pet is not owned, to compare it with the equipped pet.
    /// </summary>
    public GameObject m_petInfoPanel;
    public Text m_petInfoNameText;
    public Text m_petInfoPowerText;
    //星级图标
    public Image[] m_petInfoRankImageeArr;
    public Text m_introduceText;
    
    //信息面板数据对比条
    public DataCompare m_petInfoPanelDamageCompare;
    public DataCompare m_petInfoPanelFiringRateCompare;
    public DataCompare m_petInfoPanelCoolDownCompare;

    //升级数据对比面板
    public GameObject m_upgradeComarePanel;
    //升级属性对比面板
    public GameObject m_afterUpradePanel;
    //满级提示
    public GameObject m_maxLevelMark;
    //升级数据面板里的三个名之
    public Text[] m_petNameText;
    public Text[] m_petPowerText;
    //升级面板级数文本
    public Text m_upgradePreText;
    public Text m_upgradeAftText;
    //升级面板当前数据条
    public BarTextShow m_preDamage;
    public BarTextShow m_preFiringRate;
    public BarTextShow m_preCoolDown;
    //升级面板之后的数据对比
    public DataCompare m_afterDamage;
    public DataCompare m_afterFiringRate;
    public DataCompare m_afterCoolDown;

    /// <summary>
    /// Hidden for unowned pets and for pets already at m_maxLevel.
    /// </summary>
    public GameObject m_upgradeProgressBar;
    public UpgradeProgressBar m_upgradeBar;
    public UIModelHelper m_petModel;
    public Image m_leftTopPetImage;
    public Image m_rightTopPetImage;

    public Transform m_upgradeEffectParent;
    public GameObject m_upgradeEffect;

    /// <summary>
    /// Null when m_currentNum has no entry in PetDataDic, which is how the gift slot is
    /// represented.
    /// </summary>
    private PetData m_petData;
    /// <summary>
    /// Carousel position and PetDataDic key; it may equal PetCount while the gift slot exists.
    /// </summary>
    private int m_currentNum;

    private static PetMainPage instance;

    /// <summary>
    /// Latch that lets one drag gesture switch pets at most once; OnUpHandler clears it when the
    /// pointer is released.
    /// </summary>
    bool m_isChageIndex = false;

    void Awake()
    {
        instance = this;
        // Drag and release on the panel's own GameObject drive the swipe navigation.
        EventTriggerListener.Get(gameObject).onDrag = OnDragHandler;
        EventTriggerListener.Get(gameObject).onUp = OnUpHandler;
    }

    /// <summary>
    /// Any drag step whose delta is longer than 0.5 switches pets: a positive x delta calls
    /// OnClickNext and any other delta calls OnClickPrevious.
    /// </summary>
    void OnDragHandler(UnityEngine.EventSystems.PointerEventData ped)
    {
        if (m_isChageIndex)
            return;
        //拖动幅度够大，切换
        if (ped.delta.magnitude > .5f)
        {
            m_isChageIndex = true;
            //向右滑,前一个
            if (ped.delta.x > 0)
            {
                OnClickNext();
            }
            //向左滑，后一个
            else
            {
                OnClickPrevious();
            }
        }
    }

     void OnUpHandler(UnityEngine.EventSystems.PointerEventData ped)
    {
        m_isChageIndex = false;
    }

    //调用此函数显示宠物主面板
	public static void Show()
	{
		//显示，打开界面时逐渐放大
		GameHelper.ShowPanelExpand (UIManager.instance, m_name);
        // Reads instance.m_uiDepth, so instance must already be set.
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);
    }


    /// <summary>
    /// Opens the panel and, when EquippedPetItemID is at least 31, moves the carousel to the
    /// equipped pet's order; below 31 the current selection is left as it is.
    /// </summary>
    public static void MapUIToPetMainPage()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name);

        if (PetManagerY.EquippedPetItemID < 31)
            return;
        PetManagerY.instance.SetCurrentPetNum(PetManagerY.instance.GetPetOrderByItemID(PetManagerY.EquippedPetItemID));
    }
    

	//调用此函数隐藏宠物主面板
	public static void Hide()
	{
		UIManager.instance.HidePanel (m_name);
	}

    void OnEnable()
    {
        // Subscribes first, then lets the manager pick a starting pet, then refreshes explicitly
        // so the panel is drawn even if no notification comes.
        PetManagerY.instance.AddListenerOnPet(Refresh);
        PetManagerY.instance.SetPetIndexRandomlyByIsGet();
        Refresh();
    }

    void OnDisable()
    {
        // Paired with OnEnable so a hidden panel stops reacting to pet changes.
        PetManagerY.instance.RemoveListenerOnPet(Refresh);
    }

    /// <summary>
    /// RefreshData must run first, since every later step reads m_petData or m_currentNum. The
    /// pet-side methods dereference m_petData, so they run only in the non-null branch, while the
    /// point list and model update in both cases.
    /// </summary>
    void Refresh()
    {
        RefreshData();

        if (m_petData == null)
        {
            // The gift sound plays on every refresh that lands on the gift slot, not only on the
            // first.
            MusicManager.instance.PlayPetGift();

            m_petPanel.SetActive(false);
            m_giftPanel.SetActive(true);
            RefreshPetGiftButton();
        }
        else
        {
            m_petPanel.SetActive(true);
            m_giftPanel.SetActive(false);

            RefreshEvolutionPanel();

            RefreshUnlockButton();
            RefreshEquipButton();
            RefreshUpgradeButton();
            
            RefreshPetInfoPanel();
            RefreshUpgradeComparePanel();
            RefreshUpgradeProgress();
        }

        RefreshPointPos();

        RefreshModel();

    }

    /// <summary>
    /// A null id clears the model. Otherwise the left sprite uses the current level and the right
    /// sprite uses the specified level; for example, level 3 reads m_spriteName[2].
    /// </summary>
    void RefreshModel()
    {
        if (m_petData == null)
        {
            m_petModel.init(null);
        }
        else
        {
            m_petModel.init(m_petData.Iitem.itemId);
            ImageUtil.SetSprite(m_leftTopPetImage, m_petData.m_spriteName[m_petData.Iitem.Level - 1]);
            ImageUtil.SetSprite(m_rightTopPetImage, m_petData.m_spriteName[m_petData.m_specifiedLevel - 1]);
        }    
    }

    void RefreshData()
    {
        m_currentNum = PetManagerY.instance.CurrentPetNum;
        // Any number without an entry in PetDataDic, including the extra gift slot, yields a null
        // m_petData.
        if(PetManagerY.instance.PetDataDic.ContainsKey(m_currentNum))
            m_petData = PetManagerY.instance.PetDataDic[ m_currentNum];
        else
            m_petData = null;

    }

    /// <summary>
    /// Rank strings are drawn one character per image through GetRankSpriteName. A 3-character rank
    /// with 5 image slots shows the first three images and hides the other two.
    /// </summary>
    void RefreshEvolutionPanel()
    {
        if(m_petData.Iitem.Count <= 0 || m_petData.Iitem.Level >= m_petData.m_specifiedLevel)
        {
            m_evolutionPanel.SetActive(false);
        }
        else
        {
            m_evolutionPanel.SetActive(true);
            string rank = m_petData.m_rank[m_petData.Iitem.Level - 1];
            for (int i = 0; i < m_rankImagePreEvolution.Length; i++)
            {
                if (i < rank.Length)
                {
                    m_rankImagePreEvolution[i].gameObject.SetActive(true);
                    ImageUtil.SetSprite(m_rankImagePreEvolution[i], ImageShareManager.instance.GetRankSpriteName(rank[i]));
                }
                else
                {
                    m_rankImagePreEvolution[i].gameObject.SetActive(false);
                }
            }

            if (m_petData.Iitem.Level < m_petData.m_specifiedLevel)
            {
                rank = m_petData.m_rank[m_petData.m_specifiedLevel - 1];
            }
            else
            {
                rank = m_petData.m_rank[m_petData.m_maxLevel - 1];
            }
            for (int i = 0; i < m_rankImageAftEvolution.Length; i++)
            {
                if (i < rank.Length)
                {
                    m_rankImageAftEvolution[i].gameObject.SetActive(true);
                    ImageUtil.SetSprite(m_rankImageAftEvolution[i], ImageShareManager.instance.GetRankSpriteName(rank[i]));
                }
                else
                {
                    m_rankImageAftEvolution[i].gameObject.SetActive(false);
                }
            }
        }

        // Both jump buttons start hidden so that at most one is re-enabled. Below m_specifiedLevel
        // the specified-level button shows; from m_specifiedLevel up to m_maxLevel - 1 the
        // max-level button shows; at m_maxLevel neither shows.
        m_upgradeToMaxLevelButton.SetActive(false);
        m_upgradeToSpecifiedLevelButton.SetActive(false);

        if (m_petData.Iitem.Count > 0)
        {
            if (m_petData.Iitem.Level < m_petData.m_specifiedLevel)
            {
                m_upgradeToSpecifiedLevelButton.SetActive(true);

				// Configured with its pay id, a condition that always passes, blank texts and gold
				// as the currency.
				m_payUpgradeToSpecifiedLevelButton.init( m_petData.m_upgradeToSpecifiedLevelPayID, ()=>{ return true; }," "," ",TypeButtonPay.Gold );
            }
            else if (m_petData.Iitem.Level >= m_petData.m_specifiedLevel && m_petData.Iitem.Level < m_petData.m_maxLevel)
            {
				m_payUpgradeToMaxLevel.init( m_petData.m_upgradeToMaxLevelPayID, ()=>{ return true; }," "," ",TypeButtonPay.Gold );

                m_upgradeToMaxLevelButton.SetActive(true);
            }
        }

    }

    //解锁按钮
    void RefreshUnlockButton()
    {
        // Hidden first so an owned pet never keeps the button from a previous refresh.
        m_unlockButton.SetActive(false);
        if (m_petData.Iitem.Count <= 0)
        {
            m_unlockButton.SetActive(true);
            m_unlockPay.init(m_petData.m_unlockPayID, () => { return true; }, m_stringUnlock, " ", TypeButtonPay.Diamond);
        }

    }

    //出战按钮
    void RefreshEquipButton()
    {
        m_equipButton.SetActive(false);
        m_alreadyEquipButton.SetActive(false);

        if (m_petData.Iitem.Count > 0)
        {
            // Equipped status is decided by matching the item id against the static
            // EquippedPetItemID.
            if (m_petData.Iitem.itemId == PetManagerY.EquippedPetItemID)
            {
                m_alreadyEquipButton.SetActive(true);
            }
            else
            {
                m_equipButton.SetActive(true);
                m_textOnEquipButton.text = m_stringEquip;
            }
        }
    }

    //升级按钮
    void RefreshUpgradeButton()
    {
        m_upgradeButton.SetActive(false);
        m_maxLevleButton.SetActive(false);

        if (m_petData.Iitem.Count > 0 )
        {
            if(m_petData.Iitem.Level < m_petData.m_maxLevel)
            {
                m_upgradeButton.SetActive(true);
                // The price is looked up by current level; level 1 uses m_upgradePayID[0].
                m_upgradeButtonPay.init(m_petData.m_upgradePayID[m_petData.Iitem.Level - 1], () => { return true; }," "," ",TypeButtonPay.Gold);
            }
            else
            {
                m_maxLevleButton.SetActive(true);
            }
                    
        }
    }

    /// <summary>
    /// Filled only for an unowned pet. The "pre" values come from the equipped pet at its own
    /// level, while the "aft" values come from this pet at its current level. When
    /// EquippedPetItemID is below 31, the "pre" values stay 0.
    /// </summary>
    void RefreshPetInfoPanel()
    {
        m_petInfoPanel.SetActive(false);

        if(m_petData.Iitem.Count <= 0)
        {
            m_petInfoPanel.SetActive(true);
            m_petInfoNameText.text = m_petData.m_name;
            m_petInfoPowerText.text = m_petData.m_power[m_petData.Iitem.Level - 1].ToString();
            m_introduceText.text = m_petData.m_introduce;

            int preDamage = 0;
            int preFiringRate = 0;
            int preCoolDown = 0;

            int aftDamage = 0;
            int aftFiringRate = 0;
            int aftCoolDown = 0;

            if (PetManagerY.EquippedPetItemID >= 31)
            {
                PetData equiputPetData = PetManagerY.instance.GetPetData(PetManagerY.EquippedPetItemID);
                preDamage = equiputPetData.m_damage[equiputPetData.Iitem.Level - 1];
                preFiringRate = equiputPetData.m_firingRate[equiputPetData.Iitem.Level - 1];
                preCoolDown = (int)equiputPetData.m_existTime[equiputPetData.Iitem.Level - 1];
            }

            // Min keeps the index at most m_maxLevel - 1; with m_maxLevel 5 the index never
            // exceeds 4.
            aftDamage = m_petData.m_damage[UnityEngine.Mathf.Min(m_petData.m_maxLevel - 1, m_petData.Iitem.Level - 1)];
            aftFiringRate = m_petData.m_firingRate[UnityEngine.Mathf.Min(m_petData.m_maxLevel - 1, m_petData.Iitem.Level - 1)];
            aftCoolDown = (int)m_petData.m_existTime[UnityEngine.Mathf.Min(m_petData.m_maxLevel - 1, m_petData.Iitem.Level - 1)];

            // The last arguments, 300 and 53, are the same constants RefreshUpgradeComparePanel
            // divides by to size its bars.
            m_petInfoPanelDamageCompare.Init(preDamage, aftDamage, 300);
            m_petInfoPanelFiringRateCompare.Init(preFiringRate, aftFiringRate, 300);
            m_petInfoPanelCoolDownCompare.Init(preCoolDown, aftCoolDown, 53);

            string rank = m_petData.m_rank[m_petData.Iitem.Level - 1];
            for (int i = 0; i < m_petInfoRankImageeArr.Length; i++)
            {
                if (i < rank.Length)
                {
                    m_petInfoRankImageeArr[i].gameObject.SetActive(true);
                    ImageUtil.SetSprite(m_petInfoRankImageeArr[i],ImageShareManager.instance.GetRankSpriteName( rank[i]));
                }
                else
                {
                    m_petInfoRankImageeArr[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Current-level bars are scaled by dividing the value by 300, or by 53 for existTime, and
    /// capping the result at 1. Damage 150 gives 0.5, and damage 450 gives 1.
    /// </summary>
    void RefreshUpgradeComparePanel()
    {
        m_upgradeComarePanel.SetActive(false);

        if(m_petData.Iitem.Count > 0)
        {
            m_upgradeComarePanel.SetActive(true);

            for (int i = 0; i < m_petNameText.Length; i++)
            {
                m_petNameText[i].text = m_petData.m_name;
            }

            for (int i = 0; i < m_petPowerText.Length; i++)
            {
                m_petPowerText[i].text = m_stringPower +":"+ m_petData.m_power[UnityEngine.Mathf.Min( m_petData.Iitem.Level - 1 , m_petData.m_maxLevel)];
            }

            m_preDamage.Init(UnityEngine.Mathf.Min(m_petData.m_damage[m_petData.Iitem.Level - 1] / 300f, 1f), m_petData.m_damage[m_petData.Iitem.Level - 1]);
            m_preFiringRate.Init(UnityEngine.Mathf.Min(m_petData.m_firingRate[m_petData.Iitem.Level - 1] / 300f, 1f), m_petData.m_firingRate[m_petData.Iitem.Level - 1]);
            m_preCoolDown.Init(UnityEngine.Mathf.Min(m_petData.m_existTime[m_petData.Iitem.Level - 1] / 53f, 1f), (int)m_petData.m_existTime[m_petData.Iitem.Level - 1]);

            // At max level the next-level comparison is replaced by the max-level mark.
            if (m_petData.Iitem.Level >= m_petData.m_maxLevel)
            {
                m_afterUpradePanel.SetActive(false);
                m_maxLevelMark.SetActive(true);
            }
            else
            {
                m_afterUpradePanel.SetActive(true);
                m_maxLevelMark.SetActive(false);

                // The index Level is the next level's slot, clamped to m_maxLevel - 1. At level 2
                // of 5, this compares m_damage[1] with m_damage[2].
                m_afterDamage.Init(m_petData.m_damage[m_petData.Iitem.Level - 1], m_petData.m_damage[UnityEngine.Mathf.Min(m_petData.m_maxLevel - 1, m_petData.Iitem.Level)], 300);
                m_afterFiringRate.Init(m_petData.m_firingRate[m_petData.Iitem.Level - 1], m_petData.m_firingRate[UnityEngine.Mathf.Min(m_petData.m_maxLevel - 1, m_petData.Iitem.Level)], 300);
                m_afterCoolDown.Init((int)m_petData.m_existTime[m_petData.Iitem.Level - 1], (int)m_petData.m_existTime[UnityEngine.Mathf.Min(m_petData.m_maxLevel - 1, m_petData.Iitem.Level)], 53);
            }

            m_upgradePreText.text = string.Format("{0}{1}",m_stringDegree, m_petData.Iitem.Level);
            // The after-label caps at m_maxLevel. At level 5 of 5 both labels show 5.
            m_upgradeAftText.text = string.Format("{0}{1}", m_stringDegree, UnityEngine.Mathf.Min( m_petData.Iitem.Level+1 , m_petData.m_maxLevel));
        }
    }

     //进度条
    void RefreshUpgradeProgress()
    {
        m_upgradeProgressBar.SetActive(false);

        if(m_petData.Iitem.Count > 0 )
        {
            if(m_petData.Iitem.Level < m_petData.m_maxLevel)
            {
                m_upgradeProgressBar.SetActive(true);
                // The current count comes from GetPetUpgradeTimes, and the target comes from
                // m_upgradeTimes at Min(m_maxLevel - 2, Level - 1). This means one entry per level
                // step; with m_maxLevel 5 at level 4, index 3 is read.
                m_upgradeBar.Init(PetManagerY.GetPetUpgradeTimes(m_petData.Iitem.itemId), m_petData.m_upgradeTimes[UnityEngine.Mathf.Min( m_petData.m_maxLevel - 2 , m_petData.Iitem.Level - 1)]);
            }
        }
    }

    void RefreshPointPos()
    {
        // The extra slot exists only while the pet gift is unbought; 4 pets with an unbought gift
        // give 5 points.
        int max = PetManagerY.instance.PetCount + ( GiftManager.instance.IsBuyPetGift ? 0 : 1);
        m_pointList.init(m_currentNum, max);
    }

    void RefreshPetGiftButton()
    {
        if(GiftManager.instance.IsBuyPetGift)
        {
            m_unlockGiftButtonPay.gameObject.SetActive(false);
        }
        else
        {
            m_unlockGiftButtonPay.gameObject.SetActive(true);
			// The gift's pay id is read from GiftDataDic under the Pet gift type, priced in
			// Diamond.
			m_unlockGiftButtonPay.init(GiftManager.instance.GiftDataDic[(int)GiftManager.GiftType.Pet].m_payID ,()=>{ return true; }, m_stringUnlockGift," ",TypeButtonPay.Diamond );
        }
    }
    
    //点击升级到特定级别
    public void OnClickUpgradeToSpecifiedLevel()
    {
		// Raises the pet straight to m_specifiedLevel; on success the callback resets the pet's
		// one-step upgrade counter to 0.
		PayTools.UpgradeItem( m_petData.Iitem.itemId, m_petData.m_upgradeToSpecifiedLevelPayID, m_petData.m_specifiedLevel, m_payPos, OnUpgradeToSpecifideLevel );
    }

    void OnUpgradeToSpecifideLevel( bool state )
    {
        if (state)
        {
            PetManagerY.instance.SetPetUpgradeTimes(m_petData.Iitem.itemId, 0);
            PlayUpgradeEffect();
        }
    }

    //点击升级到最高级
    public void OnClickUpgradeToMaxLevel()
    {
		PayTools.UpgradeItem( m_petData.Iitem.itemId, m_petData.m_upgradeToMaxLevelPayID, m_petData.m_maxLevel, m_payPos, OnUpgradeToMaxLevel );
    }

    /// <summary>
    /// Unlike the specified-level path, this path leaves the upgrade counter unchanged.
    /// </summary>
    void OnUpgradeToMaxLevel( bool state )
    {
        if (state)
        {
            PlayUpgradeEffect();
        }
    }

    //点击关闭按钮
    public void OnClose()
    {

        OnClickClose();
    }
    /// <summary>
    /// When the top of the UI stack is UIPrepareGame, that entry is popped and PrepareGame is
    /// reopened. When the stack is empty, UIMain is shown. When some other type is on top, nothing
    /// else is opened. The panel hides in every case.
    /// </summary>
    public void OnClickClose()
    {
        if (UIStackManager.instance.stack.Count > 0)
        {
            //取出UI堆栈的类型
            UIType type = ((GameObject)UIStackManager.instance.stack.Peek()).GetComponent<BaseUIStack>().GetUItype();
            if (type == UIType.UIPrepareGame)
            {
                UIStackManager.instance.Pop();
                PrepareGame.Show();
            }

        }
        else
            UIMain.Show();
        Hide();
    }

    //点击解锁按钮
    public void OnClickUnlock()
    {
        // Ownership is read live from ItemManager rather than from m_petData.
        if( ItemManager.instance.GetItem( m_petData.Iitem.itemId ).Count > 0)
            return; //已解锁

		PayTools.BuyItem( m_petData.Iitem.itemId, m_petData.m_unlockPayID, 1, m_payPos, OnBuyPet );
    }
	/// <summary>
	/// On success, plays the effect, sound and top animation, unlocks the pet in PetManagerY, and
	/// then equips it straight away through OnClickEquip.
	/// </summary>
	void OnBuyPet( bool state )
	{
		if (state)
		{
			ShowEffect();

            MusicManager.instance.PlayPetUnlock(m_petData.Iitem.itemId);

			//购买动画
			m_topInfoAnimation.DORestart();

			PetManagerY.instance.UnLockPetByItemID(m_petData.Iitem.itemId);
            OnClickEquip();
		}
	}

    //点击升级按钮
    public void OnClickUpgrade()
    {
        // The guard matters because the pay id lookup below needs a level step to exist.
        if (m_petData.Iitem.Level >= m_petData.m_maxLevel)
            return;
		PayTools.UpgradeOneTime(m_petData.Iitem.itemId, m_petData.m_upgradePayID[UnityEngine.Mathf.Min( m_petData.m_maxLevel - 2 , m_petData.Iitem.Level - 1)], m_payPos, UpgradeOnce );
    }
    /// <summary>
    /// Each successful purchase adds one to the pet's counter. For example, with a target of 3 and
    /// a stored count of 2, the count reaches 3, so the pet goes up a level and the counter resets
    /// to 0. If the new level is m_maxLevel, the reached count is stored instead. Below the target,
    /// only the counter is saved.
    /// </summary>
    void UpgradeOnce(bool isUpgrade, int itemID, int para)
    {
        if (!isUpgrade)
            return;

        PlayUpgradeEffect();
        
        //升级标记数加1
        int upgradeTime = PetManagerY.GetPetUpgradeTimes(itemID);
        upgradeTime++;

        //当前次数大于进阶次数，升级
        if (upgradeTime >= m_petData.m_upgradeTimes[UnityEngine.Mathf.Min(m_petData.m_maxLevel - 2, m_petData.Iitem.Level - 1)])
        {
            // Pre-increment passes the next level, so a level 3 pet is upgraded to 4.
            int targetLevel = m_petData.Iitem.Level;
            ItemManager.instance.UpgradeItemTo(m_petData.Iitem.itemId, ++targetLevel);

            // The level is read again after UpgradeItemTo to decide whether the max level was
            // reached.
            if (m_petData.Iitem.Level >= m_petData.m_maxLevel)
                PetManagerY.instance.SetPetUpgradeTimes(m_petData.Iitem.itemId, upgradeTime);
            else
                PetManagerY.instance.SetPetUpgradeTimes(m_petData.Iitem.itemId, 0);
        }
        else
        {
            //设置升级计数值
            PetManagerY.instance.SetPetUpgradeTimes(m_petData.Iitem.itemId, upgradeTime);
        }
    }

    //点击出战按钮
    public void OnClickEquip()
    {
        // Equipping the already-equipped pet is skipped.
        if (m_petData.Iitem.itemId == PetManagerY.EquippedPetItemID)
            return;

        PetManagerY.instance.SetEquippedPet(m_petData.Iitem.itemId);
    }

    //点击上一个宠物
    public void OnClickPrevious()
    {
		m_topInfoAnimation.DORestart();

        int max = PetManagerY.instance.PetCount + (GiftManager.instance.IsBuyPetGift ? 0 : 1);
        // Adding max before the modulo keeps the result non-negative: from 0 with max 6, the new
        // number is 5.
        m_currentNum = (--m_currentNum + max) % max;
        PetManagerY.instance.SetCurrentPetNum(m_currentNum);

    }

    //点击下一个宠物
    public void OnClickNext()
    {
		m_topInfoAnimation.DORestart();

        int max = PetManagerY.instance.PetCount + (GiftManager.instance.IsBuyPetGift ? 0 : 1);
        // Wraps forward: from max - 1 the number returns to 0.
        m_currentNum = ++m_currentNum % max;
        PetManagerY.instance.SetCurrentPetNum(m_currentNum);

    }

    //点击礼包按钮
    public void OnClickBuyPetGift()
    {
        if (GiftManager.instance.IsBuyPetGift)
            return;

        // The Pet gift type's integer value serves as both the purchased item id and the
        // GiftDataDic key.
        int itemId = (int)GiftManager.GiftType.Pet;
		PayTools.BuyItem( itemId, GiftManager.instance.GiftDataDic[itemId].m_payID, 1, m_payPos, OnBuyPetGift );
    }

    void OnBuyPetGift( bool state )
    {
        if( state )
        {
            // Updates the gift button right away, then marks the gift as bought in GiftManager.
            UIManager.instance.showAlertTip(m_stringBuySuccess);
            m_unlockGiftButtonPay.gameObject.SetActive(false);
            m_textOnGiftButton.text = "已购买";
            GiftManager.instance.UnlockPetGift();
        }
    }

    void PlayUpgradeEffect()
    {
        MusicManager.instance.PlayPetUpgrade(m_petData.Iitem.itemId);
        ShowEffect();
    }

    /// <summary>
    /// The effect is parented under m_upgradeEffectParent and then zeroed locally, because
    /// SetParent alone keeps the world position. The effect is placed on the UI layer and destroyed
    /// after m_upgradeEffectDisappearTime seconds.
    /// </summary>
    void ShowEffect()
    {
        GameObject upgradeEffect = Instantiate(m_upgradeEffect);
        upgradeEffect.layer = LayerMask.NameToLayer("UI");
        upgradeEffect.transform.SetParent(m_upgradeEffectParent);
        upgradeEffect.transform.localPosition = Vector3.zero;
        upgradeEffect.SetActive(true);
        Destroy(upgradeEffect, m_upgradeEffectDisappearTime);
    }
}
