/*
 * Runs the penny gift panel for gift 121. It shows an owned button or a pay button set up from the
 * gift's pay ID, and displays the gift's first gun item as a model. Show opens the panel, stores
 * the pay position, moves it to m_uidepth and registers Refresh with GiftManager so the buttons
 * follow gift changes; Hide unregisters and hides. A successful purchase shows a tip and unlocks
 * the gift.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小额礼包控制器。
/// </summary>
public class PennyGiftPanel : MonoBehaviour
{
    private const string m_name = "YPennyGiftPanel";

    private PayPosCustom m_payPos;

    public string m_stringBuySuccess = "恭喜您，购买成功！";

    public string m_stringUnlock = "立即购买";

    public ButtonPayConfig m_unlockPay;

    public GameObject m_buyButton;

    public GameObject m_buyAlreadyButton;

    public UIModelHelper m_model;

    private GiftData m_giftData;

    public static PennyGiftPanel instance;

    public float m_uidepth = -32000;

    void Awake()
    {
        instance = this;
    }

    public static void Show(PayPosCustom paypos)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name);
        instance.m_payPos = paypos;
        // The panel's z is set after opening, so the inspector value m_uidepth decides its
        // layering.
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uidepth);
        instance.Init();
    }

    public static void Hide()
    {
        GiftManager.instance.RemoveListener(instance.Refresh);
        UIManager.instance.HidePanel(m_name, true);
    }

    private void Init()
    {
        m_giftData = GiftManager.instance.GetGiftData(121);
        GiftManager.instance.AddListener(Refresh);
        Refresh();
    }

    private void Refresh()
    {
        RefreshButton();
        RefreshGun();
    }

    private void RefreshButton()
    {
        //如果已经拥有，就显示已经购买按钮，否则显示购买按钮
        if (GiftManager.instance.GiftDataDic[121].Iitem.Count > 0)
        {
            m_buyAlreadyButton.SetActive(true);
            m_buyButton.SetActive(false);
        }
        else
        {
            m_buyAlreadyButton.SetActive(false);
            m_buyButton.SetActive(true);
            m_unlockPay.init(
                GiftManager.instance.GiftDataDic[121].m_payID,
                ()=>{return true;},
                m_stringUnlock,
                " ",
                TypeButtonPay.TypeButtonPay_Text
                );
        }

        
    }

    private void RefreshGun()
    {
        int[] itemarry = m_giftData.m_giftItem;
        // m_giftItem is read in pairs with the item ID at each even index, and the value after
        // each ID is skipped. For example, {5, 1, 9, 2} checks items 5 and 9.
        for (int i = 0; i < itemarry.Length / 2; i++)
        {
            Item item = ItemManager.instance.GetItem(itemarry[i * 2]);
            if (item.tag == "gun")
            {
                // Only the first gun found is shown. If the gift holds no gun, the model is left
                // as it was.
                m_model.init(item.itemId, false);
                break;
            }
        }
    }

    public void OnClose()
    {
        Hide();
    }

    public void OnClickBuy()
    {
        // Ownership is checked again at click time, so an owned gift only produces a tip and no
        // payment.
        if (GiftManager.instance.GiftDataDic[121].Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已拥有小额礼包");            
            return;
        }
            
        else
        {
            ZPStudio.Logger.Error( VIPManagerY.instance.Iitem.Count.ToString() );
            PayTools.BuyItem(121, GiftManager.instance.GiftDataDic[121].m_payID, 1, m_payPos, OnBuy);
        }    
    }

    private void OnBuy(bool state)
    {
        if (state)
        {
            UIManager.instance.showAlertTip(m_stringBuySuccess);
            GiftManager.instance.UnlockPennyGift();
        }           
    }
}
