/*
 * A popup that shows one item, a role, gun or pet, chosen by the item's tag, with its current
 * stats next to the stats it would reach, plus buttons to unlock, equip or upgrade it. Show opens
 * the panel through UIManager under m_name, stores the pay position and the item, and calls Init.
 * Init registers listeners for item upgrade and count events and hides all three sub-panels, then
 * Refresh picks RefreshRole, RefreshGun or RefreshPet by tag. Button handlers start purchases
 * through PayTools with callbacks, and Hide removes the listeners. The static instance is set in
 * Awake, so Show only works once the panel object has woken.
 */
using UnityEngine;
using UnityEngine.UI;
using ZPStudio;
using DG.Tweening;

public class PushPanel : MonoBehaviour
{
    /// <summary>
    /// Key under which the panel is opened, moved on Z and hidden; Show, Hide and the GameHelper
    /// calls must all use the same name.
    /// </summary>
    private const string m_name = "YPushPanel";
    /// <summary>
    /// Set by Show and passed unchanged to every PayTools call this panel makes.
    /// </summary>
    public PayPosCustom m_payPos;

    /// <summary>
    /// The item being shown, looked up in Show; every refresh and click handler branches on its tag
    /// and itemId.
    /// </summary>
    private Item m_item;

    public GameObject m_rolePanel;
    public GameObject m_gunPanel;
    public GameObject m_petPanel;

    //角色UI
    public UIModelHelper m_roleModel;
    public Sprite m_fullHeartSprite;
    public Sprite m_emptyHeartSprite;
    public Image[] m_roleHeartPre;
    /// <summary>
    /// Hearts showing the role's level after one more upgrade; RefreshRole fills the first level +
    /// 1 of them.
    /// </summary>
    public Image[] m_roleHeratAft;

    public Text m_roleAttributePreText;
    public Text m_roleAttributeAftText;
    public GameObject m_roleAftPanel;

    public GameObject m_roleMaxLevelMark;
    public GameObject m_roleUpgradeButton;
    public GameObject m_roleUpgradeToMaxButton;

    public ButtonPayConfig m_rolePayUpgrade;
    public ButtonPayConfig m_rolePayUpgradeToMax;

    public string m_stringExpAddRateAft;
    public string m_stringPropTimeAddAft;
    public string m_stringReviveFreeAft;
    public string m_stringArmorAft;

    //枪械UI
    public UIModelHelper m_gunModel;

    public Text m_gunDegreePreText;
    public Text m_gunDegreeAftText;

    public SliderCompare m_gunDamagePreSlider;
    public SliderCompare m_gunFiringRatePreSlider;
    public SliderCompare m_gunCRIPreSlider;

    public SliderCompare m_gunDamageAftSlider;
    public SliderCompare m_gunFiringRateAftSlider;
    public SliderCompare m_gunCRIAftSlider;

    public GameObject m_gunUpgradePanel;
    public GameObject m_gunAftPanel;

    public GameObject m_gunMaxLevelMark;
    public GameObject m_gunUpgradeToSpecifiedLevelButton;
    public GameObject m_gunUpgradeToMaxButton;
    public GameObject m_gunMaxLevelButton;

    public GameObject m_gunUnlockButton;
    public GameObject m_gunEquipButton;

    public GameObject m_gunMessagePanel;
    public Text m_gunMessageText;

    public ButtonPayConfig m_gunPayUnlock;
    public ButtonPayConfig m_gunPayUpgradeToSpecifiedLevel;
    public ButtonPayConfig m_gunPayUpgrageToMaxLevel;

    //宠物UI
    public UIModelHelper m_petModel;

    public Text m_petDegreePreText;
    public Text m_petDegreeAftText;

    public SliderCompare m_petDamagePreSlider;
    public SliderCompare m_petFiringRatePreSlider;
    public SliderCompare m_petExistTimePreSlider;

    public SliderCompare m_petDamageAftSlider;
    public SliderCompare m_petFiringRateAftSlider;
    public SliderCompare m_petExistTimeAftSlider;

    public GameObject m_petUpgradePanel;
    public GameObject m_petUpgradeAftPanel;

