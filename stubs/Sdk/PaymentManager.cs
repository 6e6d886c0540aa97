// Billing stand-in for the channel's payment SDK: no money changes hands here, so every purchase answers
// unpaid (the callback gets false). Only a test's own call to AnswerPaidForTest makes it answer paid; a paid
// purchase delivers what its pay point sells and coins or diamonds bought to make up a shortfall, as the
// channel does; an item bought under no pay point (-1) is granted by the game's own callback.
using System.Collections.Generic;

public class PaymentManager
{
    public static PaymentManager instance = new PaymentManager();

    public PaymentSdk paymentSdk = new PaymentSdk();

    private bool m_answerPaid;

    private List<ChargeItem> m_chargeItems;

    /// <summary>Stand-in only: a test makes the next purchases answer paid. The game never calls it.</summary>
    public void AnswerPaidForTest(bool paid)
    {
        m_answerPaid = paid;
    }

    public void StartBuyItem(int payId, int itemId, int count, CallBack_Void_BII callback)
    {
        UnityEngine.Debug.Log("PaymentManager.StartBuyItem " + payId + " item " + itemId + " x" + count + (m_answerPaid ? " paid" : " unpaid"));
        if (m_answerPaid && (payId != -1 || itemId == (int)ItemID.DIAMOND || itemId == (int)ItemID.COIN))
        {
            ItemManager.instance.AddItem(itemId, count);
        }
        if (callback != null)
        {
            callback(m_answerPaid, itemId, count);
        }
    }

    public void StartUpgrade(int payId, int level, int itemId, CallBack_Void_BII callback)
    {
        UnityEngine.Debug.Log("PaymentManager.StartUpgrade " + payId + " item " + itemId + " to " + level + (m_answerPaid ? " paid" : " unpaid"));
        if (callback != null)
        {
            callback(m_answerPaid, itemId, level);
        }
    }

    public void StartOneUpgrade(int payId, int itemId, CallBack_Void_BII callback)
    {
        UnityEngine.Debug.Log("PaymentManager.StartOneUpgrade " + payId + " item " + itemId + (m_answerPaid ? " paid" : " unpaid"));
        if (callback != null)
        {
            callback(m_answerPaid, itemId, -1);
        }
    }

    /// <summary>
    /// A bundle sold under a charge tag ("EveryDayGift", "ZJGift" ...), from the channel's charge list
    /// (table "ChargeItemCfg"); an unknown tag gives an empty bundle.
    /// </summary>
    public ChargeItem FindChargeItemByTag(string tag)
    {
        if (m_chargeItems == null)
        {
            m_chargeItems = new List<ChargeItem>();
            FileUtil.loadConfig<List<ChargeItem>>("ChargeItemCfg", ref m_chargeItems, null);
        }
        foreach (ChargeItem item in m_chargeItems)
        {
            if (item.tag == tag)
            {
                return item;
            }
        }
        ChargeItem empty = new ChargeItem();
        empty.tag = tag;
        return empty;
    }

    public void StartPayByTag(int payId, string tag, int count, CallBack_Void_BII callback)
    {
        UnityEngine.Debug.Log("PaymentManager.StartPayByTag " + payId + " " + tag + " x" + count + (m_answerPaid ? " paid" : " unpaid"));
        if (m_answerPaid)
        {
            foreach (ChargeItemContent content in FindChargeItemByTag(tag).content)
            {
                ItemManager.instance.AddItem(content.itemId, content.nums * count);
            }
        }
        if (callback != null)
        {
            callback(m_answerPaid, payId, count);
        }
    }

    public class PaymentSdk
    {
        /// <summary>The channel's network answer: none unless the setting CHANNEL_SDK_NETWORK is 1.</summary>
        public bool isHaveInternet
        {
            get { return System.Environment.GetEnvironmentVariable("CHANNEL_SDK_NETWORK") == "1"; }
        }

        /// <summary>The carrier's billing is never set up here, so nothing is done.</summary>
        public void InitOperator()
        {
            UnityEngine.Debug.Log("PaymentManager.InitOperator: no carrier");
        }

        /// <summary>The carrier's help text; with no carrier there is none.</summary>
        public string getHelp()
        {
            return "";
        }
    }
}
