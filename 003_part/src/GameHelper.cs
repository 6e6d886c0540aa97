/*
 * Collects static helpers for a Unity game: swipe listeners, the purchase flow for unlocks and
 * upgrades, level and rebirth math on IPayData, sprite and layout tweaks, server dynamic
 * parameters, saved timestamps, a GameObject pool and a panel pool. Purchases enter through the
 * public dealPay overloads, which resolve a pay config ID and target level, log the intent through
 * LogSender, then run one core routine that spends fragments, coin or diamond, or starts a
 * real-money payment. The core routine keeps its arguments in static fields so the payment
 * callback can re-run it, so a new purchase overwrites the state of any earlier one still waiting.
 * Panel pooling depends on InitPanelNameList registering panel names before SetPoolPanelType or
 * HidePoolPanel can park panels instead of hiding them.
 */
using System.Collections.Generic;
using System.Linq;
using ServerLib;
using UILib;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏共用方法
/// </summary>
public static class GameHelper
{
    public static bool isGame
    {
        // True once a UIManager instance exists, which is how callers tell that the game UI has
        // been set up.
        get { return UIManager.instance != null; }
    }
    /// <summary>
    /// 监听滑动
    /// </summary>
    /// <param name="mb"></param>
    /// <param name="callbackLeft"></param>
    /// <param name="callbackRight"></param>
    public static void addTouchListener(MonoBehaviour mb, CallBack_Void callbackLeft, CallBack_Void callbackRight)
    {
        // Forwards to the GameObject overload, so the TouchListener is added to the behaviour's
        // GameObject.
        addTouchListener(mb.gameObject, callbackLeft, callbackRight);
    }
    /// <summary>
    /// 监听滑动
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="callbackLeft"></param>
    /// <param name="callbackRight"></param>
    public static void addTouchListener(GameObject obj, CallBack_Void callbackLeft, CallBack_Void callbackRight)
    {
        // Reuses an existing TouchListener so one object never carries two of them.
        TouchListener tl = obj.GetComponent<TouchListener>();
        if (tl == null)
        {
            tl = obj.AddComponent<TouchListener>();
        }
        // Each call adds another handler to the same event, so calling twice on one object makes
        // both callback pairs fire on every swipe.
        tl.mOnSliderListener += (toRight) =>
        {
            if(toRight) callbackRight();
            else callbackLeft();
        };
    }

    
    #region 主题调用

    public  static void dealPay(this IPayData payData, DealReason reason, PayPosCustom pos, CallBack_Void callback = null)
    {
        // Intelligent picks the reason from ownership: an item already owned is upgraded, an item
        // not yet owned is unlocked.
        if (reason == DealReason.Intelligent)
        {
            if (payData.isGet()) reason = DealReason.Upgrade;
            else reason = DealReason.Unlock;
        }
        // Both stay -1 if the reason matches no case below (for example Other), and those values
        // are passed on unchanged.
        int payageID = -1;
        int toLevel = -1;
        switch (reason)
        {
                case DealReason.Unlock:
                payageID = payData.getPayConfigIDUnlock();
                toLevel = payData.getMinLevel();
                break;
                case DealReason.Upgrade:
                payageID = payData.getPayConfigIDUpgradeByLevel(payData.getLevel());
                // The target is the next level, e.g. level 4 upgrades to 5, and the pay config is
                // looked up by the current level.
                toLevel = payData.getLevel()+1;
                break;
                case DealReason.QuickUpgrade:
                payageID = payData.getPayConfigIDQuickUpgrade();
                // Quick upgrade jumps straight to the end of the current rebirth stage, e.g. max
                // level 10 with rebirth count 1 targets level 20.
                toLevel = payData.getMaxLevel() * (payData.getRebornCount()+1);
                break;
        }

        payData.dealPay(reason, pos, payageID, toLevel, callback);
    }

