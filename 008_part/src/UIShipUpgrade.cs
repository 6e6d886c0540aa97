/*
 * Shows one ship and lets the player pay to unlock or upgrade it. Show opens the panel and passes
 * the config to init, which stores it and calls Refresh. Refresh rebuilds every label and button
 * from the ship's current level. While the panel is enabled it listens for item upgrade and
 * count-change events and refreshes on each one, so a finished payment appears without reopening
 * the panel. The three click handlers check ownership and max level again before passing the
 * config to GameHelper.dealPay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ship's screen: its four properties at the current level and, below max level, at the next;
/// unlock, upgrade and quick upgrade are paid through the ship's pay configs.
/// </summary>
public class UIShipUpgrade : MonoBehaviour
{
    private const string c_name = "UIShipUpgrade";
    /// <summary>
    /// Refresh writes this many rows, so both label lists need at least four entries.
    /// </summary>
    private const int c_propertyCount = 4;
    private static UIShipUpgrade s_instance;

    public Text m_labelName;
    public Image m_spriteItem;
    public UILevelStar m_levelStar;
    public List<Text> m_listLabelProperty;
    public List<Text> m_listLabelPropertyNext;

    public ButtonPayConfig m_buttonUnlock;
    public string m_stringUnlock;
    public ButtonPayConfig m_buttonUpgrade;
    public string m_stringUpgrade;
    public string m_stringUpgradeMax;
    public ButtonPayConfig m_buttonQuickUpgrade;
    public string m_stringQuickUpgrade;

    private ShipConfig m_config;

    public void Awake()
    {
        s_instance = this;
    }

    public static void Show(ShipConfig config)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        // s_instance is set only in Awake, so this call relies on the panel having woken inside
        // ShowPanelExpand.
        s_instance.init(config);
    }

    public void OnEnable()
    {
        // Added here and removed in OnDisable with the same handler, so a hidden panel does not
        // refresh and reopening the panel does not register the handler twice.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemEvent);
    }

    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemEvent);
    }

    private void OnItemEvent(object sender, GameEvent evt)
    {
        Refresh();
    }

    private void init(ShipConfig config)
    {
        m_config = config;
        Refresh();
    }

    private void Refresh()
    {
        int level = GameHelper.getLevel(m_config);
        m_labelName.text = m_config.Iitem.name;
        ImageUtil.SetSprite(m_spriteItem, m_config.Iitem.spriteName);
        m_levelStar.init(level);
        bool isMax = GameHelper.isMaxLevel(m_config);
        for (int i = 0; i < c_propertyCount; i++)
        {
            // Property rows are read with a zero-based level: at level 3 the current column reads
            // row 2 and the next column reads row 3.
            m_listLabelProperty[i].text = AdditionManager.instance.GetAddition(m_config.getPropertyInfoByLevel(level - 1, i)).desc;
            m_listLabelPropertyNext[i].gameObject.SetActive(!isMax);
            if (!isMax)
            {
                m_listLabelPropertyNext[i].text = AdditionManager.instance.GetAddition(m_config.getPropertyInfoByLevel(level, i)).desc;
            }
        }
        if (m_config.isGet())
        {
            m_buttonUnlock.gameObject.SetActive(false);
            m_buttonUpgrade.gameObject.SetActive(true);
            m_buttonQuickUpgrade.gameObject.SetActive(true);
            // The enable checks are lambdas over m_config, so they read the ship's state when the
            // button asks, not when Refresh ran. The last argument is the number of levels left:
            // max 5 at level 3 gives 2.
            m_buttonUpgrade.init(m_config.getPayConfigIDUpgradeByLevel(level), () => !GameHelper.isMaxLevel(m_config), m_stringUpgrade, m_stringUpgradeMax, TypeButtonPay.Upgrade, m_config.getMaxLevel() - level);
            m_buttonQuickUpgrade.init(m_config.getPayConfigIDQuickUpgrade(), () => !GameHelper.isMaxLevel(m_config), m_stringQuickUpgrade, m_stringUpgradeMax, TypeButtonPay.QuickUpgrade);
        }
        else
        {
            m_buttonUnlock.gameObject.SetActive(true);
            m_buttonUnlock.init(m_config.getPayConfigIDUnlock(), () => true, m_stringUnlock, null, TypeButtonPay.Unlock);
            m_buttonUpgrade.gameObject.SetActive(false);
            m_buttonQuickUpgrade.gameObject.SetActive(false);
        }
    }

    public void OnClickUnlock()
    {
        // Each handler repeats its state check, so a click pays only in the state its button
        // stands for.
        if (!m_config.isGet())
        {
            GameHelper.dealPay(m_config, DealReason.Unlock, PayPosCustom.船升级界面);
        }
    }

    public void OnClickUpgrade()
    {
        if (m_config.isGet() && !GameHelper.isMaxLevel(m_config))
        {
            GameHelper.dealPay(m_config, DealReason.Upgrade, PayPosCustom.船升级界面);
        }
    }

    public void OnClickQuickUpgrade()
    {
        if (m_config.isGet() && !GameHelper.isMaxLevel(m_config))
        {
            GameHelper.dealPay(m_config, DealReason.QuickUpgrade, PayPosCustom.船升级界面);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
    }
}
