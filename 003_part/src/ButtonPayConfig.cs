/*
 * A Unity component that sets up a pay button's icon, price label, button text, fragment progress
 * and number badge. The content comes from a pay config, found by id or passed in, and a callback
 * that chooses between the priced and the not-priced layout. Both init overloads store their
 * arguments and then call Refresh. Refresh can be called again later to re-run the callback and
 * re-read item counts. Each visual element is null-checked, so a prefab can leave any of them
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPayConfig : MonoBehaviour
{
    /// <summary>
    /// Filled on the first read of s_itemCoin and reused after that, so ItemManager.instance must
    /// exist by the first Refresh that shows a coin price or takes the default case.
    /// </summary>
    static Item _itemCoin;
    static Item s_itemCoin
    {
        get
        {
            if (_itemCoin == null)
            {
                _itemCoin = ItemManager.instance.GetItem(ItemID.金币);
            }
            return _itemCoin;
        }
    }

    /// <summary>
    /// This is not cached: it is re-read on every RefreshPay. The label text is substituted only
    /// while the param "UnlockButtonName" equals 1.
    /// </summary>
    static bool s_isShowSpecialText
    {
        get
        {
            return GameHelper.GetIntParam("UnlockButtonName", 0) == 1;
        }
    }

    static Item _itemDiamond;
    static Item s_itemDiamond
    {
        get
        {
            if (_itemDiamond == null)
            {
                _itemDiamond = ItemManager.instance.GetItem(ItemID.点券);
            }
            return _itemDiamond;
        }
    }

    /// <summary>
    /// Sprite name shown as the icon when the price is in money.
    /// </summary>
    const string c_stringMoney = "RMB_icon";

    /// <summary>
    /// These are public, so Unity serializes them and values set in the inspector replace these
    /// defaults.
    /// </summary>
    public string c_stringFreeUnlock = "免费解锁";
    public string c_stringFreeReborn = "免费进化";
    public string c_stringFreeQuickReborn = "免费一键进化";
    public string c_stringFreeUpgrade = "免费升级";
    public string c_stringFreeQuickUpgrade = "免费一键升级";
    public string m_stringFreeRevive = "免费复活";

    public Text m_labelButton;

    public Image m_spritePay;
    public Text m_labelPay;

    public GameObject m_objectNumber;
    public Text m_labelNumber;

    public GameObject m_objectFragment;
    public Image m_spriteFragment;
    public Text m_labelFragment;

    /// <summary>
    /// Must be set before Refresh runs, because Refresh calls it every time. Its result picks
    /// between the priced layout and m_stringPriceNot.
    /// </summary>
    CallBack_Bool_V m_callback;

    PayConfigItem m_payConfig;
    string m_stringPrice;
    string m_stringPriceNot;
    int m_number;
    TypeButtonPay m_type;

    public void init(int id, CallBack_Bool_V callbackPrice, string stringPrice = " ", string stringPriceNot = null, TypeButtonPay type = TypeButtonPay.None, int number = 0)
    {
        // An id of -1 means there is no config. When the callback returns true, the button then
        // shows only stringPrice, with no icon.
        if (id != -1)
        {
            m_payConfig = PayConfigManager.getPayConfig(id);
        }
        else
        {
            m_payConfig = null;
        }
        init(m_payConfig, callbackPrice, stringPrice, stringPriceNot, type, number);
    }

    public void init(PayConfigItem payItem, CallBack_Bool_V callbackPrice, string stringPrice = " ", string stringPriceNot = null, TypeButtonPay type = TypeButtonPay.None, int number = 0)
    {
        m_payConfig = payItem;
        m_callback = callbackPrice;
        // The default stringPrice " " is not empty, so it keeps the button active. The default
        // stringPriceNot of null hides the button when the callback returns false.
        m_stringPrice = stringPrice;
        m_stringPriceNot = stringPriceNot;
        m_number = number;
        m_type = type;
        Refresh();
    }

    public void Refresh()
    {
        if (m_callback())
        {
            if (m_payConfig == null)
            {
                RefreshPay("", "", m_stringPrice);
                RefreshFragment("", "", false);
            }
            else
            {
                // Only one price is shown, checked in the order coin, diamond, money. For example,
                // priceInCoin 0 and priceInDiamond 50 give the diamond sprite and "X50".
                if (m_payConfig.priceInCoin > 0)
                {
                    RefreshPay(s_itemCoin.spriteName, "X" + m_payConfig.priceInCoin, m_stringPrice);
                }
                else if (m_payConfig.priceInDiamond > 0)
                {
                    RefreshPay(s_itemDiamond.spriteName, "X" + m_payConfig.priceInDiamond, m_stringPrice);
                }
                else if (m_payConfig.priceInMoney > 0f)
                {
                    // The float uses its default string form, so a price of 6 gives "6元".
                    RefreshPay(c_stringMoney, m_payConfig.priceInMoney + "元", m_stringPrice);
                }
                else
                {
                    // No price is positive here. A fragment-only config keeps stringPrice with no
                    // icon. Any other config shows the free text for m_type. An unmatched type
                    // shows the coin icon with "X0".
                    if (GameHelper.isOnlyFragment(m_payConfig))
                    {
                        RefreshPay("", "", m_stringPrice);
                    }
                    else
                    {
                        switch (m_type)
                        {
                            case TypeButtonPay.Unlock:
                                RefreshPay("", "", c_stringFreeUnlock);
                                break;
                            case TypeButtonPay.Upgrade:
                                RefreshPay("", "", c_stringFreeUpgrade);
                                break;
                            case TypeButtonPay.Reborn:
                                RefreshPay("", "", c_stringFreeReborn);
                                break;
                            case TypeButtonPay.QuickReborn:
                                RefreshPay("", "", c_stringFreeQuickReborn);
                                break;
                            case TypeButtonPay.QuickUpgrade:
                                RefreshPay("", "", c_stringFreeQuickUpgrade);
                                break;
                            case TypeButtonPay.Revive:
                                RefreshPay("", "", m_stringFreeRevive);
                                break;
                            default:
                                RefreshPay(s_itemCoin.spriteName, "X0", m_stringPrice);
                                break;
                        }
                    }
                }

                // The fragment row does not depend on the price branch. For example, 3 owned
                // against priceInFragment 10 shows "3/10".
                if (m_payConfig.buyInFragmentId == -1)
                {
                    RefreshFragment("", "", false);
                }
                else
                {
                    Item fragmentItem = ItemManager.instance.GetItem(m_payConfig.buyInFragmentId);
                    RefreshFragment(fragmentItem.Count + "/" + m_payConfig.priceInFragment, fragmentItem.spriteName, true);
                }
            }
        }
        else
        {
            RefreshPay("", "", m_stringPriceNot);
            RefreshFragment("", "", false);
        }
        // The badge is updated in every branch, including the not-priced one.
        RefreshNumber(m_number);
    }

    void RefreshFragment(string label, string spriteName, bool isShow)
    {
        if(m_objectFragment != null)
            m_objectFragment.SetActive(isShow);
        if (m_labelFragment != null)
            m_labelFragment.text = label;

        if(m_spriteFragment != null)
        {

            // The image is disabled for an empty sprite name, so an earlier sprite is not left
            // visible.
            m_spriteFragment.enabled = string.IsNullOrEmpty(spriteName) == false;
            ImageUtil.SetSprite(m_spriteFragment, spriteName);
        }
    }

    void RefreshPay(string payKind, string price, string button)
    {
        // A null or empty button text deactivates this whole object. A later Refresh with
        // non-empty text turns it back on.
        gameObject.SetActive(!string.IsNullOrEmpty(button));

        if (m_spritePay != null)
        {
            m_spritePay.enabled = string.IsNullOrEmpty(payKind) == false;
            ImageUtil.SetSprite(m_spritePay, payKind);
        }

        if (m_labelPay != null)
            m_labelPay.text = price;

        if (m_labelButton != null)
        {
            // The characters are swapped only when both appear in the text, and every occurrence
            // of each is replaced.
            if (button != null && s_isShowSpecialText)
            {
                if (button.Contains("购") && button.Contains("买"))
                {
                    string specialButton = button.Replace("购", "领");
                    specialButton = specialButton.Replace("买", "取");
                    m_labelButton.text = specialButton;
                }
                else
                {
                    m_labelButton.text = button;
                }
            }
            else
            {
                m_labelButton.text = button;
            }
        }
    }

    void RefreshNumber(int number)
    {
        if (m_labelNumber != null)
            m_labelNumber.text = number.ToString();
		if (m_objectNumber != null)
            m_objectNumber.SetActive(number > 0);
    }
}
