/*
 * Runs the pet gift panel for gift 40 in the same way as the penny gift panel: an owned button or
 * a pay button, kept current through a GiftManager listener. Pet gift music plays on every Show.
 * Buying goes through PayTools with the stored pay position and, on success, shows
 * m_stringBuySuccess and unlocks the pet gift.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宠物大礼包控制器。
/// </summary>
public class PetGiftPanel : MonoBehaviour
{
    private const string m_name = "YPetGiftPanel";

    private PayPosCustom m_payPos;

    public GameObject m_buyButton;

    public GameObject m_buyAlreadyButton;

    public ButtonPayConfig m_payUnlockPetGift;

    public string m_stringUnlock = "立即购买";

    public string m_stringBuySuccess;

    public static PetGiftPanel instance;

    /// <summary>
    /// Show moves the panel to this z after opening it.
    /// </summary>
    public float m_uiDepth = -30000;

    void Awake()
    {
        instance = this;
    }


    public static void Show(PayPosCustom payPos)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name);
        instance.m_payPos = payPos;
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);
        instance.Init();
    }

    public static void Hide()
    {
        GiftManager.instance.RemoveListener(instance.Refresh);
        UIManager.instance.HidePanel(m_name, true);
    }

    private void Init()
    {
        MusicManager.instance.PlayPetGift();
        GiftManager.instance.AddListener(Refresh);
        Refresh();
    }

    private void Refresh()
    {
        //只是刷新一下按钮状态
        RefreshButton();
    }

    /// <summary>
    /// 刷新按钮的状态
    /// </summary>
    private void RefreshButton()
    {
        //如果已经拥有，就显示已经购买按钮，否则显示购买按钮
        if (GiftManager.instance.GiftDataDic[40].Iitem.Count > 0)
        {
            m_buyAlreadyButton.SetActive(true);
            m_buyButton.SetActive(false);
        }
        else
        {
            m_buyAlreadyButton.SetActive(false);
            m_buyButton.SetActive(true);
            m_payUnlockPetGift.init(
                GiftManager.instance.GiftDataDic[40].m_payID,//付费点ID选择，必选
                ()=>{return true;},//需要添加的判断方法，非必选
                m_stringUnlock, //默认文字，必选
                " ",//格式化文字,，可空
                TypeButtonPay.TypeButtonPay_Text//枚举样式选择，必选
                );
        }
    }

    public void OnClose()
    {
        Hide();
    }

    public void OnClickBuy()
    {
        // The click repeats the ownership check, so an owned gift never starts a payment.
        if (GiftManager.instance.GiftDataDic[40].Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已拥有宠物大礼包");            
            return;
        }

        else
        {
            PayTools.BuyItem(40, GiftManager.instance.GiftDataDic[40].m_payID, 1, m_payPos, OnBuy);
        }       
    }

    private void OnBuy(bool state)
    {
        // A failed or cancelled payment changes nothing, and the buy button stays visible.
        if (state)
        {
            UIManager.instance.showAlertTip(m_stringBuySuccess);
            GiftManager.instance.UnlockPetGift();
        }
    }

}