    public GameObject m_petMaxLevelMark;
    public GameObject m_petUpgradeToSpecifiedLevelButton;
    public GameObject m_petUpgradeToMaxButton;
    public GameObject m_petMaxLevelButton;

    public GameObject m_petUnlock;
    public GameObject m_petEquip;

    public GameObject m_petMessagePanel;
    public Text m_petMessageText;

    public ButtonPayConfig m_petPayUnlock;
    public ButtonPayConfig m_petPayUpgradeToSpecifiedLevel;
    public ButtonPayConfig m_petPayUpgradeToMaxLevel;


    public string m_stringDegree = "等级";

    /// <summary>
    /// Z offset handed to GameHelper.MovePanelZ each time the panel is shown.
    /// </summary>
    public float m_uiDepth = -1000f;

    public string m_stringCoinAddRatePre = "金币加成：";
    public string m_stringExpAddRatePre = "经验加成：";
    public string m_stringPropTimeAddPre = "道具时间：";
    public string m_stringReviveFreePre = "免费复活:";
    public string m_stringArmorPre = "护甲：";

    public string m_stringCoinAddRateAft = "<color=#FFFFFF>金币加成</>";


    public string m_stringUpgrade = "升 级";
    public string m_stringUpgradeFree = "免费升级";
    public string m_stringMaxLevel = "已满级";

    public string m_stringRoleUpgradeSucess = "升级成功";

    public string m_stringGunEquipSucess = "装备成功";
    public string m_stringGunUpgradeSucess = "升级成功";

    public string m_stringPetEquipSucess = "装备成功";
    public string m_stringPetUpgradeSucess = "升级成功";

    //新手引导相关
    private GuidManager m_guideManager;
    /// <summary>
    /// Attribute data of the role last drawn by RefreshRole; the pay button predicates and both
    /// guide checks read it, so those checks assume a role refresh has run.
    /// </summary>
    private RoleAttr m_roleAttr;
    /// <summary>
    /// Attribute data of the role at index 1 in RoleManager, used by the guide checks to tell
    /// whether the role on screen is the guide role.
    /// </summary>
    private RoleAttr m_guideRoleAttr;

    public bool m_isMusic = false;
    public static PushPanel instance; 
    /// <summary>
    /// Fetches m_guideRoleAttr here, so RoleManager.instance must already exist when this panel
    /// wakes.
    /// </summary>
    private void Awake()
    {
        instance = this;
        m_guideManager = GetComponent<GuidManager>();
        m_guideRoleAttr = RoleManager.instance.getRoleAttrsByItemIDByIndex(1);
    }

