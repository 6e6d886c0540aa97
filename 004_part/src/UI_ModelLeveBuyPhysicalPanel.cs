/*
 * Panel for buying stamina, either a 10-point top-up or a permanent pass. Show opens it and
 * refreshes a once-per-second count display and the two pay buttons. Each purchase first tries to
 * spend coins or diamonds as the pay config sets, and otherwise falls back to a real-money payment
 * or the model-level interface; their success callbacks re-enter the same method with force set to
 * finish the grant. While enabled it listens for HorizonPhysical count changes, so the display
 * follows a permanent pass obtained elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ModelLeveBuyPhysicalPanel : MonoBehaviour
{
    public const string c_name = "ModelLevelBuyPhysicalPanel";
    public Text m_textInfo;

    public ButtonPayConfig m_buttonEndless;
    public string m_stringEndless;
    public string m_stringEndlessPermanent;

    public ButtonPayConfig m_buttonAdd;
    public string m_stringAddFormat;

    private static UI_ModelLeveBuyPhysicalPanel _instance;

    public static UI_ModelLeveBuyPhysicalPanel instance
    {
        get { return _instance; }
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name, 0);
        // instance is set in Awake, so ShowPanel must have activated the panel before init runs.
        instance.init();
    }

    private void init()
    {
        Refresh();
    }

    private void Refresh()
    {
        RefreshInfo();
        RefreshButton();
    }

    private void RefreshButton()
    {
        m_buttonAdd.init((int)LevelIconsConstance.LEVEL_PHYSICAL_ADD, () => true, string.Format(m_stringAddFormat, 10), null
            , default(TypeButtonPay), 0);
        // The endless button's predicate is true only while no permanent pass is owned.
        m_buttonEndless.init((int)LevelIconsConstance.LEVEL_PHYSICAL_INFINITE, ()=>
        {
            return PhysicalSystem.instance.isPermanent() == false;
        }, m_stringEndless, m_stringEndlessPermanent, default(TypeButtonPay), 0);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(name);
    }

    #region 显示信息

    private void RefreshInfo()
    {
        StartCoroutine("RefreshInfo1");
    }

    IEnumerator RefreshInfo1()
    {
        // Polls every second because stamina regenerates over time; the loop ends once a permanent
        // pass is owned and the text switches to the unlimited label.
        while (!PhysicalSystem.instance.isPermanent())
        {
            m_textInfo.text = ModelLevelManager.instance.getPhysicalNumber() + "/" + ModelLevelManager.instance.getMaxPhysicalNumber();
            yield return new WaitForSeconds(1);
        }
        m_textInfo.text = "无限体力";
    }
    #endregion // 显示信息

    #region 购买体力值按钮事件

    // 点击购买体力的按钮
    public void OnClickBuyPhysical()
    {
        // Only an exact match of current and maximum stamina blocks the purchase.
        if (ModelLevelManager.instance.getMaxPhysicalNumber() == ModelLevelManager.instance.getPhysicalNumber())
        {
            UIManager.instance.showAlertTip("体力已满，无需购买体力！");
            return;
        }
        LogSender.SaveIntentPayInfo(PayReason.PAY, (int)ItemID.Physical, 10, -1, (int)PayPos.PHYSICAL_BUY_PANEL, "");
        buyPhysical();
    }

    public void buyPhysical()
    {
        dealBuyPhysical();
    }

    private void dealBuyPhysical(bool force = false)
    {
        ItemID itemID = ItemID.Null;
        int number = 0;
        string str = "";
        PayConfigItem payConfig = PayConfigManager.getPayConfig((int)LevelIconsConstance.LEVEL_PHYSICAL_ADD);
        // Coins take precedence over diamonds; with neither price set, no currency is chosen and
        // only the tip text is prepared.
        if (payConfig.priceInCoin > 0)
        {
            itemID = ItemID.GoldCoin;
            number = payConfig.priceInCoin;
            str = "消耗" + payConfig.priceInCoin + "金币，体力增加" + 10 + "点！";
        }
        else if (payConfig.priceInDiamond > 0)
        {
            itemID = ItemID.Diamond;
            number = payConfig.priceInDiamond;
            str = "消耗" + payConfig.priceInDiamond + "钻石，体力增加" + 10 + "点！";
        }
        else
        {
            str = "体力值增加" + 10 + "点";
        }

        // A currency whose ItemID value is above zero, or force, enters the grant branch.
        if ((int)itemID > 0 || force)
        {
            // 如果没有强制的话：而且使用道具类失败了：则使用美元购买
            if (itemID == ItemID.Null && force || ItemManager.instance.UseItem(itemID, number))
            {
                // Grants 10 points, shows the tip and reports the spend to the SDK with its
                // currency.
                ModelLevelManager.instance.buyPhysical(10);
                UIManager.instance.showAlertTip(str);
                if (payConfig.priceInCoin > 0)
                {
                    SDKManager.instance.sdkInstance.buy("体力值", 10, "coin", payConfig.priceInCoin);
                }
                else if (payConfig.priceInDiamond > 0)
                {
                    SDKManager.instance.sdkInstance.buy("体力值", 10, "diamond", payConfig.priceInDiamond);
                }

                return;
            }
        }

        // Reached when nothing was granted: a money price starts a payment, else the interface's
        // BuyPermanentPhysical handles it, and either callback re-enters with force on success.
        if (payConfig.priceInMoney > 0.0f)
        {
            PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Physical, 10, this.buyPhysicalMoneyResult);
        }
        else
        {
            ModelLevelUIController.ModelLevelImpl.BuyPermanentPhysical(itemID, (int)payConfig.priceInLess, this.buyPhysicalResult);
        }
    }

    private void buyPhysicalResult(bool result)
    {
        if (result)
        {
            // Re-enters with force, so a config with no coin or diamond price grants without
            // charging.
            dealBuyPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }

    private void buyPhysicalMoneyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealBuyPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }
    #endregion // 购买体力值按钮事件

    #region 购买永久体力按钮
    /// <summary>
    /// 点击购买永久体力
    /// </summary>
    public void OnClickBuyPermanentPhysical()
    {
        if (PhysicalSystem.instance.isPermanent())
        {
            UIManager.instance.showAlertTip("你已拥有永久体力,无需购买!");
            return;
        }
        LogSender.SaveIntentPayInfo(PayReason.PAY, (int)ItemID.Physical, -1, -1, (int)PayPos.PHYSICAL_BUY_PANEL, "");
        dealBuyPermanentPhysical();
    }

    private void dealBuyPermanentPhysical(bool force = false)
    {
        ItemID itemID = ItemID.Null;
        int number = 0;
        // Same currency choice and force rule as dealBuyPhysical, but the grant sets the permanent
        // pass through ModelLevelManager.buyPermanent and closes the panel.
        PayConfigItem payConfig = PayConfigManager.getPayConfig((int)LevelIconsConstance.LEVEL_PHYSICAL_INFINITE);
        if (payConfig.priceInCoin > 0)
        {
            itemID = ItemID.GoldCoin;
            number = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            itemID = ItemID.Diamond;
            number = payConfig.priceInDiamond;
        }

        if ((int)itemID > 0 || force)
        {
            if (itemID == ItemID.Null && force || ItemManager.instance.UseItem(itemID, number))
            {
                ModelLevelManager.instance.buyPermanent();
                UIManager.instance.HidePanel(c_name);
                UIManager.instance.showAlertTip("恭喜！已经购买了永久体力！");
                StopCoroutine("showPoint");
                if (payConfig.priceInCoin > 0)
                {
                    SDKManager.instance.sdkInstance.buy("无限体力值", 1, "coin", payConfig.priceInCoin);
                }
                else if (payConfig.priceInDiamond > 0)
                {
                    SDKManager.instance.sdkInstance.buy("无限体力值", 1, "diamond", payConfig.priceInDiamond);
                }

                return;
            }
        }

        if (payConfig.priceInMoney > 0.0f)
        {
            // Money fallback for the pass; success re-enters with force.
            PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Physical, 1000, this.buyPermanentPhysicalMoneyResult);
        }
        else
        {
            ModelLevelUIController.ModelLevelImpl.BuyPermanentPhysical(itemID, (int)payConfig.priceInLess, this.buyPermanentPhysicalResult);
        }
    }

    public void buyPermanentPhysicalResult(bool result)
    {
        if (result)
        {
            dealBuyPermanentPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }

    public void buyPermanentPhysicalMoneyResult(bool result, int param1, int parma2)
    {
        if (result)
        {
            dealBuyPermanentPhysical(true);
        }
        else
        {
            UIManager.instance.showAlertTip("购买失败！");
        }
    }

    #endregion // 购买永久体力按钮

    public void OnClickVIP()
    {
        ModelLevelUIController.ModelLevelImpl.ShowVIP();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    public void OnEnable()
    {
        // Subscribed only while enabled; OnDisable removes the same handler, so a hidden panel
        // does not refresh.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    private void OnItemCountChangeEvent(System.Object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        // HorizonPhysical makes isPermanent true, so both the info text and the endless button are
        // redrawn.
        if (e.itemId == ItemID.HorizonPhysical)
        {
            Refresh();
        }
    }
}
