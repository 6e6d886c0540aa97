/*
 * In-game upgrade panel for one role, showing current and next-level properties, level stars, a
 * model, and upgrade and quick-upgrade pay buttons, with optional guide steps. m_roleAttr is read
 * again from RoleManager on every access, so each refresh step sees the live level. Show opens the
 * panel, and init stores the role id, may advance the guide, then refreshes everything. The
 * upgrade handlers check ownership and max level before calling GameHelper.dealPay. An
 * ItemUpgradeEvent for this role advances guide step 1, refreshes the panel, and plays the normal
 * or max-level upgrade sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInGame : MonoBehaviour
{
    private const string Name = "UpgradeInGame";
    private static UpgradeInGame instance;
    private int m_roleId;
    /// <summary>
    /// Not cached: every read asks RoleManager, so after an upgrade the values are current without
    /// resetting any field.
    /// </summary>
    private RoleAttr m_roleAttr
    {
        get
        {
            return RoleManager.instance.getRoleAttr(m_roleId);
        }
    }
    public List<Text> m_listTextProperty;
    public List<UILevelStar> m_listLevelStar;
    public List<GameObject> m_listObjectUpgradeNext;
    public ButtonPayConfig m_buttonUpgrade;
    public string m_stringUpgrade;
    public string m_stringUpgradeMax;
    public ButtonPayConfig m_buttonQuickUpgrade;
    public string m_stringQuickUpgrade;
    public string m_stringQuickUpgradeMax;
    public GameObject m_obejectFinger;
    public GuidManager m_guid;
    public UIModelHelper m_model;
    public GameObject m_objectMax;
    public static void Show(int roleId, bool isGuid)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, Name, 3000);
        instance.init(roleId, isGuid);
    }
    private void init(int roleId, bool isGuid)
    {
        DebugLog.SendPageLog(PageID.游戏中升级界面);
        m_roleId = roleId;
        if (isGuid)
        {
            // The guide step advances before the first refresh of this showing.
            m_guid.ShowNextStep();
        }
        Refresh();
    }
    void Awake()
    {
        instance = this;
    }
    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgraded);
    }
    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgraded);
    }
    private void Refresh()
    {
        RefreshObject();
        RefreshFinger();
        RefreshProperty();
        RefreshButton();
        RefreshModel();
        RefreshLevelStar();
    }
    private void RefreshModel()
    {
        m_model.init(m_roleId, false);
    }
    private void RefreshFinger()
    {
        // The finger object is visible only when the level has reached or passed getMaxLevel.
        m_obejectFinger.SetActive(m_roleAttr.getMaxLevel() <= m_roleAttr.Iitem.Level);
    }
    private void RefreshLevelStar()
    {
        // Star 0 shows the current level. Star 1 gets the next level only below max, and is left
        // as it was at max level.
        m_listLevelStar[0].init(m_roleAttr.Iitem.Level);
        if (m_roleAttr.Iitem.Level < m_roleAttr.getMaxLevel())
        {
            m_listLevelStar[1].init(m_roleAttr.Iitem.Level + 1);
        }
    }
    private void RefreshButton()
    {
        if (m_roleAttr.isGet())
        {
            // The predicates read the live level, so each button switches to its max text once the
            // role reaches max. The upgrade pay config is chosen by the current level.
            m_buttonUpgrade.init(m_roleAttr.getPayConfigIDUpgradeByLevel(GameHelper.getLevel(m_roleAttr)), () => m_roleAttr.Iitem.Level < m_roleAttr.getMaxLevel(), m_stringUpgrade, m_stringUpgradeMax);
            m_buttonQuickUpgrade.init(m_roleAttr.getPayConfigIDQuickUpgrade(), () => m_roleAttr.Iitem.Level < m_roleAttr.getMaxLevel(), m_stringQuickUpgrade, m_stringQuickUpgradeMax);
        }
        else
        {
            m_buttonUpgrade.gameObject.SetActive(false);
            m_buttonQuickUpgrade.gameObject.SetActive(false);
        }
    }
    private void RefreshObject()
    {
        // Uses >=, so any level at or above the maximum hides the next-level objects.
        bool isMaxLevel = m_roleAttr.Iitem.Level >= m_roleAttr.getMaxLevel();
        foreach (GameObject item in m_listObjectUpgradeNext)
        {
            item.SetActive(!isMaxLevel);
        }
    }
    private void RefreshProperty()
    {
        AdditionItem attr;
        // Property ids take a zero-based level index and a slot 0 or 1. At level 3, index 2 fills
        // texts 0 and 1 with current values, and index 3 fills texts 2 and 3 with next-level
        // values.
        attr = AdditionManager.instance.GetAddition(m_roleAttr.getPropertyInfoIDByLevel(m_roleAttr.Iitem.Level - 1, 0));
        m_listTextProperty[0].text = attr.desc;
        attr = AdditionManager.instance.GetAddition(m_roleAttr.getPropertyInfoIDByLevel(m_roleAttr.Iitem.Level - 1, 1));
        m_listTextProperty[1].text = attr.desc;
        // At max level the next-level texts keep their old content, and m_objectMax is shown
        // instead.
        if (!GameHelper.isMaxLevel(m_roleAttr))
        {
            attr = AdditionManager.instance.GetAddition(m_roleAttr.getPropertyInfoIDByLevel(m_roleAttr.Iitem.Level, 0));
            m_listTextProperty[2].text = attr.desc;
            attr = AdditionManager.instance.GetAddition(m_roleAttr.getPropertyInfoIDByLevel(m_roleAttr.Iitem.Level, 1));
            m_listTextProperty[3].text = attr.desc;
            m_objectMax.SetActive(false);
        }
        else
        {
            m_objectMax.SetActive(true);
        }
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
    public void OnUpgrade()
    {
        if (m_roleAttr.isGet() && m_roleAttr.Iitem.Level < m_roleAttr.getMaxLevel())
        {
            // The upgrade log is sent only when the guard passes, while OnQuickUpgrade logs before
            // its check.
            DebugLog.SendButtonLog(ButtonID.游戏中升级, "");
            GameHelper.dealPay(m_roleAttr, DealReason.upgrade, PayPosCustom.UpgradeInGame, null);
        }
    }
    public void OnQuickUpgrade()
    {
        DebugLog.SendButtonLog(ButtonID.游戏中一键满级, "");
        if (m_roleAttr.isGet() && m_roleAttr.Iitem.Level < m_roleAttr.getMaxLevel())
        {
            GameHelper.dealPay(m_roleAttr, DealReason.quickUpgrade, PayPosCustom.UpgradeInGame, null);
        }
    }
    public void OnRoleUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent itemUpgradedByUpgradeTypeEvent = (ItemUpgradeEvent)evt;
        if ((int)itemUpgradedByUpgradeTypeEvent.itemId == m_roleId)
        {
            // The guide moves on only while guiding and on step 1, so later upgrades leave the
            // guide alone.
            if (m_guid.isGuiding() && m_guid.isCurStep(1))
            {
                m_guid.ShowNextStep();
            }
            Refresh();
            Item item = ItemManager.instance.GetItem(itemUpgradedByUpgradeTypeEvent.itemId);
            // Reads the new level from ItemManager and compares it with the role's maxLevel field.
            // Below max plays the normal upgrade sound; otherwise the max-level sound plays.
            if(item.Level < RoleManager.instance.getRoleAttr(item.itemId).maxLevel)
            {
                MusicManager.instance.PlayUpgradeRole(item.itemId - 100);
            }
            else
            {
                MusicManager.instance.PlayUpgradeRoleMax(item.itemId - 100);
            }
        }
    }
}