    /// <summary>
    /// Opens the panel for one item: shows it, hides any open gift panels, sets its depth, then
    /// looks up the item and draws it.
    /// </summary>
    public static void Show(int itemID,PayPosCustom pos)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        instance.m_payPos = pos;
        if (PetGiftPanel.instance != null)
        {
            PetGiftPanel.Hide();
        }
        if (RoleGiftPanel.instance != null)
        {
            RoleGiftPanel.Hide();
        }
        if (GunGiftPanel.instance != null)
        {
            GunGiftPanel.Hide();
        }

        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);
        // m_item has to be assigned before Init, because Init ends in Refresh, which reads the
        // item's tag.
        instance.m_item = ItemManager.instance.GetItem(itemID);
        instance.Init();
    }

    void Init()
    {
        // Listeners are added on every Init and removed only in Hide; while they are registered,
        // item events for this item redraw the panel.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        // All three sub-panels start hidden so that only the one matching the tag, switched on by
        // its refresh method, stays visible.
        m_rolePanel.SetActive(false);
        m_gunPanel.SetActive(false);
        m_petPanel.SetActive(false);
        Refresh();
    }

    /// <summary>
    /// Static close path: unregisters both listeners through instance and then hides the panel by
    /// m_name.
    /// </summary>
    public static void Hide()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", instance.OnItemUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", instance.OnItemCountChange);
        UIManager.instance.HidePanel(m_name, true);

    }

    /// <summary>
    /// Redraws only when the changed count belongs to the item on screen; events for other items
    /// are ignored.
    /// </summary>
    void OnItemCountChange(object sender, GameEvent ge)
    {
        ItemCountChangeEvent itemUpgradeEvent = ge as ItemCountChangeEvent;
        if ((int)itemUpgradeEvent.itemId == m_item.itemId)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Redraws when the item on screen is upgraded; OnUpgrade itself never calls Refresh, so the
    /// upgraded stats appear through this listener.
    /// </summary>
    void OnItemUpgradeEvent(object sender, GameEvent ge)
    {
        ItemUpgradeEvent itemUpgradeEvent = ge as ItemUpgradeEvent;
        if ((int)itemUpgradeEvent.itemId == m_item.itemId)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Dispatches on the item's tag; a tag other than role, gun or pet draws nothing, which leaves
    /// the panel with all sub-panels hidden.
    /// </summary>
    void Refresh()
    {
        if (m_item.tag == "role")
        {
            RefreshRole();
        }
        else if (m_item.tag == "gun")
        {
            RefreshGun();
        }
        else if (m_item.tag == "pet")
        {
            RefreshPet();
        }
    }

    //******************************
    //角色
    //******************************

    void RefreshRole()
    {
        RoleAttr attr = RoleManager.instance.getRoleAttr(m_item.itemId);
        m_roleAttr = attr;

        // When the first-upgrade guide applies to this role, the guide advances one step before
        // the panel is drawn.
        if (GetIsGuideUpgrade())
        {
            m_guideManager.ShowNextStep();
        }

        m_rolePanel.SetActive(true);
        m_roleAftPanel.SetActive(false);
        // Max-level mark and both upgrade buttons start hidden; exactly one of the two branches
        // below turns on the matching controls.
        m_roleMaxLevelMark.SetActive(false);
        m_roleUpgradeButton.SetActive(false);
        m_roleUpgradeToMaxButton.SetActive(false);
        m_roleModel.init(m_item.itemId, false);
        m_roleModel.PlayRoleDefaultAnim();

        // Hearts fill from the left: with level 2 and five hearts, indices 0 and 1 are full and 2
        // to 4 empty.
        int level = GameHelper.getLevel(attr);
        for (int i = 0; i < m_roleHeartPre.Length; i++)
        {
            if (i < level)
            {
                m_roleHeartPre[i].sprite = m_fullHeartSprite;
            }
            else
            {
                m_roleHeartPre[i].sprite = m_emptyHeartSprite;
            }
        }

        // Below max level the after-hearts show level + 1, so at level 2 indices 0 to 2 are full.
        if (!attr.GetIsMaxLevel())
        {
            for (int i = 0; i < m_roleHeratAft.Length; i++)
            {
                if (i < (level + 1))
                {
                    m_roleHeratAft[i].sprite = m_fullHeartSprite;
                }
                else
                {
                    m_roleHeratAft[i].sprite = m_emptyHeartSprite;
                }
            }
            m_roleAftPanel.SetActive(true);
            m_roleUpgradeButton.SetActive(true);
            m_roleUpgradeToMaxButton.SetActive(true);

            // Normal upgrade button: pays with the config for the current level, stays enabled
            // while the role is not at max level, and also receives the remaining level count,
            // e.g. max 5 at level 2 gives 3.
            m_rolePayUpgrade.init(
                m_roleAttr.getUpgradePayConfigID(GameHelper.getLevel(m_roleAttr)),
                () => !GameHelper.isMaxLevel(m_roleAttr),
                m_stringUpgrade,
                m_stringMaxLevel,
                TypeButtonPay.TypeRMB,
                m_roleAttr.getMaxLevel() - GameHelper.getLevel(m_roleAttr)
                );

            // Upgrade-to-max button uses the quick-upgrade config and coin pay type, with the same
            // enable rule and remaining level count as the single upgrade.
            m_rolePayUpgradeToMax.init(
                m_roleAttr.quickUpgradePayConfigId,
                () => !GameHelper.isMaxLevel(m_roleAttr),
                "1",
                "1",
                TypeButtonPay.TypeCoin,
                m_roleAttr.getMaxLevel() - GameHelper.getLevel(m_roleAttr)
            );
        }
        else
        {
            m_roleMaxLevelMark.SetActive(true);
            // At max level the push manager is told that the push is over.
            PushManagerY.instance.OnPushOver();
        }
        
        string aft = "";
        string pre = "";
        // Only the first positive attribute in the order coin, experience, prop time, free revive,
        // armor is shown; the other attributes are skipped.
        if (attr.CurretnCoinAddRate > 0f)
        {
            // Coin and experience rates are fractions shown as percentages, so a rate of 0.15
            // prints as +15%.
            pre += string.Format("{0}+{1}%", m_stringCoinAddRatePre, attr.CurretnCoinAddRate * 100f);
            // The next-level value is read at index Min(maxLevel - 1, Level), so the index never
            // goes past maxLevel - 1: with maxLevel 5, level 3 reads index 3 and level 5 reads
            // index 4.
            aft += string.Format("{0}+{1}%", m_stringCoinAddRateAft, attr.coinAddRateList[Mathf.Min(attr.maxLevel - 1, attr.Iitem.Level)] * 100f);
        }
        else if (attr.CurrentExpAddRate > 0f)
        {
            pre += string.Format("{0}+{1}%", m_stringExpAddRatePre, attr.CurrentExpAddRate * 100f);
            aft += string.Format("{0}+{1}%", m_stringExpAddRateAft, attr.expAddRateList[Mathf.Min(attr.maxLevel - 1, attr.Iitem.Level)] * 100f);
        }
        else if (attr.CurrentPropTimeAdd > 0f)
        {
            pre += string.Format("{0}+{1}秒", m_stringPropTimeAddPre, attr.CurrentPropTimeAdd);
            aft += string.Format("{0}+{1}秒", m_stringPropTimeAddAft, attr.propTimeAddList[Mathf.Min(attr.maxLevel - 1, attr.Iitem.Level)]);
        }
        else if (attr.CurrentReviveFreeTimes > 0)
        {
            pre += string.Format("{0}+{1}次", m_stringReviveFreePre, attr.CurrentReviveFreeTimes);
            aft += string.Format("{0}+{1}次", m_stringReviveFreeAft, attr.reviveFreeTimesList[Mathf.Min(attr.maxLevel - 1, attr.Iitem.Level)]);
        }
        else if (attr.CurrentArmor > 0)
        {
            // Armor is printed as a plain value with no plus sign or unit.
            pre += string.Format("{0}{1}", m_stringArmorPre, attr.CurrentArmor);
            aft = string.Format("{0}{1}", m_stringArmorAft, attr.ArmorList[Mathf.Min(attr.maxLevel - 1, attr.Iitem.Level)]);
        }
        else
        {
            // When the role has none of these attributes both texts end up empty.
            aft = "";
        }

        
        m_roleAttributePreText.text = pre;
        m_roleAttributeAftText.text = aft;

    }


    //******************************
    //枪械
    //******************************
    void RefreshGun()
    {
        // Every gun control is hidden first; the branches below then switch on only the controls
        // for the gun's state: not owned, owned but not equipped, upgradable, or at max level.
        m_gunPanel.SetActive(true);
        m_gunAftPanel.SetActive(false);
        m_gunUpgradeToSpecifiedLevelButton.SetActive(false);
        m_gunUpgradeToMaxButton.SetActive(false);
        m_gunMaxLevelButton.SetActive(false);
        m_gunMaxLevelMark.SetActive(false);
        m_gunUnlockButton.SetActive(false);
        m_gunUpgradePanel.SetActive(false);
        m_gunEquipButton.SetActive(false);
        m_gunMessagePanel.SetActive(false);

        GunData data = GunManager.instance.GetGunDataByItemID(m_item.itemId);
        m_gunModel.init(m_item.itemId, false);
        // A count above zero means the gun is owned; otherwise the unlock branch at the bottom
        // runs.
        if (data.Iitem.Count > 0)
        {
            // While SideWeaponID is below 1100 and this gun is not the main weapon, the panel
            // offers equipping it instead of upgrades.
            if (GunManager.SideWeaponID < 1100 && m_item.itemId != GunManager.MainWeaponID)
            {
                m_gunMessagePanel.SetActive(true);

                m_gunMessageText.text = PushManagerY.instance.GetPushMessage(data.Iitem.itemId, data.GetCurrentLevel());
                m_gunEquipButton.SetActive(true);
            }
            else
            {
                m_gunUpgradePanel.SetActive(true);
                // Current stats are read at index Level - 1, while the target stats below pass the
                // target level itself to the same getters.
                m_gunDegreePreText.text = m_stringDegree + data.Iitem.Level;
                float damage = data.GetDamageRate(data.Iitem.Level - 1);
                float firingRate = data.GetFiringRate(data.Iitem.Level - 1);
                float cri = data.GetCriRate(data.Iitem.Level - 1);

                // Current-only sliders get 0 as their second value; the after sliders compare the
                // current value with the target value.
                m_gunDamagePreSlider.Init(damage, 0f);
                m_gunFiringRatePreSlider.Init(firingRate, 0f);
                m_gunCRIPreSlider.Init(cri, 0f);

                if (data.Iitem.Level < data.m_maxLevel)
                {

                    m_gunAftPanel.SetActive(true);
                    // Below the specified level the panel offers an upgrade to that level; from
                    // there up to max it offers an upgrade straight to max level.
                    if (data.Iitem.Level < data.m_spcifiedLevel)
                    {
                        m_gunDegreeAftText.text = m_stringDegree + data.m_spcifiedLevel;
                        m_gunUpgradeToSpecifiedLevelButton.SetActive(true);
                        float damageAft = data.GetDamageRate(data.m_spcifiedLevel);
                        float firingRateAft = data.GetFiringRate(data.m_spcifiedLevel);
                        float criAft = data.GetCriRate(data.m_spcifiedLevel);

                        m_gunDamageAftSlider.Init(damage, damageAft);
                        m_gunFiringRateAftSlider.Init(firingRate, firingRateAft);
                        m_gunCRIAftSlider.Init(cri, criAft);

                        // Pay button is always enabled, shows blank labels and pays in diamonds.
                        m_gunPayUpgradeToSpecifiedLevel.init(data.m_upgradeToSpecifideLevelPayID, () => true, " ", " ", TypeButtonPay.TypeDiamond, 0);

                    }
                    else
                    {
                        m_gunDegreeAftText.text = m_stringDegree + data.m_maxLevel;
                        m_gunUpgradeToMaxButton.SetActive(true);
                        float damageAft = data.GetDamageRate(data.m_maxLevel);
                        float firingRateAft = data.GetFiringRate(data.m_maxLevel);
                        float criAft = data.GetCriRate(data.m_maxLevel);

                        m_gunDamageAftSlider.Init(damage, damageAft);
                        m_gunFiringRateAftSlider.Init(firingRate, firingRateAft);
                        m_gunCRIAftSlider.Init(cri, criAft);

                        m_gunPayUpgrageToMaxLevel.init(data.m_upgradeToMaxPayID, () => true, " ", " ", TypeButtonPay.TypeDiamond, 0);
                    }
                }
                else
                {
                    // At max level no after panel is shown, only the max marks, and the push
                    // manager is told the push is over.
                    m_gunMaxLevelMark.SetActive(true);
                    m_gunMaxLevelButton.SetActive(true);
                    PushManagerY.instance.OnPushOver();
                }

            }
        }
        else
        {
            m_gunUnlockButton.SetActive(true);
            // Unlock pays with gold through the gun's unlock config, and a push message for the
            // gun's current level is shown beside it.
            m_gunPayUnlock.init(data.m_unlockPayID, () => true, " ", " ", TypeButtonPay.TypeGold, 0);
            m_gunMessagePanel.SetActive(true);

            m_gunMessageText.text = PushManagerY.instance.GetPushMessage(data.Iitem.itemId, data.GetCurrentLevel());
        } 
    }

    //******************************
    //宠物
    //******************************
    void RefreshPet()
    {
        // Same reset-then-enable pattern as RefreshGun, applied to the pet controls.
        m_petPanel.SetActive(true);
        m_petUpgradeAftPanel.SetActive(false);
        m_petMaxLevelMark.SetActive(false);
        m_petUpgradeToMaxButton.SetActive(false);
        m_petUpgradeToSpecifiedLevelButton.SetActive(false);
        m_petMaxLevelButton.SetActive(false);
        m_petUnlock.SetActive(false);
        m_petUpgradePanel.SetActive(false);
        m_petEquip.SetActive(false);
        m_petMessagePanel.SetActive(false);

        PetData data = PetManagerY.instance.GetPetData(m_item.itemId);
        m_petModel.init(m_item.itemId, false);
        if (data.Iitem.Count > 0)
        {
            // The upgrade view is shown only while EquippedPetItemID is 31 or more; otherwise an
            // owned pet gets just the equip button.
            if (PetManagerY.EquippedPetItemID >= 31)
            {
                m_petUpgradePanel.SetActive(true);
                m_petDegreePreText.text = m_stringDegree + data.Iitem.Level;
                // As for guns, current stats are read at Level - 1 and the target stats at the
                // specified or max level itself.
                float damage = data.GetDamageRate(data.Iitem.Level - 1);
                float firingRate = data.GetFiringRate(data.Iitem.Level - 1);
                float existTime = data.GetExisitTimeRate(data.Iitem.Level - 1);

                m_petDamagePreSlider.Init(damage, 0f);
                m_petFiringRatePreSlider.Init(firingRate, 0f);
                m_petExistTimePreSlider.Init(existTime, 0f);

                if (data.Iitem.Level < data.m_maxLevel)
                {

                    m_petUpgradeAftPanel.SetActive(true);
                    // Below the specified level the target is the specified level, otherwise the
                    // max level, each with its own diamond pay config.
                    if (data.Iitem.Level < data.m_specifiedLevel)
                    {
                        m_petDegreeAftText.text = m_stringDegree + data.m_specifiedLevel;
                        m_petUpgradeToSpecifiedLevelButton.SetActive(true);
                        float damageAft = data.GetDamageRate(data.m_specifiedLevel);
                        float firingRateAft = data.GetFiringRate(data.m_specifiedLevel);
                        float existTimeAft = data.GetExisitTimeRate(data.m_specifiedLevel);

                        m_petDamageAftSlider.Init(damage, damageAft);
                        m_petFiringRateAftSlider.Init(firingRate, firingRateAft);
                        m_petExistTimeAftSlider.Init(existTime, existTimeAft);

                        m_petPayUpgradeToSpecifiedLevel.init(data.m_upgradeToSpecifiedLevelPayID, () => true, " ", " ", TypeButtonPay.TypeDiamond, 0);

                    }
                    else
                    {
                        m_petDegreeAftText.text = m_stringDegree + data.m_maxLevel;
                        m_petUpgradeToMaxButton.SetActive(true);
                        float damageAft = data.GetDamageRate(data.m_maxLevel);
                        float firingRateAft = data.GetFiringRate(data.m_maxLevel);
                        float existTimeAft = data.GetExisitTimeRate(data.m_maxLevel);

                        m_petDamageAftSlider.Init(damage, damageAft);
                        m_petFiringRateAftSlider.Init(firingRate, firingRateAft);
                        m_petExistTimeAftSlider.Init(existTime, existTimeAft);
                        m_petPayUpgradeToMaxLevel.init(data.m_upgradeToMaxLevelPayID, () => true, " ", " ", TypeButtonPay.TypeDiamond, 0);
                    }
                }
                else
                {
                    // Max level: both max markers are shown and the push manager is told the push
                    // is over.
                    m_petMaxLevelButton.SetActive(true);
                    m_petMaxLevelMark.SetActive(true);
                    PushManagerY.instance.OnPushOver();
                }
            }
            else
            {
                m_petEquip.SetActive(true);
            }
        }
        else
        {
            // A pet that is not owned shows the unlock button, paid in gold, and the push message
            // for its current level.
            m_petMessagePanel.SetActive(true);
            m_petUnlock.SetActive(true);
            m_petPayUnlock.init(data.m_unlockPayID, () => true, " ", " ", TypeButtonPay.TypeGold, 0);
            m_petMessageText.text = PushManagerY.instance.GetPushMessage(data.Iitem.itemId, data.GetCurrentLevel());
        }

    }

    //******************************
    //功能
    //******************************
    public void OnClickEquip()
    {
        // For a gun, the tip is shown first, then the gun becomes the side weapon only while
        // SideWeaponID is below 1100; if not, only an error is logged when the main weapon is also
        // below 1100.
        if (m_item.tag == "gun")
        {
            UIManager.instance.showAlertTip(m_stringGunEquipSucess);
            if (GunManager.SideWeaponID < 1100)
            {
                GunManager.instance.SetSideWeaponItemID(m_item.itemId);
            }
            else if (GunManager.MainWeaponID < 1100)
            {
                ZPStudio.Logger.Error("主武器丢失");
            }
            Refresh();
        }
        else if (m_item.tag == "pet")
        {
            UIManager.instance.showAlertTip(m_stringPetEquipSucess);
            // For a pet, equipping simply replaces the equipped pet and redraws.
            PetManagerY.instance.SetEquippedPet(m_item.itemId);
            Refresh();
        }
    }

    public void OnClickUnlock()
    {
        // Returns at once when the item is already owned, so an unlock purchase is never started
        // twice for a held item.
        if (m_item.Count > 0)
            return;
        if (m_item.tag == "gun")
        {
            GunData gunData = GunManager.instance.GetGunDataByItemID(m_item.itemId);
            // Buys one unit with the gun's unlock config; the result arrives in OnBuyUnlock.
            PayTools.BuyItem(m_item.itemId, gunData.m_unlockPayID, 1, m_payPos, OnBuyUnlock);
        }
        else if (m_item.tag == "pet")
        {
            PetData petData = PetManagerY.instance.GetPetData(m_item.itemId);
            PayTools.BuyItem(m_item.itemId, petData.m_unlockPayID, 1, m_payPos, OnBuyUnlock);
        }
    }

    /// <summary>
    /// Handles the result of an unlock purchase; on failure nothing changes.
    /// </summary>
    void OnBuyUnlock(bool state)
    {
        if (state)
        {
            if (m_item.tag == "gun")
            {
                GunManager.instance.UnlockGunByItemID(m_item.itemId);
                // A freshly unlocked gun becomes the main weapon when SideWeaponID is 1100 or
                // more, and the side weapon otherwise.
                if (GunManager.SideWeaponID >= 1100)
                {
                    GunManager.instance.SetMainWeaponItemID(m_item.itemId);
                }
                else
                {
                    GunManager.instance.SetSideWeaponItemID(m_item.itemId);
                }
				Refresh();
            }
            else if (m_item.tag == "pet")
            {
                PetManagerY.instance.UnLockPetByItemID(m_item.itemId);
                // A freshly unlocked pet is equipped at once, so the redraw that follows finds it
                // equipped.
                PetManagerY.instance.SetEquippedPet(m_item.itemId);
				Refresh();
            }
        }
    }

    public void OnClickUpgrade()
    {
        if (m_item.tag == "role")
        {
            RoleAttr attr = RoleManager.instance.getRoleAttr(m_item.itemId);
            // Role upgrade pays with the config for the current level and targets level + 1, e.g.
            // level 2 asks for level 3; the result goes to OnUpgrade.
            PayTools.UpgradeItem(attr.itemID, attr.getUpgradePayConfigID(GameHelper.getLevel(attr)), GameHelper.getLevel(attr) + 1, m_payPos, OnUpgrade);
        }
        else
        {
            ZPStudio.Logger.Error("请填写此处代码");
        }
    }

    /// <summary>
    /// Shared callback for all upgrade purchases: on success it only shows a tip per tag, and the
    /// redraw comes from the item event listeners.
    /// </summary>
    void OnUpgrade(bool state)
    {
        if (state)
        {
            if (m_item.tag == "role")
            {
                // Saving YIsFirstUpgrade as 1 makes GetIsGuideUpgrade false from then on, so the
                // first-upgrade guide step is not triggered again.
                PlayerUtils.Save("YIsFirstUpgrade", 1);
                UIManager.instance.showAlertTip(m_stringRoleUpgradeSucess);
                // Advances the guide once the guide role has reached minLevel + 1 and no
                // first-revive flag is saved.
                if (GetIsGuideClose())
                {
                    m_guideManager.ShowNextStep();
                }
            }
            else if (m_item.tag == "gun")
            {
                UIManager.instance.showAlertTip(m_stringGunUpgradeSucess);
            }
            else if (m_item.tag == "pet")
            {
                UIManager.instance.showAlertTip(m_stringPetUpgradeSucess);
            }
            else
            {
                ZPStudio.Logger.Error("异常tag");
            }
        }
    }

    public void OnClickUpgradeToSpecifiedLevel()
    {
        if (m_item.tag == "gun")
        {
            GunData data = GunManager.instance.GetGunDataByItemID(m_item.itemId);
            // Upgrades a gun or pet to its specified level with that level's pay config; the
            // target level is passed as it is.
            PayTools.UpgradeItem(m_item.itemId, data.m_upgradeToSpecifideLevelPayID, data.m_spcifiedLevel, m_payPos, OnUpgrade);
        }
        else if (m_item.tag == "pet")
        {
            PetData data = PetManagerY.instance.GetPetData(m_item.itemId);
            PayTools.UpgradeItem(m_item.itemId, data.m_upgradeToSpecifiedLevelPayID, data.m_specifiedLevel, m_payPos, OnUpgrade);
        }
        else
        {
            ZPStudio.Logger.Error("请填写此处代码");
        }
    }

    public void OnClickUpgradeToMaxLevel()
    {
        if (m_item.tag == "role")
        {
            RoleAttr attr = RoleManager.instance.getRoleAttr(m_item.itemId);
            // Each tag uses its own max-level pay config and passes the max level as the target.
            PayTools.UpgradeItem(m_item.itemId, attr.quickUpgradePayConfigId, attr.getMaxLevel(), m_payPos, OnUpgrade);
        }
        else if(m_item.tag == "gun")
        {
            GunData data = GunManager.instance.GetGunDataByItemID(m_item.itemId);
            PayTools.UpgradeItem(m_item.itemId, data.m_upgradeToMaxPayID, data.m_maxLevel, m_payPos, OnUpgrade);
        }
        else if (m_item.tag == "pet")
        {
            PetData data = PetManagerY.instance.GetPetData(m_item.itemId);
            PayTools.UpgradeItem(m_item.itemId, data.m_upgradeToMaxLevelPayID, data.m_maxLevel, m_payPos, OnUpgrade);
        }
    }

    public void OnClose()
    {
        Hide();
    }
    //******************************
    //其他功能
    //******************************
    void PlayUpgradeEffect()
    {
        if (m_item.tag == "role")
        {

        }
        else if (m_item.tag == "gun")
        {

        }
        else if (m_item.tag == "pet")
        {

        }
        else
        {
            ZPStudio.Logger.Error("异常tag");
        }
    }

    /// <summary>
    /// True only when the role on screen is the guide role, the guide role is still at or below its
    /// minimum level, and neither YIsFirstUpgrade nor YIsFirstRevive has been saved.
    /// </summary>
    bool GetIsGuideUpgrade()
    {
        bool isGuide = false;
        // Compares item ids rather than objects, so any RoleAttr for the same item matches.
        if (m_roleAttr.Iitem.itemId == m_guideRoleAttr.Iitem.itemId &&
            m_guideRoleAttr.Iitem.Level <= m_guideRoleAttr.minLevel)
        {
            if (PlayerUtils.GetInt("YIsFirstUpgrade", 0) <= 0 &&
                PlayerUtils.GetInt("YIsFirstRevive", 0) <= 0)
            {
                isGuide = true;
            }
                
        }
        return isGuide;
    }

    /// <summary>
    /// True when the role on screen is the guide role, its level is exactly minLevel + 1, and
    /// YIsFirstRevive has not been saved; YIsFirstUpgrade is not checked, because OnUpgrade saves
    /// it just before calling this.
    /// </summary>
    bool GetIsGuideClose()
    {
        bool isGuide = false;
        if (m_roleAttr.Iitem.itemId == m_guideRoleAttr.Iitem.itemId &&
            m_guideRoleAttr.Iitem.Level == (m_guideRoleAttr.minLevel+1) )
        {
            if (!(PlayerUtils.GetInt("YIsFirstRevive", 0) > 0) )
            {
                isGuide = true;
            }
        }
        return isGuide;
    }
}
