/*
 * StoreItemModel describes one store entry. StoreItemUI shows it and buys count units of its item
 * through PaymentManager. On success it shows a tip made of the success text, the count and the
 * item name.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItemModel
{
    public bool discounts;
    public string iconName = "";
    public string desc;
    public string price = "";
    public int count = 100;
    public int itemId = 1;
}

public class StoreItemUI : MonoBehaviour
{
    public Image spLogo;
    public Text labName;
    public GameObject rlDiscount;
    public Text labPrice;

    private Item m_item;

    private StoreItemModel item;
    public string m_stringBuySuccessTip = "恭喜您成功购买";
    /// <summary>
    /// Looked up from ItemManager on first access and then cached.
    /// </summary>
    public Item IItem
    {
        get
        {
            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(item.itemId);
            }
            return m_item;
        }
    }

    /// <summary>
    /// This must run before RefreshPage, OnClickBuy or IItem, since they all read the bound model.
    /// </summary>
    public void BindItem(StoreItemModel item)
    {
        this.item = item;
        RefreshPage();
    }

    public void RefreshPage()
    {
        ImageUtil.SetSprite(spLogo, item.iconName);
        spLogo.SetNativeSize();

        labPrice.text = item.price;
        labName.text = item.desc;

        rlDiscount.SetActive(item.discounts);
    }

    public void OnClickBuy()
    {
        LogSender.SaveIntentPayInfo(PayReason.GIFT_STORE, item.itemId, -1, 12, PayPos.ACTIVITY_BUY_ITEM, "");
        PaymentManager.instance.StartBuyItem(100, item.itemId, item.count, OnBuy);
    }

    void OnBuy(bool state, int para1, int para2)
    {
        // For example, count 100 gives the success text followed by "100" and the item name, with
        // no separators.
        if (state)
            UIManager.instance.showAlertTip(m_stringBuySuccessTip + item.count + IItem.name);
    }
}
