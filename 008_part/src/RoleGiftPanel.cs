/*
 * Popup that sells the role gift bundle stored under gift id 120 in GiftManager. Show opens the
 * panel by name, remembers where the purchase came from, moves it to m_uiDepth and registers
 * Refresh with GiftManager so the buttons follow gift changes; Hide removes that listener, so Show
 * and Hide should be paired. Buying goes through PayTools, and a successful callback unlocks the
 * gift.
 */
using UILib;
using UnityEngine;
using UnityEngine.UI;
using ZPStudio;

public class RoleGiftPanel : MonoBehaviour
{
    private const string m_name = "YRoleGiftPanel";
    private PayPosCustom m_payPos;

    public GameObject m_buyButton;
    public GameObject m_buyAlreayButton;

    public ButtonPayConfig m_payUnlockGift;

    public static RoleGiftPanel instance;

    public float m_uiDepth = -30000;

    public string m_stringBuySuccess = "恭喜您成功购买人物大礼包";
    public string m_stringUnlock = "立即购买";

    void Awake()
    {
        instance = this;
    }

    public static void Show(PayPosCustom payPos)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        // Relies on the static instance having been set by Awake.
        instance.m_payPos = payPos;
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);
        instance.Init();
    }

    private void Init()
    {
        MusicManager.instance.PlayRoleGift();

        GiftManager.instance.AddListener(Refresh);
        Refresh();
    }

    private void Refresh()
    {
        RefreshButton();
    }

    void RefreshButton()
    {
        // An owned gift shows the already-bought button; otherwise the buy button is bound to the
        // gift's pay id.
        if (GiftManager.instance.GiftDataDic[120].Iitem.Count > 0)
        {
            m_buyButton.SetActive(false);
            m_buyAlreayButton.SetActive(true);
        }
        else
        {
            m_buyAlreayButton.SetActive(false);
            m_buyButton.SetActive(true);
            m_payUnlockGift.init(GiftManager.instance.GiftDataDic[120].m_payID, () => true, m_stringUnlock, " ");
        }
    }

    public static void Hide()
    {
        GiftManager.instance.RemoveListener(instance.Refresh);
        UIManager.instance.HidePanel(m_name, true);
    }

    public void OnClose()
    {
        Hide();
    }


    public void OnClickBuy()
    {
        // Stops a second purchase when GiftManager already records the gift as bought.
        if (GiftManager.instance.IsBuyRoleGift)
        {
            UIManager.instance.showAlertTip("已拥有人物大礼包");
            return;
        }
        PayTools.BuyItem(120, GiftManager.instance.GiftDataDic[120].m_payID, 1, m_payPos, OnBuy);
    }

    void OnBuy(bool state)
    {
        if (state)
        {
            UIManager.instance.showAlertTip(m_stringBuySuccess);
            GiftManager.instance.UnLockRoleGift();
        }
    }
}