    /// <summary>
    /// 针对各种解锁、升级可能的处理
    /// </summary>
    /// <param name="payData"></param>
    /// <param name="reason"></param>
    /// <param name="pos"></param>
    /// <param name="payID"></param>
    /// <param name="toLevel"></param>
    /// <param name="callback"></param>
    public static void dealPay(this IPayData payData, DealReason reason, PayPosCustom pos, int payID, int toLevel, CallBack_Void callback = null)
    {
        // The intent log is written before any currency is spent, so it is recorded even when the
        // purchase later fails.
        sendPayLog(payData, toLevel, reason, pos);
        // Resolves the config item from payID and hands it to the core routine together with the
        // data object, which receives dealSuccess on completion.
        dealPay(PayConfigManager.getPayConfig(payID), payData, toLevel, reason, callback);
    }
    
    /// <summary>
    /// 上传 意愿付费点 log
    /// </summary>
    /// <param name="payData"></param>
    /// <param name="toLevel"></param>
    /// <param name="reason"></param>
    /// <param name="pos"></param>
    private static void sendPayLog(IPayData payData, int toLevel, DealReason reason, PayPosCustom pos)
    {
        switch (reason)
        {
            case DealReason.Unlock:
                // The item ID comes from payData.Iitem, so payData must not be null on this path.
                LogSender.SaveIntentPayInfo(PayReason.Unlock, payData.Iitem.itemId, toLevel, -1, pos);
                break;
            case DealReason.Upgrade:
                LogSender.SaveIntentPayInfo(PayReason.Upgrade, payData.Iitem.itemId, toLevel+1, -1, pos);
                break;
            case DealReason.QuickUpgrade:
                // Quick upgrades log the item's current Level rather than the target level.
                LogSender.SaveIntentPayInfo(PayReason.Upgrade, payData.Iitem.itemId, payData.Iitem.Level, -1, pos);
                break;
            default:
                // Any reason not handled above is logged with -1 fields and PayPos.None instead of
                // the caller's position.
                LogSender.SaveIntentPayInfo(PayReason.Unlock, -1, -1, -1, PayPos.None);
                break;
        }
    }
    /// <summary>
    /// 上传意愿付费 log 后，按 payID 对应的配置处理购买
    /// </summary>
    /// <param name="payID"></param>
    /// <param name="itemID"></param>
    private static void dealPay(int payID, int itemID, int payLog1, int payLog2, PayReason reason, PayPosCustom payPos, CallBack_Void callback)
    {
        // Logs the intent with the caller's own log fields before buying.
        LogSender.SaveIntentPayInfo(reason, itemID, payLog1, payLog2, payPos);
        // No IPayData is passed, so the core routine calls no dealSuccess and the callback is the
        // only sign of completion; DealReason.Other sends any real-money payment to the default
        // branch.
        dealPay(PayConfigManager.getPayConfig(payID), null, itemID, DealReason.Other, callback);
    }
    #region 主题调用，专门针对F1 外景主题池，已在 验证后 完成，支付位置未知的需求
    /// <summary>
    /// Entry point for purchases that have no IPayData; payLogType and payLogWantedItemID are used
    /// only as log fields.
    /// </summary>
    public static void dealPay(int itemID, int payID, PayPosCustom payPos, CallBack_Void callback, int payLogType, int payLogWantedItemID)
    {
        if (callback == null)
        {
            // The callback is mandatory because nothing else reports the result on this path; a
            // null callback throws before anything is logged or spent.
            throw new System.NullReferenceException("callback 不能为空----");
        }
        // Parameter order differs from the private overload: payID is passed first and itemID
        // second, and the reason is always logged as Unlock.
        dealPay(payID, itemID, payLogType, payLogWantedItemID, PayReason.Unlock, payPos, callback);

    }

    #endregion
    #endregion

    #region 获取数据

