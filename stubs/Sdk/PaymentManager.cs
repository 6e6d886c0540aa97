// Billing stand-in for the channel's payment SDK: no money changes hands here, so every purchase answers
// unpaid (the callback gets false). Only a test's own call to AnswerPaidForTest makes it answer paid; a paid
// purchase of items delivers them, as the channel does.
public class PaymentManager
{
    public static PaymentManager instance = new PaymentManager();

    public PaymentSdk paymentSdk = new PaymentSdk();

    private bool m_answerPaid;

    /// <summary>Stand-in only: a test makes the next purchases answer paid. The game never calls it.</summary>
    public void AnswerPaidForTest(bool paid)
    {
        m_answerPaid = paid;
    }

    public void StartBuyItem(int payId, int itemId, int count, CallBack_Void_BII callback)
    {
        UnityEngine.Debug.Log("PaymentManager.StartBuyItem " + payId + " item " + itemId + " x" + count + (m_answerPaid ? " paid" : " unpaid"));
        if (m_answerPaid)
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

    public class PaymentSdk
    {
        /// <summary>This machine reaches no channel server.</summary>
        public bool isHaveInternet
        {
            get { return false; }
        }
    }
}
