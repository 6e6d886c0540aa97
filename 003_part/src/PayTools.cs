/*
 * Converts a price config into a payment kind and runs upgrade purchases against it. It spends
 * in-game items directly, or hands off to PaymentManager for a real-money payment or for buying
 * missing currency. The static fields hold the arguments of the pending request. That lets a
 * callback such as UpgradeLackOfCurrency or UpgradeOneceLackOfCurrency replay the same call once a
 * currency purchase succeeds, and lets UpgradeItenResult apply the upgrade to the stored item and
 * level. Because this state is shared, starting a second request before the first one's callback
 * fires replaces the first request's item, level and callback.
 */
using UnityEngine;
using Logger = LanbeRa.Logger;
/**
 * 购买用购买Id购买
 * 升级用升级道具Id购买
 * **/
public partial class PayTools
{
    /// <summary>
    /// Item being bought or upgraded; the result and retry callbacks read it back.
    /// </summary>
    static int buyItemid;
    /// <summary>
    /// For upgrades this holds the target level, not a count; UpgradeItenResult passes it to
    /// UpgradeItemTo.
    /// </summary>
    static int buyNum;
    static int priceId;
    static PayPosCustom curPosPos;
    static CallBack_Void_B buyItemCallBack;
    static CallBack_Void_B upgradeCallBack;
    static CallBack_Void_BII upgradeOnce;
    static CallBack_Bool_V m_upgradePlayerRankCallBack;
    static CallBack_Void_B maxLevelCallBack;

    /// <summary>
    /// Picks one price from the config in priority order: fragment, then coin, then diamond, then
    /// real money. The first positive price wins, so a config with both a coin and a diamond price
    /// charges coins. If no price is positive the result is PayType.None, which the upgrade methods
    /// treat as free.
    /// </summary>
    public static PayPrice GetPrice(int priceId)
    {
        PayPrice pp = new PayPrice();
        PayConfigItem cit = PayConfigManager.getPayConfig(priceId);
        if (cit.priceInFragment > 0)
        {
            pp.payType = PayType.Fragment;
            pp.itemId = cit.buyInFragmentId;
            pp.payNum = cit.priceInFragment;
        }
        else if (cit.priceInCoin > 0)
        {
            pp.payType = PayType.Currency;
            // Coin prices are paid with item id 2 and diamond prices with item id 1. lessBuyNum is
            // the amount requested from PaymentManager when the balance is short.
            pp.itemId = 2;
            pp.payNum = cit.priceInCoin;
            pp.lessBuyNum = cit.priceInLess;
        }
        else if (cit.priceInDiamond > 0)
        {
            pp.payType = PayType.Currency;
            pp.itemId = 1;
            pp.payNum = cit.priceInDiamond;
            pp.lessBuyNum = cit.priceInLess;
        }
        else if (cit.priceInMoney > 0)
        {
            pp.payType = PayType.Money;
            // The money price is truncated to an int, so 5.99 becomes 5.
            pp.payNum = (int)cit.priceInMoney;
        }
        else
        {
            pp.payType = PayType.None;
        }
        return pp;
    }
  
