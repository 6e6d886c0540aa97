/*
 * Panel offering a VIP upgrade: Show opens it through UIManager and fills its texts with the given
 * VIP name, and the purchase button hands the current VIP configuration to the pay flow, closing
 * the panel once payment reports back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// VIP续费 升级
/// </summary>
public class VIPPurchaseUI : MonoBehaviour
{
    public const string Name = "VIPPurchasePanel";
    string vipName;

    public Text message;
    public Text labVipName;

    static VIPPurchaseUI _instance;
    public static VIPPurchaseUI instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// A negative depth places the panel 500 above the current top panel; instance is only set in
    /// Awake, so the panel must exist before ShowPage is called.
    /// </summary>
    public static void Show(string vipName, int depth = -1)
    {
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(VIPPurchaseUI.Name, depth);
        instance.ShowPage(vipName);
    }
    void ShowPage(string vipName)
    {
        this.vipName = vipName;
        Flush();
    }

    void Flush()
    {
        message.text = "<color=#77574D>您当前未获得该特权，\n是否升级为</color><color=#D90303>" + vipName + "</color><color=#77574D>?</color>";
        labVipName.text = vipName;
    }

    public void OnClickCloseButton()
    {
        UIManager.instance.HidePanel(VIPPurchaseUI.Name, false);
    }
    public void OnClickPurchaseVIPButton()
    {
        // Calling getMessage without an argument uses the current Vip count, at least 1.
        var message = VIPManager.getMessage();
        GameHelper.dealPay(message, DealReason.BUY, PayPosCustom.PosVip, OnPayResult);
    }

    void OnPayResult()
    { 
        UIManager.instance.HidePanel(VIPPurchaseUI.Name, false);
    }

    void OnClose()
    {
        OnClickCloseButton();
    }
    void Awake()
    {
        _instance = this;
    }
}