    #region 关于等级数据
    /// <summary>
    /// 是否到达满级(经常用于判断)
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool isMaxLevel(this IPayData data)
    {
        // Fully maxed means every rebirth stage is used up, e.g. max level 10 with 2 allowed
        // rebirths gives 10 * 3 = 30, so any level of 30 or more counts as max.
        return data.getLevel() >= data.getMaxLevel() * (1 + data.getRebornMaxCount());
    }
    /// <summary>
    /// 是否到达转生等级
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool isReborn(this IPayData data)
    {
        // Compares the level with the end of the current stage, e.g. max 10 and level 20 gives
        // reborn level 20, so this is true.
        return data.getLevel() >= getRebornLevel(data);
    }
    /// <summary>
    /// 当前转生次数是否已经达到上限
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool isRebornMax(this IPayData data)
    {
        // True once the used rebirth count has reached the allowed maximum.
        return data.getRebornCount() >= data.getRebornMaxCount();
    }
    /// <summary>
    /// 获取当前次数
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int getRebornCount(this IPayData data)
    {
        // Derives the rebirth count from the level alone, with stages of getMaxLevel levels: max
        // 10 gives 0 for levels 1 to 10 and 1 for levels 11 to 20; a max level of 0 throws
        // DivideByZeroException.
        return (data.getLevel() - 1) / data.getMaxLevel();
    }
    /// <summary>
    /// 不管是否已经达到过转生等级，都返回转生等级
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int getRebornLevel(this IPayData data)
    {

        // The end of the current stage, e.g. max 10 and rebirth count 1 gives 20.
        return data.getMaxLevel() * (data.getRebornCount() + 1);
    }
    /// <summary>
    /// 取得当前等级，用于等级显示使用,得用最小等级加以限制，避免显示为0
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int getLevel(this IPayData data)
    {
        // An item level of 0 (not yet unlocked) is raised to the minimum level, so level math and
        // display never see 0.
        return Mathf.Max(data.getMinLevel(), data.Iitem.Level);
    }
    #endregion  


    #endregion

    /// <summary>
    /// These five fields hold the last purchase request so OnPayResult can repeat it after a
    /// real-money payment; each call of the core routine overwrites them.
    /// </summary>
    private  static PayConfigItem s_payItem;
    private  static IPayData s_payData;
    private  static int s_toLevel;
    private  static DealReason s_reason;
    private  static CallBack_Void s_callback;
    private static void dealPay(PayConfigItem payItem,IPayData payData,int toLevel,
        DealReason reason,CallBack_Void callback,bool force=false)
    {
        s_payItem = payItem;
        s_payData = payData;
        s_toLevel = toLevel;
        s_reason = reason;
        s_callback = callback;
        // itemID stays 0 unless coin or diamond pricing is chosen below, and 0 later means no
        // in-game currency is spent.
        ItemID itemID = 0;
        float price = 0;
        bool isOwn = false;

        //策划要求 item有售价，且购买条件里有对应下标碎片才可用，优先级考虑就放于钻石前面
        if (s_payItem.buyInFragmentId > 0 && ItemManager.instance.UseItem(s_payItem.buyInFragmentId, s_payItem.priceInFragment))
        {
            isOwn = true;
        }
        else
        {
            // Only one currency is used, picked in this order: coin, then diamond, then real
            // money.
            if (s_payItem.priceInCoin > 0)
            {
                itemID = ItemID.COIN;
                price = s_payItem.priceInCoin;
            }
            else if (s_payItem.priceInDiamond > 0)
            {
                itemID = ItemID.DIAMOND;
                price = s_payItem.priceInDiamond;
            }
            else if (s_payItem.priceInMoney > 0)
            {
                // Real-money prices leave itemID at 0, so the spending check below fails and
                // control goes to the payment branch.
                price = s_payItem.priceInMoney;
            }
            else
            {
                //强行要求碎片解锁
                if (s_payItem.priceInFragment > 0 && s_payItem.buyInFragmentId > 0)
                {
                    UIManager.instance.showAlertTip("碎片不足!");
                    return;
                }

                // A config with no price at all is free and counts as owned.
                isOwn = true;
            }
            // Spends coin or diamond; a failed spend falls through to the payment branch instead
            // of stopping.
            if (isOwn || (itemID != 0 && ItemManager.instance.UseItem(itemID, (int)price))) //消耗金币或钻石
            {
                isOwn = true;
            }
            else //不管消耗道具是否支持，交给充值通道处理
            {
                isOwn = false;
                if (s_payItem.priceInMoney > 0) //有现金需求的商品，发起充值
                {
                    // force is true only on the re-run from OnPayResult, so a completed payment
                    // grants the item without starting another payment.
                    if (force) //充值成功后的回调，直接视为已购买
                    {
                        isOwn = true;
                    }
                    else //不强制执行，进行充值
                    {
                        // Each reason starts a different PaymentManager call and all report to
                        // OnPayResult; the Unlock, Upgrade and QuickUpgrade cases read s_payData,
                        // so they need a non-null IPayData.
                        switch (reason)
                        {
                            case DealReason.Unlock:
                                PaymentManager.instance.StartBuyItem(s_payData.getPayConfigIDUnlock(), s_payData.Iitem.itemId, 1, OnPayResult);
                                break;
                            case DealReason.Upgrade:
                                PaymentManager.instance.StartUpgrade(s_payData.getPayConfigIDUpgradeByLevel(toLevel), s_toLevel, s_payData.Iitem.itemId, OnPayResult);
                                break;
                            case DealReason.QuickUpgrade:
                                PaymentManager.instance.StartOneUpgrade(s_payData.getPayConfigIDQuickUpgrade(), s_payData.Iitem.itemId, OnPayResult);
                                break;
                            default:
                                PaymentManager.instance.StartBuyItem(payItem.itemId, toLevel, 1, OnPayResult);

                                break;
                        }

                    }
                }
                else
                {
                    // Configs with no money price reach here when the coin or diamond spend
                    // failed, and the purchase goes to PaymentManager.StartBuyItem with
                    // priceInLess.
                    PaymentManager.instance.StartBuyItem(payItem.payID, (int)itemID, s_payItem.priceInLess, OnPayResult);
                }
            }
        }
        //钻石、金币处理完毕，碎片处理完毕，都调用此方法

        if (isOwn)
        {
            if (s_payData != null)
            {
                // Applies the unlock or upgrade to the data object; the anonymous purchase path
                // passes null and skips this.
                s_payData.dealSuccess(s_reason, toLevel);
            }
            if (s_callback != null)
            {
                s_callback();
                // The callback is cleared after one call so a repeat through the static fields
                // cannot fire it twice.
                s_callback = null;
            }
        }
    }

