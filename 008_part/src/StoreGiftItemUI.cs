/*
 * Shows a bound GiftData's icon and price. A click starts a single-item purchase unless the gift's
 * item is already owned. A successful purchase unlocks the matching gift in GiftManager, chosen by
 * the data's tag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoreGiftItemUI : MonoBehaviour
{
    const PayPosCustom m_payPos = PayPosCustom.None;
    public Image m_icon;

    public Text m_priceLabel;

    private GiftData m_data;

    public void BindItem(GiftData giftdata)
    {
        m_data = giftdata;
        Refresh();
    }

    void Refresh()
    {
        ImageUtil.SetSprite(m_icon, m_data.m_iconName);
        m_priceLabel.text = m_data.m_price;
    }

    public void OnClicBuy()
    {
        // A count above zero counts as already bought: a tip is shown and no payment starts.
        if (m_data.Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已购买");
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.GIFT_STORE, m_data.Iitem.itemId, -1, -1, PayPos.ACTIVITY_BUY_ITEM, "");
            PaymentManager.instance.StartBuyItem(-1, m_data.Iitem.itemId, 1, OnBuy);
        }
    }

    /// <summary>
    /// A failed purchase does nothing; a tag outside the four known ones unlocks nothing.
    /// </summary>
    void OnBuy(bool state, int para1, int para2)
    {
        if (state)
        {
            if (m_data.m_tag == "roleGift")
            {
                GiftManager.instance.UnLockRoleGift();
            }
            else if (m_data.m_tag == "petGift")
            {
                GiftManager.instance.UnlockPetGift();
            }
            else if(m_data.m_tag == "gunGift")
            {
                GiftManager.instance.UnlockGunGift();
            }
            else if(m_data.m_tag == "firstGift")
            {
                GiftManager.instance.UnlockPennyGift();
            }
        }
    }
}