    /// <param name="_priceID">计费点Id</param>
    /// <param name="_upgradeItemID">要升级的ItemId</param>
    /// <param name="_callBack">回调</param>
    /// targetLevel 要升到的等级
    public static void UpgradeItem(int _upgradeItemID, int _priceID, int _targetLevel, PayPosCustom pos, CallBack_Void_B _callBack = null)
    {
        Logger.Error("计费点ID   " + _priceID);
        {
            buyItemid = _upgradeItemID;
            priceId = _priceID;
            buyNum = _targetLevel;
            curPosPos = pos;
            upgradeCallBack = _callBack;
            LogSender.SaveIntentPayInfo(PayReason.UPGRADE_SOLDIER, _upgradeItemID, _targetLevel, -1, pos);
            //金币购科技,效果等级,钻石购科技,片段购科技，钻石购角色，满级购买类型计费点处理
            //传入等级为下一级的等级
            PayPrice pp = GetPrice(_priceID);

            // Item 100 going to level 2 is granted without any charge.
            if (buyItemid == 100 && _targetLevel == 2)
            {
                UpgradeItenResult(true, -1, -1);
            }
            else
            {
                if (pp.payType == PayType.Money)
                {
                    PaymentManager.instance.StartUpgrade(-1, _targetLevel, _upgradeItemID, UpgradeItenResult);
                }
                else if (pp.payType == PayType.Fragment)
                {
                }
                else if (pp.payType == PayType.None)
                {
                    UpgradeItenResult(true, -1, -1);
                }
                else
                {
                    // A true result from UseItem means the currency was deducted. The item is then
                    // added with count 1 if the player has none, so UpgradeItemTo has an item to
                    // raise.
                    if (ItemManager.instance.UseItem(pp.itemId, pp.payNum))
                    {
                        if (ItemManager.instance.GetItem(buyItemid).Count == 0)
                        {
                            ItemManager.instance.AddItem(buyItemid, 1);
                        }
                        UpgradeItenResult(true, -1, -1);
                    }
                    else
                    {
                        Logger.Error(string.Format("购买{0}  {1}个", ((ItemIDCustom)(pp.itemId)).ToString(), pp.lessBuyNum.ToString()));
                        // On a short balance it buys lessBuyNum of the currency. On success,
                        // UpgradeLackOfCurrency replays this call with the stored arguments, which
                        // runs UseItem again.
                        PaymentManager.instance.StartBuyItem(-1, pp.itemId, pp.lessBuyNum, UpgradeLackOfCurrency);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unlike UpgradeItem, this method never calls UpgradeItemTo. It only reports success through
    /// callBack with the item id. It prices from the item's current level, which is also the level
    /// logged and sent to StartUpgrade.
    /// </summary>
    public static void UpgradeOneTime(int upgradeItemID, int payID, PayPosCustom pos, CallBack_Void_BII callBack = null)
    {
        Logger.Error("计费点ID   " + payID);
        int curLevel = ItemManager.instance.GetItem(upgradeItemID).Level;
        buyItemid = upgradeItemID;
        buyNum = curLevel;

        priceId = payID;
        upgradeOnce = callBack;
        curPosPos = pos;
        PayPrice pp = GetPrice(payID);
        LogSender.SaveIntentPayInfo(PayReason.UPGRADE_SOLDIER, upgradeItemID, curLevel, -1, pos);
        if (pp.payType == PayType.Fragment)
        {
        }
        else if (pp.payType == PayType.None)
        {
            if (callBack != null)
            {
                callBack(true, upgradeItemID, -1);
            }
        }
        else if (pp.payType == PayType.Money)
        {
            buyItemid = upgradeItemID;
            // Only a successful real-money payment reaches callBack.
            PaymentManager.instance.StartUpgrade(-1, curLevel, upgradeItemID, (result, cid1, cid2) =>
            {
                if (result && callBack != null)
                {
                    callBack(result, upgradeItemID, -1);
                }
            });
        }
        else
        {
            if (ItemManager.instance.UseItem(pp.itemId, pp.payNum))
            {
                if (callBack != null)
                    callBack(true, upgradeItemID, -1);
            }
            else
            {
                Logger.Error(string.Format("购买{0}  {1}个", ((ItemIDCustom)(pp.itemId)).ToString(), pp.lessBuyNum.ToString()));
                // On success, UpgradeOneceLackOfCurrency reruns this method from the static
                // fields, and the current level is read again at that point.
                PaymentManager.instance.StartBuyItem(-1, pp.itemId, pp.lessBuyNum, UpgradeOneceLackOfCurrency);
            }
        }
    }
    /// <summary>
    /// Retry hook after a currency purchase; a failed purchase ends the request with no callback.
    /// </summary>
    public static void UpgradeOneceLackOfCurrency(bool state, int para1, int para2)
    {
        if (state)
        {
            UpgradeOneTime(buyItemid, priceId, curPosPos, upgradeOnce);
        }
    }



    //***********************回调函数用的*************************
    public static void MoneyBuyItemReslt(bool result, int cid, int num)
    {
        // Both buy-result handlers forward only success to buyItemCallBack, and they ignore cid
        // and num.
        if (result)
        {
            if (buyItemCallBack != null)
            {
                buyItemCallBack(true);
            }
        }
    }
    public static void BuyItemReslt(bool result, int cid, int num)
    {
        if (result)
        {
            if (buyItemCallBack != null)
            {
                buyItemCallBack(result);
            }
        }
    }
    public static void LackOfCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            // Replays BuyItem with the stored item, price, count, position and callback after the
            // currency purchase succeeded.
            BuyItem(buyItemid, priceId, buyNum, curPosPos, buyItemCallBack);
        }
    }
    public static void UpgradeLackOfCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            UpgradeItem(buyItemid, priceId, buyNum, curPosPos, upgradeCallBack);
        }
    }
    /// <summary>
    /// Common end of UpgradeItem's free, currency and real-money paths. It raises buyItemid to
    /// level buyNum, then notifies upgradeCallBack. The cid and level arguments it receives are not
    /// used.
    /// </summary>
    public static void UpgradeItenResult(bool result, int cid, int level)
    {
        if (result)
        {
            ItemManager.instance.UpgradeItemTo(buyItemid, buyNum);
            if (upgradeCallBack != null)
            {
                upgradeCallBack(true);
            }
        }
    }
    //***********************回调函数用的*************************
}
