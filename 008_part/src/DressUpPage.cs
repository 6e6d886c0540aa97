/*
 * The page keeps only an index and reads its config afresh through the subclass on every use, and
 * Refresh redraws labels, stars and buttons from it. Awake registers the page and its swipe
 * handlers. OnEnable and OnDisable pair the item-event listeners, so upgrades and count changes
 * redraw the page only while it is shown. Purchases go through GameHelper.dealPay with the page's
 * payPos, and item events then bring the new state to the screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A page of the dress-up menu: one config at a time by its index, counting from 1, with unlock,
/// upgrade, quick upgrade and putting it in use. Index 0 is the gift-pack slot, shown while the pack
/// is not yet owned; unlocking it opens the pack's gift popup. A page names its panel, its count,
/// the config at an index, which one is in use and how to put one in use.
/// </summary>
public abstract class DressUpPage<TConfig> : MonoBehaviour where TConfig : IPayData
{
    public Text m_labelName;
    public Text m_labelDescription;
    public Image m_spriteItem;
    public UILevelStar m_levelStar;

    public ButtonPayConfig m_buttonUnlock;
    public string m_stringUnlock;
    public ButtonPayConfig m_buttonUpgrade;
    public string m_stringUpgrade;
    public string m_stringUpgradeMax;
    public ButtonPayConfig m_buttonQuickUpgrade;
    public string m_stringQuickUpgrade;

    public GameObject m_objectEquip;
    public UIPositionPoint m_positionPoint;

    /// <summary>
    /// 0 is the gift-pack slot; 1 to getCount() are configs.
    /// </summary>
    private int m_index;

    /// <summary>
    /// Looked up on each read, so it always follows the current m_index.
    /// </summary>
    private TConfig m_config
    {
        get
        {
            return getConfig(m_index);
        }
    }

    protected abstract string panelName { get; }

    protected abstract PayPosCustom payPos { get; }

    /// <summary>
    /// Keeps this page as the one its static entry points show.
    /// </summary>
    protected abstract void setInstance();

    protected abstract int getCount();

    protected abstract TConfig getConfig(int index);

    protected abstract bool isCurrent(TConfig config);

    protected abstract void setCurrent(TConfig config);

    public void Awake()
    {
        setInstance();
        GameHelper.addTouchListener(this, OnClickPrevious, OnClickNext);
    }

    public void OnEnable()
    {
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

    /// <summary>
    /// Entry point for a subclass showing the page at a given config index.
    /// </summary>
    protected void init(int index)
    {
        m_index = index;
        Refresh();
    }

    private bool isGetPackage()
    {
        return CallsManager.instance.isZXJPackage();
    }

    private void Refresh()
    {
        int count = getCount();
        // While the pack is owned, slot 0 is skipped and gets no dot. With count 4 and the pack
        // owned, index 1 is dot 0 of 4. Unowned, there are 5 dots and the index is used as it
        // stands.
        m_positionPoint.init(isGetPackage() ? m_index - 1 : m_index, isGetPackage() ? count : count + 1);
        if (m_index == 0)
        {
            Item package = ItemManager.instance.GetItem(CallsManager.instance.getZXJPackage());
            RefreshItem(package);
            m_levelStar.gameObject.SetActive(false);
            m_objectEquip.SetActive(false);
            m_buttonUnlock.gameObject.SetActive(true);
            // No pay id and always enabled: this button does not pay, because OnClickUnlock opens
            // the gift popup for slot 0.
            m_buttonUnlock.init(-1, () => true, m_stringUnlock);
            m_buttonUpgrade.gameObject.SetActive(false);
            m_buttonQuickUpgrade.gameObject.SetActive(false);
            return;
        }
        TConfig config = m_config;
        RefreshItem(config.Iitem);
        m_levelStar.gameObject.SetActive(config.isGet());
        if (config.isGet())
        {
            m_levelStar.init(GameHelper.getLevel(config));
            // The equip button shows only for an owned config that is not already in use.
            m_objectEquip.SetActive(!isCurrent(config));
            m_buttonUnlock.gameObject.SetActive(false);
            m_buttonUpgrade.gameObject.SetActive(true);
            m_buttonQuickUpgrade.gameObject.SetActive(true);
            // The price is the one for the current level, and the last argument is the levels
            // left. For example, max 5 at level 2 leaves 3.
            m_buttonUpgrade.init(config.getPayConfigIDUpgradeByLevel(GameHelper.getLevel(config)), () => !GameHelper.isMaxLevel(config), m_stringUpgrade, m_stringUpgradeMax, TypeButtonPay.Upgrade, config.getMaxLevel() - GameHelper.getLevel(config));
            m_buttonQuickUpgrade.init(config.getPayConfigIDQuickUpgrade(), () => !GameHelper.isMaxLevel(config), m_stringQuickUpgrade, m_stringUpgradeMax, TypeButtonPay.QuickUpgrade);
        }
        else
        {
            m_objectEquip.SetActive(false);
            m_buttonUnlock.gameObject.SetActive(true);
            m_buttonUnlock.init(config.getPayConfigIDUnlock(), () => true, m_stringUnlock, null, TypeButtonPay.Unlock);
            m_buttonUpgrade.gameObject.SetActive(false);
            m_buttonQuickUpgrade.gameObject.SetActive(false);
        }
    }

    private void RefreshItem(Item item)
    {
        m_labelName.text = item.name;
        m_labelDescription.text = item.description;
        ImageUtil.SetSprite(m_spriteItem, item.spriteName);
    }

    /// <summary>
    /// Steps through 1..count, passing through the gift-pack slot 0 while the pack is not owned.
    /// </summary>
    public void OnClickPrevious()
    {
        m_index--;
        // With the pack owned, stepping back from 1 wraps to the last config. Without it, stepping
        // back from 0 wraps.
        if (m_index < (isGetPackage() ? 1 : 0))
        {
            m_index = getCount();
        }
        Refresh();
    }

    public void OnClickNext()
    {
        m_index++;
        if (m_index > getCount())
        {
            // Past the last config, wraps to 1 while the pack is owned, otherwise to the gift-pack
            // slot 0.
            m_index = isGetPackage() ? 1 : 0;
        }
        Refresh();
    }

    public void OnClickUnlock()
    {
        if (m_index == 0)
        {
            // Slot 0 never pays; the treasure animation plays first and the gift popup opens when
            // it ends.
            UIModelShow.instance.PlayTreasureAnimation(() => GiftUI.Show(GiftType.ZJGift, null, false));
        }
        else if (!m_config.isGet())
        {
            GameHelper.dealPay(m_config, DealReason.Unlock, payPos);
        }
    }

    public void OnClickUpgrade()
    {
        // Slot 0 has no config to upgrade, and unowned or maxed configs cannot be upgraded.
        if (m_index != 0 && m_config.isGet() && !GameHelper.isMaxLevel(m_config))
        {
            GameHelper.dealPay(m_config, DealReason.Upgrade, payPos);
        }
    }

    public void OnClickQuickUpgrade()
    {
        if (m_index != 0 && m_config.isGet() && !GameHelper.isMaxLevel(m_config))
        {
            GameHelper.dealPay(m_config, DealReason.QuickUpgrade, payPos);
        }
    }

    public void OnClickEquip()
    {
        if (m_index != 0 && m_config.isGet())
        {
            setCurrent(m_config);
            // Redraws so the equip button hides for the config now in use.
            Refresh();
        }
    }

    public void OnClose()
    {
        // Hides this panel before returning to the main menu.
        UIManager.instance.HidePanel(panelName, false);
        UIMain.Show();
    }
}
