/*
 * Show opens the panel and then Refresh fills it from RoleManager's current role. m_roleAttr reads
 * that role afresh on every access. While the panel is enabled it listens for ItemUpgradeEvent.
 * When the event names the role on show, Refresh redraws the page and MusicManager gets a level-up
 * cue, or a max-level cue when the top is reached. Both buttons re-check the max level at click
 * time before starting a deal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The role screen's upgrade page for the role on show: its level, the bonuses of this level and
/// the next, one upgrade or a quick upgrade to the top; closing goes back to the role screen.
/// </summary>
public class RoleUpgrade : MonoBehaviour
{
    private const string c_name = "YRoleUpgradePanel";

    /// <summary>
    /// Set in Awake; Show calls Refresh through it, so an Awake must have run before Show.
    /// </summary>
    private static RoleUpgrade instance;

    public Text m_labelName;
    public List<UILevelStar> m_listLevelStar;
    public List<Text> m_listTextProperty;
    public GameObject m_objectMax;
    public UIModelHelper m_model;
    public ButtonPayConfig m_buttonUpgrade;
    public string m_stringUpgrade;
    public string m_stringUpgradeMax;
    public ButtonPayConfig m_buttonQuickUpgrade;
    public string m_stringQuickUpgrade;
    public string m_stringQuickUpgradeMax;

    private RoleAttr m_roleAttr
    {
        get { return RoleManager.instance.GetCurrentRoleAttrs(); }
    }

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        instance.Refresh();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name);
    }

    void OnEnable()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgraded);
    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgraded);
    }

    private void Refresh()
    {
        RoleAttr role = m_roleAttr;
        // The level counts from 1. This level's bonuses are read at index level - 1 and the next
        // level's at index level. For example, level 3 reads its bonuses at index 2, reads the
        // next bonuses at index 3, and the second star shows 4.
        int level = GameHelper.getLevel(role);
        bool isMax = GameHelper.isMaxLevel(role);
        m_labelName.text = role.Iitem.name;
        m_model.init(role.Iitem, false);

        m_listLevelStar[0].init(level);
        m_listLevelStar[1].gameObject.SetActive(!isMax);
        // At max level the next-level star is hidden and the max marker shown; text slots 2 and 3
        // are then not rewritten.
        m_objectMax.SetActive(isMax);

        m_listTextProperty[0].text = AdditionManager.instance.GetAddition(role.getPropertyInfoIDByLevel(level - 1, 0)).desc;
        m_listTextProperty[1].text = AdditionManager.instance.GetAddition(role.getPropertyInfoIDByLevel(level - 1, 1)).desc;
        if (!isMax)
        {
            m_listLevelStar[1].init(level + 1);
            m_listTextProperty[2].text = AdditionManager.instance.GetAddition(role.getPropertyInfoIDByLevel(level, 0)).desc;
            m_listTextProperty[3].text = AdditionManager.instance.GetAddition(role.getPropertyInfoIDByLevel(level, 1)).desc;
        }

        // The next upgrade's pay config is looked up at the current level, so level 3 reads
        // getPayConfigIDUpgradeByLevel(3). Each lambda reads m_roleAttr when called, not the role
        // this Refresh drew.
        m_buttonUpgrade.init(role.getPayConfigIDUpgradeByLevel(level), () => !GameHelper.isMaxLevel(m_roleAttr), m_stringUpgrade, m_stringUpgradeMax, TypeButtonPay.Upgrade);
        m_buttonQuickUpgrade.init(role.getPayConfigIDQuickUpgrade(), () => !GameHelper.isMaxLevel(m_roleAttr), m_stringQuickUpgrade, m_stringQuickUpgradeMax, TypeButtonPay.QuickUpgrade);
    }

    public void OnClickUpgrade()
    {
        // This is checked again at click time, so no deal starts at max level even if the button
        // was drawn before the last upgrade.
        if (!GameHelper.isMaxLevel(m_roleAttr))
        {
            GameHelper.dealPay(m_roleAttr, DealReason.Upgrade, PayPosCustom.人物升级界面);
        }
    }

    public void OnClickQuickUpgrade()
    {
        if (!GameHelper.isMaxLevel(m_roleAttr))
        {
            GameHelper.dealPay(m_roleAttr, DealReason.QuickUpgrade, PayPosCustom.人物升级界面);
        }
    }

    public void OnRoleUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent upgradeEvent = (ItemUpgradeEvent)evt;
        // An ItemUpgradeEvent for any other item is ignored.
        if ((int)upgradeEvent.itemId != m_roleAttr.itemID)
        {
            return;
        }
        Refresh();
        // The role index is the item id minus 100; for example, item 102 gives 2.
        int roleIndex = m_roleAttr.itemID - 100;
        if (GameHelper.isMaxLevel(m_roleAttr))
        {
            MusicManager.instance.PlayUpgradeRoleMax(roleIndex);
        }
        else
        {
            MusicManager.instance.PlayUpgradeRole(roleIndex);
        }
    }

    public void OnClose()
    {
        Hide();
        UIMain.IsChangeRoleIndex = false;
        UIMain.Show();
    }
}
