/*
 * Runs an item purchase panel. Show opens it through UIManager and then calls init on the static
 * instance that Awake set, so the panel must already have woken by then. init stores the item and
 * a close mode. A buy click logs the pay intent, then picks the item's payment object by its tag
 * (role, rider or equipment) and passes it to GameHelper.dealPay. While the panel is enabled it
 * listens for ItemUpgradeEvent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

// 解锁界面
public class UIGameBuy : MonoBehaviour
{
    const string c_name = "UIGameBuy";
    /// <summary>
    /// Show calls init through this right after ShowPanelExpand, so it must refer to the live
    /// panel.
    /// </summary>
    public static UIGameBuy instance;

    /// <summary>
    /// Close mode from Show: 1 resumes the game when closing, 0 only hides the panel.
    /// </summary>
    protected int m_type;
    private Item m_item;

    public void Awake()
    {
        instance = this;
    }

    public static void Show(int id, int type = 0)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        instance.init(id, type);
    }

    public void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so it is registered only while the
        // panel is active.
        GameEventDispatcher.addListener("ItemUpgradeEvent", onLevelEvent);
    }

    public void OnDisable()
    {

        GameEventDispatcher.removeListener("ItemUpgradeEvent", onLevelEvent);
    }



    void onLevelEvent(object sender, GameEvent evt)
    {
    }

    protected void init(int id, int type)
    {
        m_type = type;
        // Looked up by id; onClickBuyInGame reads its tag, itemId and Count.
        m_item = ItemManager.instance.GetItem(id);
    }

    public void OnClose()
    {
        onClickClose();
    }

    public virtual void onClickClose()
    {
        UIManager.instance.HidePanel(c_name, false);
        // The panel is hidden first. A type of 0 or any value other than 1 stops there.
        switch (m_type)
        {
            case 0://骑士通关
                break;
            case 1://地图收益加速
                LTUIInterface.instance.ResumeGame();
                break;
        }
    }

    public void onClickBuyInGame()
    {
        // The intent is logged before any tag check, so it is sent even when no branch matches.
        LogSender.SaveIntentPayInfo(PayReason.Unlock, m_item.itemId, -1, -1, PayPos.BUY_CANNON, "");

        if (m_item.tag.Equals("role"))
        {
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(m_item.itemId);
            // A role goes to payment only while its count is zero or less, so an owned role starts
            // no payment.
            if (m_item.Count <= 0)
            {
                RoleAttr data = RoleManager.instance.getRoleAttr(m_item.itemId);
                GameHelper.dealPay(data, DealReason.NormalBean, PayPosCustom.INVALID, null);
            }
        }
        else if (m_item.tag.Equals("rider"))
        {
            Rider rider = RiderManager.instance.getRider(m_item.itemId);
            PayConfigItem payAttr = PayConfigManager.getPayConfig(rider.unlockPayItemId);

            GameHelper.dealPay(rider, DealReason.NormalBean, PayPosCustom.INVALID, null);
        }
        else if (m_item.tag.Equals("equipment"))
        {
            int orpiginalPoint = GameDataManager.getVali(G_DataType.DIAMOND, false);
            EquipmentConfig equipment = EquipmentManage.instance.getEquipmentByItemID(m_item.itemId);
            GameHelper.dealPay(equipment, DealReason.NormalBean, PayPosCustom.INVALID, null);
            orpiginalPoint = GameDataManager.getVali(G_DataType.DIAMOND, false);
        }
    }
}
