/*
 * Starts buying _num of an item at pay point _priceID. It keeps the request in static fields, logs
 * the intent, then follows the price's pay type. Money goes to PaymentManager, and a free price or
 * a successful UseItem completes at once. Too few fragments shows a tip; any other shortage first
 * buys pp.lessBuyNum of the currency.
 */
using Logger = LanbeRa.Logger;

public partial class PayTools
{
    /// <param name="_itemID">要购买的ItemId</param>
    /// <param name="_priceID">计费点Id</param>
    /// <param name="_num">购买数量</param>
    public static void BuyItem(int _itemID, int _priceID, int _num, PayPosCustom pos, CallBack_Void_B _callBack = null)
    {
        Logger.Error("计费点ID   " + _priceID);
        buyItemid = _itemID;
        priceId = _priceID;
        buyNum = _num;
        curPosPos = pos;
        buyItemCallBack = _callBack;
        LogSender.SaveIntentPayInfo(PayReason.Purchase, _itemID, _num, -1, pos);
        PayPrice pp = GetPrice(_priceID);
        if (pp.payType == PayType.Money)
        {
            PaymentManager.instance.StartBuyItem(-1, _itemID, _num, MoneyBuyItemReslt);
        }
        else if (pp.payType == PayType.None || ItemManager.instance.UseItem(pp.itemId, pp.payNum))
        {
            BuyItemReslt(true, -1, -1);
        }
        else if (pp.payType == PayType.Fragment)
        {
            UIManager.instance.showAlertTip("碎片不足!");
        }
        else
        {
            Logger.Error(string.Format("购买{0}  {1}个", ((ItemIDCustom)(pp.itemId)).ToString(), pp.lessBuyNum.ToString()));
            PaymentManager.instance.StartBuyItem(-1, pp.itemId, pp.lessBuyNum, LackOfCurrency);
        }
    }
}
