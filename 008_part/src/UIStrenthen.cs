/*
 * Picks one pay-data entry at random from the unlockable entries of five managers, or the current
 * role data when none are unlockable, then shows its model and sets up the pay buttons for its
 * state. Show opens the panel and then uses the static instance, so Awake must already have stored
 * it. Each click re-checks ownership and max level before routing to GameHelper.dealPay with an
 * unlock, upgrade or quick-upgrade reason. While enabled, the panel listens for "ItemUpgradeEvent"
 * and re-initialises when the event concerns the shown item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStrenthen : MonoBehaviour
{
    private const string c_name = "UIStrenthen";
    private static UIStrenthen instance;
    public UIModelHelper m_model;
    /// <summary>
    /// Chosen once per init; the buttons, the click guards and the event filter all read this same
    /// entry.
    /// </summary>
    private IPayData m_data;
    public ButtonPayConfig m_buttonUnlock;
    public string m_stringUnlock;
    public string m_stringUpgradeMax;
    public ButtonPayConfig m_buttonUpgrade;
    public string m_stringUpgrade;
    public ButtonPayConfig m_buttonQuickUpgrade;
    public string m_stringQuickUpgrade;
    public void Awake()
    {
        instance = this;
    }
    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        instance.init();
    }
    private void init()
    {
        m_data = getData();
        Refresh();
    }
    private void Refresh()
    {
        RefreshModel();
        RefreshButton();
    }
    private void RefreshButton()
    {
        // Three states: not owned shows only the unlock button; owned at max level reuses the
        // unlock button for the max-level label; owned below max shows upgrade and quick upgrade.
        if (m_data.isGet())
        {
            if (GameHelper.isMaxLevel(m_data))
            {
                // A null pay config with m_stringUpgradeMax makes the unlock button a label for
                // the max-level state rather than a purchase.
                m_buttonUnlock.init(null, () => true, m_stringUpgradeMax, null, TypeButtonPay.junGong, 0);
                m_buttonUpgrade.gameObject.SetActive(false);
                m_buttonQuickUpgrade.gameObject.SetActive(false);
            }
            else
            {
                m_buttonUnlock.gameObject.SetActive(false);
                m_buttonUpgrade.init(m_data.getPayConfigIDUpgradeByLevel(GameHelper.getLevel(m_data)), () => true, m_stringUpgrade, null, TypeButtonPay.junGong, 0);
                m_buttonQuickUpgrade.init(m_data.getPayConfigIDQuickUpgrade(), () => true, m_stringQuickUpgrade, null, TypeButtonPay.junGong, 0);
            }
        }
        else
        {
            m_buttonUnlock.init(m_data.getPayConfigIDUnlock(), () => true, m_stringUnlock, null, TypeButtonPay.junGong, 0);
            m_buttonUpgrade.gameObject.SetActive(false);
            m_buttonQuickUpgrade.gameObject.SetActive(false);
        }
    }
    private void RefreshModel()
    {
        // m_data must also implement IItemData, or this cast throws InvalidCastException.
        m_model.init(((IItemData)m_data).Iitem, false);
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
    }
    public void OnClicUnlock()
    {
        // Repeats the button-state check, so a click that arrives after the item was obtained does
        // not start a second payment.
        if (!m_data.isGet())
        {
            GameHelper.dealPay(m_data, DealReason.unlock, PayPosCustom.BackpackShow, null);
        }
    }
    public void OnClickUpgrade()
    {
        if (m_data.isGet() && !GameHelper.isMaxLevel(m_data))
        {
            GameHelper.dealPay(m_data, DealReason.upgrade, PayPosCustom.BackpackShow, null);
        }
    }
    public void OnClickQuickUpgrade()
    {
        if (m_data.isGet() && !GameHelper.isMaxLevel(m_data))
        {
            GameHelper.dealPay(m_data, DealReason.quickUpgrade, PayPosCustom.BackpackShow, null);
        }
    }
    private IPayData getData()
    {
        List<IPayData> list = new List<IPayData>();
        list.AddRange(GameHelper.getListAvailableUnlock(RoleManager.instance));
        list.AddRange(GameHelper.getListAvailableUnlock(CompanionManager.instance));
        list.AddRange(GameHelper.getListAvailableUnlock(EquipmentManage.instance));
        list.AddRange(GameHelper.getListAvailableUnlock(BackpackManager.instance));
        list.AddRange(GameHelper.getListAvailableUnlock(PetManager.instance));
        if (list.Count > 0)
        {
            // The int overload of Random.Range excludes its maximum, so with 4 entries the index
            // is 0 to 3.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        else
        {
            return GameHelper.getDataCurrent(RoleManager.instance);
        }
    }
    public void OnEnable()
    {
        // Registered in OnEnable and removed in OnDisable, so a hidden panel does not react to
        // upgrades.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }
    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }
    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent itemUpgradedByUpgradeTypeEvent = (ItemUpgradeEvent)evt;
        // Events for any other item are ignored.
        if ((int)itemUpgradedByUpgradeTypeEvent.itemId == ((IItemData)m_data).Iitem.itemId)
        {
            // init calls getData again, so after an upgrade the panel may switch to a different
            // random item.
            init();
        }
    }
}
