/*
 * Offers the gift stored under key 1140 in GiftManager, showing either a buy button or an
 * already-owned button. Show stores the pay position and calls Init, which plays a sound,
 * subscribes Refresh to GiftManager and refreshes once; Hide removes that listener before hiding.
 * A successful purchase shows a tip and calls UnlockGunGift.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GunGiftPanel : MonoBehaviour
{
    private const string m_name = "YGunGiftPanel";

    public float m_uidepth = -30000.0f;
    private PayPosCustom m_payPos;
    public GameObject m_buyButton;
    public GameObject m_buyAlreadyButton;

    public ButtonPayConfig m_payUnlockGunGift;

    public string m_stringUnlock = "立即购买";

    public static GunGiftPanel instance;

    public string m_stringBuySuccess;
    private void Awake()
    {
        instance = this;
    }

    public static void Show(PayPosCustom paypos)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        // The pay position is stored before Init, and OnClickBuy later passes it to
        // PayTools.BuyItem.
        instance.m_payPos = paypos;
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uidepth);
        instance.Init();
    }

    public static void Hide()
    {
        // Pairs with the AddListener call in Init.
        GiftManager.instance.RemoveListener(instance.Refresh);
        UIManager.instance.HidePanel(m_name, true); 
    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    private void Init()
    {
        MusicManager.instance.PlayGunGift();
        GiftManager.instance.AddListener(Refresh);
        Refresh();
    }

    private void Refresh()
    {
        RefreshButton();
    }

    private void RefreshButton()
    {
        // A count above zero means the gift is owned; in that case the pay button is neither shown
        // nor initialised.
        if (GiftManager.instance.GiftDataDic[1140].Iitem.Count>0)
        {
            m_buyAlreadyButton.SetActive(true);
            m_buyButton.SetActive(false);
        }
        else
        {
            m_buyAlreadyButton.SetActive(false);
            m_buyButton.SetActive(true);
            this.m_payUnlockGunGift.init(GiftManager.instance.GiftDataDic[1140].m_payID, ()=>true, this.m_stringUnlock, " ", TypeButtonPay.NoLimit, 0);
        }
    }

    public void OnClose()
    {
        Hide();
    }
    public void OnClickBuy()
    {
        // Checked again at click time, so an owned gift shows a tip instead of starting a second
        // purchase.
        if (GiftManager.instance.GiftDataDic[1140].Iitem.Count>0)
        {
            UIManager.instance.showAlertTip("已拥有武器大礼包");
        }
        else
        {
            // Buys one unit at the gift's m_payID; OnBuy receives whether it succeeded.
            PayTools.BuyItem(1140, GiftManager.instance.GiftDataDic[1140].m_payID, 1, this.m_payPos, this.OnBuy);
        }

    }
    private void OnBuy(bool state)
    {
        // A failed purchase does nothing. On success the tip text comes from the public
        // m_stringBuySuccess field.
        if (state)
        {
            UIManager.instance.showAlertTip(m_stringBuySuccess);
            GiftManager.instance.UnlockGunGift();
        }
    }

}