    //充值回调
    private static void OnPayResult(bool result, int params1,int params2)
    {
        // A failed payment does nothing: no alert, no callback, and the static fields stay as they
        // were.
        if (result)
        {
            // Re-runs the core routine with the stored request and force set, which marks a
            // real-money purchase as owned.
            dealPay(s_payItem, s_payData, s_toLevel, s_reason, s_callback, true);
        }
    }

    /// <summary>
    /// 获取 单独包含碎片需求的价格
    /// </summary>
    /// <param name="payConfig"></param>
    /// <returns></returns>
    public static bool isOnlyFragment(this PayConfigItem payConfig)
    {
        // True when fragments are the only price, i.e. coin, diamond and money are all zero or
        // less.
        return payConfig.priceInCoin <= 0
            && payConfig.priceInDiamond <= 0
            && payConfig.priceInMoney <= 0
            && payConfig.priceInFragment > 0;
    }

    /// <summary>
    /// 设置大小让宽高比根据比例来成比例变小
    /// </summary>
    /// <param name="us"></param>
    /// <param name="size"></param>
    public static void setScaleBySize(this Image us, Vector2 size)
    {
        // Each ratio says how many times larger the image's preferred size is than the box along
        // that axis.
        float scalex = us.preferredWidth / size.x;
        float scaley = us.preferredHeight / size.y;
        float scalemax;
        // The axis that overflows more decides the size; e.g. preferred 200x100 in a 100x100 box
        // gives ratios 2 and 1, so width becomes 100 and height 0.5 * 100 = 50, keeping the aspect
        // ratio.
        if (scalex >= scaley)
        {
            scalemax = us.preferredHeight / us.preferredWidth;
            us.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            us.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scalemax * (size.x));
        }
        else
        {
            // The image is relatively taller, so height is set to the box height and width follows
            // the aspect ratio.
            scalemax = us.preferredWidth / us.preferredHeight;
            us.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
            us.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, scalemax * (size.y));
        }
    }

    /// <summary>
    /// 直接使用加载sprite方法,会从缓存中查看该图片是否已经存在，否则会自动加载进来
    /// </summary>
    /// <param name="im"></param>
    /// <param name="st"></param>
    public static void SetSpriteCustom(this Image im, string st)
    {
        // An empty or null path hides the image instead of loading anything, so no stale sprite
        // stays visible.
        if (string.IsNullOrEmpty(st))
        {
            im.enabled = false;
        }
        else
        {
            im.enabled = true;
            ImageUtil.SetSprite(im, st);
        }
    }

    /// <summary>
    /// 直接使用加载sprite方法,会从缓存中查看该图片是否已经存在，否则会自动加载进来
    /// </summary>
    /// <param name="im"></param>
    /// <param name="sp"></param>
    public static void SetSpriteCustom(this Image im, Sprite sp)
    {
        // A null sprite hides the image instead of showing an empty white rectangle.
        if (sp == null)
        {
            im.enabled = false;
        }
        else
        {
            im.enabled = true;
            im.sprite = sp;
        }
    }

    /// <summary>
    /// 直接使用加载sprite方法,会从缓存中查看该图片是否已经存在，否则会自动加载进来
    /// </summary>
    /// <param name="button"></param>
    /// <param name="st"></param>
    public static void SetSpriteCustom(this Button button, string st)
    {
        (button.targetGraphic as Image).SetSpriteCustom(st);
    }

    /// <summary>
    /// 直接使用加载sprite方法,会从缓存中查看该图片是否已经存在，否则会自动加载进来
    /// </summary>
    /// <param name="bt"></param>
    /// <param name="sp"></param>
    public static void SetSpriteCustom(this Button bt, Sprite sp)
    {
        (bt.targetGraphic as Image).SetSpriteCustom(sp);
    }


    /// <summary>
    /// Sets the layer on the object and then on every descendant, visiting children depth-first
    /// through recursion.
    /// </summary>
    public static void SetLayer(this GameObject go, int layer)
    {

        go.layer = layer;
        Transform t = go.transform;

        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.SetLayer(layer);
        }
    }

    /// <summary>
    /// 获得动态int配置参数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="deaultVal"></param>
    /// <returns></returns>
    public static int GetIntParam(string key, int deaultVal)
    {

        // A missing key leaves val empty, which fails TryParse, so the default is returned.
        string val = "";
        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            val = ServerData.Dynamicparams[key];
        }

        int temp = -1;
        // A value that does not parse as an int also keeps the default, e.g. "abc" returns
        // deaultVal while "25" returns 25.
        if (int.TryParse(val, out temp))
        {
            deaultVal = temp;
        }

        return deaultVal;
    }
    /// <summary>
    /// 获得动态string配置参数 
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaulString"></param>
    public static string GetStringParam(string key, string defaulString)
    {
        // Returns the stored value unchanged when the key exists, even if it is empty; only a
        // missing key gives the default.
        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            defaulString = ServerData.Dynamicparams[key];
        }


        return defaulString;
    }

    /// <summary>
    /// 保存时间
    /// </summary>
    /// <param name="key"></param>
    /// <param name="time"></param>
    public static void saveTimeByKey(string key, System.DateTime time)
    {
        int year = time.Year;
        int month = time.Month;
        int hour = time.Hour;
        int minute = time.Minute;
        int second = time.Second;
        int day = time.Day;
        // Fields are joined without zero padding, in year-month-day hour:minute:second form, and
        // anything below a second is dropped.
        string curTime = year + "-" + month + "-" + day + " " + hour + ":" + minute + ":" + second;
        PlayerUtils.Save(key, curTime);
    }

    /// <summary>
    /// 根据key读取时间
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static System.DateTime getTimeByKey(string key, System.DateTime time)
    {
        int year = time.Year;
        int month = time.Month;
        int hour = time.Hour;
        int minute = time.Minute;
        int second = time.Second;
        int day = time.Day;
        // The given time is formatted the same way and used as the fallback when nothing is saved
        // under the key.
        string curTime = year + "-" + month + "-" + day + " " + hour + ":" + minute + ":" + second;
        // DateTime.Parse uses the current culture and throws if the stored text cannot be parsed.
        return System.DateTime.Parse(PlayerUtils.GetString(key, curTime));
    }







    #region 对象池相关






    /// <summary>
    /// Created only on first use by the s_bufferHelper property below.
    /// </summary>
    private static UIBufferHelper _bufferHelper;
    private static List<GameObject> getListPoor(GameObject key)
    {
        // The lists are owned by UIBufferHelper and keyed by prefab, so every caller passing the
        // same prefab shares one list.
        return UIBufferHelper.getListPoor(key);
    }
    private static UIBufferHelper s_bufferHelper
    {
        get
        {
            if (_bufferHelper == null)
            {
                GameObject obj = new GameObject("UIBufferHelper");
                // Kept across scene loads so pooled objects parented under it survive scene
                // changes.
                GameObject.DontDestroyOnLoad(obj);
                _bufferHelper = obj.AddComponent<UIBufferHelper>();
            }
            return _bufferHelper;
        }
    }
    /// <summary>
    /// 延时返回对象池
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="key"></param>
    /// <param name="duration">返回延时时间，防止动画卡顿</param>
    public static void DestroyObject(GameObject obj, GameObject key, float duration)
    {
        // Returning an object to the pool is left to UIBufferHelper, which receives the delay so
        // an animation can finish first.
        s_bufferHelper.DestroyObject(obj, key, duration);
    }

    /// <summary>
    /// 返回对象池
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="key"></param>
    public static void DestroyObject(GameObject obj, GameObject key)
    {
        s_bufferHelper.DestroyObject(obj, key);
    }


    public static GameObject InstantiateObject(GameObject obj)
    {
        GameObject o = null;
        List<GameObject> listObj = getListPoor(obj);
        // Pooled objects may have been destroyed elsewhere; Unity then reports them as null, so
        // they are dropped from the end before reuse.
        while (listObj.Count > 0 && listObj[listObj.Count - 1] == null)
        {
            listObj.RemoveAt(listObj.Count - 1);
        }
        if (listObj.Count > 0)
        {
            // Takes the last entry, so the most recently returned object is reused first.
            o = listObj[listObj.Count - 1];
            listObj.RemoveAt(listObj.Count - 1);

        }
        else
        {
            // An empty pool creates a new copy of the prefab, so this method always returns an
            // object.
            o = GameObject.Instantiate(obj);

        }
        // Pooled objects are stored inactive, so every returned object is activated here.
        o.SetActive(true);
        return o;
    }

    public static void initPoor(GameObject obj, int number, bool isClear)
    {
        List<GameObject> listObj = getListPoor(obj);
        for (int i = 0; i < listObj.Count;)
        {
            // Drops destroyed entries anywhere in the list; i only advances when nothing was
            // removed, so no entry is skipped.
            if (listObj[i] == null) listObj.RemoveAt(i);
            else i++;

        }
        if (isClear)
        {
            // Clearing destroys every pooled copy and ignores number.
            while (listObj.Count > 0)
            {
                GameObject.Destroy(listObj[listObj.Count - 1]);
                listObj.RemoveAt(listObj.Count - 1);
            }
        }
        else
        {
            // Tops the pool up to number, e.g. 3 live entries and number 5 create 2 copies; a pool
            // already at or over number is left as it is.
            for (int i = listObj.Count; i < number; i++)
            {
                GameObject o = GameObject.Instantiate(obj);
                o.SetActive(false);
                // Parented under the helper so the copies persist across scene loads with it.
                o.transform.parent = s_bufferHelper.transform;
                listObj.Add(o);
            }
        }
    }
    #endregion


    #region 简化解决方案

    //获取并未解锁的IPayData
    public static List<IPayData> getListAvailableUnlock(this IManager manager)
    {
        List<IPayData> list = new List<IPayData>();
        foreach (IPayData data in manager.IData)
        {
            // Keeps entries that are not yet owned, i.e. those still available to unlock.
            if (!data.isGet())
            {
                list.Add(data);
            }
        }
        return list;
    }

    //获取尚未满级的IPayData
    public static List<IPayData> getListAvailableUpgrade(this IManager manager)
    {
        List<IPayData> list = new List<IPayData>();
        foreach (IPayData data in manager.IData)
        {
            if (!data.isMaxLevel())
            {
                list.Add(data);
            }
        }
        return list;
    }

    private static IPayData s_dataIManagerItem = null;
    public static IPayData getDataByItemID(this IManager manager, int id)
    {
        // A single static slot caches the last match, shared by every manager; it is only reused
        // when its item ID equals the requested one.
        if (s_dataIManagerItem == null || s_dataIManagerItem.Iitem.itemId != id)
        {
            foreach (IPayData data in manager.IData)
            {
                if (data.Iitem.itemId == id)
                {
                    s_dataIManagerItem = data;
                    return s_dataIManagerItem;
                }
            }
            // A miss returns null and leaves the previous cached entry in place.
            return null;
        }
        else return s_dataIManagerItem;
    }

    public static IPayData getDataCurrent(this IManager manager)
    {
        // An ICurrentID of -1 means nothing is selected.
        if (manager.isEmptyCurrent()) return null;
        else
            return manager.getDataByItemID(manager.ICurrentID);
    }

    public static bool isEmptyCurrent(this IManager manager)
    {
        return manager.ICurrentID == -1;
    }

    #endregion

    #region 面板池
    /// <summary>
    /// Group whose panels HidePoolPanel parks instead of hiding; changed only by SetPoolPanelType.
    /// </summary>
    private static EPanelType m_curPanelType = EPanelType.Panel_UI;
    /// <summary>
    /// Maps each panel group to its panel names; only InitPanelNameList adds to it.
    /// </summary>
    private static Dictionary<EPanelType, List<string>> s_DicPanel = new Dictionary<EPanelType, List<string>>();

    public static void InitPanelNameList(EPanelType eType, List<string> lstPanelName)
    {
        if (!s_DicPanel.ContainsKey(eType))
        {
            // A group is created on first registration so later calls can append to it.
            s_DicPanel.Add(eType, new List<string>());
        }
        // Names are appended without a duplicate check, so registering a name twice makes the
        // loops below process it twice.
        s_DicPanel[eType].AddRange(lstPanelName);
    }

    public static void SetPoolPanelType(EPanelType eType)
    {
        m_curPanelType = eType;
        List<string> lstPanelName = null;
        foreach (var kvp in s_DicPanel)
        {
            // Selecting Panel_Constant shows every registered group. Any other type shows its own
            // group and the constant group, and destroys the panels of all other groups.
            if (kvp.Key == eType || EPanelType.Panel_Constant == eType || EPanelType.Panel_Constant == kvp.Key)
            {
                lstPanelName = kvp.Value;
                for (int i = 0; i < lstPanelName.Count; i++)
                {
                    // Each kept panel is shown first so it exists, then parked by MovePoolPanel.
                    GameHelper.ShowPoolPanel(lstPanelName[i]);
                    GameHelper.MovePoolPanel(lstPanelName[i]);
                }
            }
            else
            {
                lstPanelName = kvp.Value;
                for (int i = 0; i < lstPanelName.Count; i++)
                {
                    UIManager.instance.HidePanel(lstPanelName[i], true);
                }
            }
        }
    }

    private static void MovePoolPanel(string panelName)
    {
        // A scale of zero makes the panel invisible while it stays loaded, so it can be shown
        // again without being rebuilt.
        var panelGo = UIManager.instance.GetPanel(panelName);
        if (null != panelGo)
        {
            panelGo.transform.localScale = Vector3.zero;
        }

        // The panel is also moved through UIManager.MovePanel with 10000, whether or not it was
        // found above.
        UIManager.instance.MovePanel(panelName, 10000);
    }

    public static void HidePoolPanel(string panelName, bool isDestroy = false)
    {
        List<string> lstPanelName = null;
        // Panels of the constant group are always parked rather than hidden.
        if (s_DicPanel.ContainsKey(EPanelType.Panel_Constant))
        {
            lstPanelName = s_DicPanel[EPanelType.Panel_Constant];
            for (int i = 0; i < lstPanelName.Count; i++)
            {
                if (panelName == lstPanelName[i])
                {
                    MovePoolPanel(panelName);
                    return;
                }
            }
        }

        // Panels of the current group are parked too; any other name is hidden normally, and
        // destroyed when isDestroy is true.
        if (s_DicPanel.ContainsKey(m_curPanelType))
        {
            lstPanelName = s_DicPanel[m_curPanelType];
            for (int i = 0; i < lstPanelName.Count; i++)
            {
                if (panelName == lstPanelName[i])
                {
                    MovePoolPanel(panelName);
                    return;
                }
            }
            UIManager.instance.HidePanel(panelName, isDestroy);
        }
        else
        {
            UIManager.instance.HidePanel(panelName, isDestroy);
        }
    }

    public static void ShowPoolPanel(string panelName, int z = 0)
    {
        // ShowPanelExpand shows the panel and already sets scale and size; the lines below set
        // them again on the same panel.
        ShowPanelExpand(UIManager.instance, panelName, z);
        var panelGo = UIManager.instance.GetPanel(panelName);
        if (panelGo == null) return;

        // Restores full scale, undoing the zero scale set when the panel was parked.
        panelGo.transform.localScale = Vector3.one;

        RectTransform rt = panelGo.transform as RectTransform;
        if (rt != null)
        {
            // Stretches the panel to the size of the UIManager root.
            rt.sizeDelta = s_rect;
        }
    }

    public static void ShowPanelExpand(this UIManager manager, string panelName, int z = 0)
    {
        // Shows the panel first, because GetPanel returns nothing for a panel that has never been
        // shown or loaded.
        manager.ShowPanel(panelName, z);
        var panelGo = manager.GetPanel(panelName);
        if (panelGo == null) return;

        panelGo.transform.localScale = Vector3.one;

        RectTransform rt = panelGo.transform as RectTransform;
        if (rt != null)
        {
            rt.sizeDelta = s_rect;
        }
    }

    /// <summary>
    /// Vector2.zero marks the size as not read yet.
    /// </summary>
    private static Vector2 _rect = Vector2.zero;
    private static Vector2 s_rect
    {
        get
        {
            // Read once from the UIManager root and cached; a root with zero size is read again on
            // every access.
            if (_rect == Vector2.zero)
            {
                _rect = (UIManager.instance.transform as RectTransform).sizeDelta;
            }
            return _rect;
        }
    }

    public static void AddItemTo(this ItemManager manager, int ItemID, int count)
    {
        // Sets the count to an exact value by adding the difference, e.g. 7 held and a target of 5
        // calls AddItem with -2.
        manager.AddItem(ItemID, count - manager.GetItem(ItemID).Count);
    }

    public static void MovePanelZ(this UIManager manager, string panelName, float offset)
    {
        // The panel must already exist, because its transform is read right away.
        var panelGo = manager.GetPanel(panelName);
        // Only the local z changes, to offset; x and y stay as they are.
        panelGo.transform.localPosition = new Vector3 (panelGo.transform.localPosition.x,panelGo.transform.localPosition.y,offset);
    }
    #endregion

    /// <summary>
    /// string[]数据转int[]
    /// </summary>
    /// <param name="stringArr"></param>
    public static int[] StringArrToIntArr(string[] stringArr)
    {
        int[] intArr = new int[stringArr.Length];
        for(int i = 0; i < stringArr.Length; i++)
        {
            // int.Parse throws on any entry that is not a whole number, so one bad entry fails the
            // whole array.
            intArr[i] = int.Parse(stringArr[i]);
        }
        return intArr;
    }

    /// <summary>
    /// string[]数据转float[]
    /// </summary>
    /// <param name="stringArr"></param>
    /// <returns></returns>
    public static float[] StringArrToFloatArr(string[] stringArr)
    {
        float[] floatArr = new float[stringArr.Length];
        for (int i = 0; i < stringArr.Length; i++)
        {
            // InvariantCulture makes "1.5" parse the same on every device locale.
            floatArr[i] = float.Parse(stringArr[i], System.Globalization.CultureInfo.InvariantCulture);
        }
        return floatArr;
    }

    /// <summary>
    /// 解析成 int 的 string (如"123_12"　需改为　123,12)
    /// </summary>
    /// <param name="str"></param>
    public static int[] AnalysisInt_IntStringToIntArr(string[] str)
    {
        List<int> antaresList = new List<int>();
        for (int i = 0; i < str.Length; i++)
        {
            // Each entry may hold several numbers joined by underscores, and all of them are
            // flattened in order, e.g. {"123_12", "5"} becomes [123, 12, 5].
            string[] stringArr = str[i].Split('_');
            int[] intArr = StringArrToIntArr(stringArr);
            antaresList.AddRange(intArr.ToList());
        }
        return antaresList.ToArray();
    }
}
