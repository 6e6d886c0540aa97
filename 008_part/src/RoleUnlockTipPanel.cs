/*
 * Popup offering to unlock the role that RoleManager marks as on display. Refresh reads that
 * role's unlock pay config and shows its coin, diamond or money price; when the player cannot
 * afford a coin or diamond price, it shows a store pack of that currency instead. Buying goes
 * through PayTools, and on success the UI moves on to game preparation and RoleManager unlocks the
 * role. Closing resets the main UI to an unlocked role.
 */
using System;
using UILib;
using UnityEngine;
using UnityEngine.UI;
using ZPStudio;

public class RoleUnlockTipPanel : MonoBehaviour
{
    private const string m_name = "YRoleUnlockTip";

    public Image m_icon;

    public Text m_priceText;

    public Text m_itemNameText;

    public static RoleUnlockTipPanel instance;

    public string m_stringCoin = "金币";
    public string m_stringDiamond = "钻石";
    public string m_stringRMB = "元";

    /// <summary>
    /// Set by Refresh; OnClickBuy and OnBuy read it, so Show must have run first.
    /// </summary>
    private RoleAttr m_roleAtt;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        instance.Init();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name, false);
    }

    private void Init()
    {
        Refresh();
    }

    private void Refresh()
    {
        // Needs a current role; GetCurrentRoleAttrs returns null when no role has the current
        // index.
        m_roleAtt = RoleManager.instance.GetCurrentRoleAttrs();
        PayConfigItem payConfig = PayConfigManager.getPayConfig(m_roleAtt.unlockPayConfigId);
        Item coinItem = ItemManager.instance.GetItem(ItemID.Coin);
        Item diamondItem = ItemManager.instance.GetItem(ItemID.Diamond);

        // Prices are tried in the order coin, diamond, money, and the first positive one decides
        // the display; if none is positive the texts keep their previous values.
        if (payConfig.priceInCoin > 0)
        {
            // Example: priceInCoin 500 with 300 coins held shows the store pack giving priceInLess
            // coins, with its store price and icon, instead of the role.
            if (coinItem.Count < payConfig.priceInCoin)
            {
                StoreItemModel storeItemModel = StoreManager.instance.GetStoreItemModelByItemAndNum(2, payConfig.priceInLess);
                // Without a matching store item the error is logged and the panel keeps its
                // earlier texts.
                if(storeItemModel == null)
                {
                    ZPStudio.Logger.Error("空指针");
                    return;
                }
                m_priceText.text = storeItemModel.price;
                m_itemNameText.text = string.Format("{0}{1}", payConfig.priceInLess, m_stringCoin);
                ImageUtil.SetSprite(m_icon, storeItemModel.iconName);
            }
            else
            {
                m_priceText.text = string.Format("{0}{1}", payConfig.priceInCoin, m_stringCoin);
                m_itemNameText.text = m_roleAtt.Iitem.name;
                ImageUtil.SetSprite(m_icon, m_roleAtt.Iitem.spriteName);
            }
        }
        else if (payConfig.priceInDiamond > 0)
        {
            if (diamondItem.Count < payConfig.priceInDiamond)
            {
                StoreItemModel storeItemModel = StoreManager.instance.GetStoreItemModelByItemAndNum(1, payConfig.priceInLess);
                if (storeItemModel == null)
                {
                    ZPStudio.Logger.Error("空指针");
                    return;
                }
                m_priceText.text = storeItemModel.price;
                m_itemNameText.text = string.Format("{0}{1}", payConfig.priceInLess, m_stringDiamond);
                ImageUtil.SetSprite(m_icon, storeItemModel.iconName);
            }
            else
            {
                m_priceText.text = string.Format("{0}{1}", payConfig.priceInDiamond, m_stringDiamond);
                m_itemNameText.text = m_roleAtt.Iitem.name;
                ImageUtil.SetSprite(m_icon, m_roleAtt.Iitem.spriteName);
            }
        }
        else if (payConfig.priceInMoney > 0)
        {
            m_priceText.text = string.Format("{0}{1}",payConfig.priceInMoney,m_stringRMB);
            m_itemNameText.text = m_roleAtt.Iitem.name;
            ImageUtil.SetSprite(m_icon, m_roleAtt.Iitem.spriteName);
        }
    }

    public void OnClose()
    {
        UIMain.instance.ResetToUnlockedRole();
        Hide();
    }


    public void OnClickBuy()
    {
        // An owned role only gets a tip and no second purchase.
        if (m_roleAtt.Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已购买");
            return;
        }
        PayTools.BuyItem(m_roleAtt.itemID, m_roleAtt.unlockPayConfigId, 1, PayPosCustom.RoleUnlockTip, OnBuy);
    }

    void OnBuy(bool state)
    {
        if (state)
        {
            // On success the main panel gives way to the preparation screen, then the role item is
            // granted and this popup closes.
            UIModelShow.instance.MoveToLeft();
            PrepareGame.Show();
            UIMain.Hide();
            RoleManager.instance.UnLockRole(m_roleAtt.itemID);
            Hide();
        }
    }
}
