/*
 * Holds the VIP settings and state: the settings come from the first entry of the VIPInfo XML list
 * and go into a VIPData object, while ownership is read from the count of item 803 in ItemManager.
 * BuyVIP goes through PayTools, and UnlockVIP grants the item, runs the registered callbacks and
 * gives the present item once. Free revives are counted per day in PlayerPrefs as a "day_count"
 * string passed through MD5Code.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// vip数据类
/// </summary>
public class VIPData
{
    /// <summary>
    /// 对应钻石购买表
    /// </summary>
    public int m_payID;

    /// <summary>
    /// These defaults stay in use when the XML list is null or empty.
    /// </summary>
    public int m_itemID = 803;
    public int m_presentID = 1108;

    /// <summary>
    /// 金币增加百分比
    /// </summary>
    public int m_coinAddRate;
    /// <summary>
    /// 经验增加百分比
    /// </summary>
    public int m_expAddRate;
    /// <summary>
    /// 复活免费次数
    /// </summary>
    public int m_reviveTimes;
}

public class VIPManagerY : IItemData
{
    /// <summary>
    /// 配置文件名
    /// </summary>
    private const string m_xmlName = "VIPInfo";
    public const string m_reviveFreeTimesTag = "VIPManagerY_VIPFreeReviveTimes";
    private static VIPManagerY m_instance;
    /// <summary>
    /// vip的数据
    /// </summary>
    private VIPData m_vipData = new VIPData();
    /// <summary>
    /// Multicast delegate built by AddListener and RemoveListener, invoked on a count change of
    /// item 803 and in UnlockVIP.
    /// </summary>
    private CallBack_Void m_callBack;
    private Item m_item;
    public VIPManagerY()
    {
    }

    public VIPData vipData
    {
        get
        {
            return m_vipData;
        }
    }
    public static VIPManagerY instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new VIPManagerY();
            }

            return m_instance;
        }
    }

    public float ExpAddRate
    {
        get
        {
            // Stored as a whole percentage, so a config value of 20 yields 0.2.
            return m_vipData.m_expAddRate / 100f;
        }
    }

    public float CoinAddRate
    {
        get
        {
            return m_vipData.m_coinAddRate / 100f;
        }
    }

    public void Init()
    {
        LoadXML();
        GameEventDispatcher.addListener("ItemCountChangeEvent", new OnGameEvent(OnItemCountChange));
    }

    private void LoadXML()
    {
        List<VIPConfig> list = ReflectionUtils.ReadXmlTest_SerializeData<VIPConfig>("data/" + m_xmlName);
        // Only the first entry is read, and a null or empty list leaves every current value
        // unchanged.
        if (list != null && list.Count > 0)
        {
            VIPConfig config = list[0];
            m_vipData.m_itemID = config.itemID;
            m_vipData.m_payID = config.payID;
            m_vipData.m_coinAddRate = config.coinAddRate;
            m_vipData.m_expAddRate = config.expAddRate;
            m_vipData.m_reviveTimes = config.freeReviveTimes;
            m_vipData.m_presentID = config.presentID;
        }
    }

    private void OnItemCountChange(object sender, GameEvent ge)
    {
        ItemCountChangeEvent itemCountChangeEvent = (ItemCountChangeEvent)ge;

        //判断是不是VIP
        if ((int)itemCountChangeEvent.itemId == 803)
        {
            //执行回调
            m_callBack?.Invoke();
        }
    }

    /// <summary>
    /// 监听vip事件
    /// </summary>
    /// <param name="callBack"></param>
    public void AddListener(CallBack_Void callBack)
    {
        m_callBack += callBack;
    }
    public void RemoveListener(CallBack_Void callBack)
    {
        m_callBack -= callBack;
    }

    public void BuyVIP(PayPosCustom paypos, CallBack_Void_B callback = null)
    {
        // Owning at least one VIP item blocks a second purchase and shows a tip instead.
        if (Iitem.Count > 0)
        {
            UIManager.instance.showAlertTip("已购买VIP");
            return;
        }
        // Buys one unit at the configured payID, and the optional callback is passed on to
        // PayTools.
        PayTools.BuyItem(Iitem.itemId, vipData.m_payID, 1, paypos, callback);
    }

    public void UnlockVIP()
    {
        GameHelper.AddItemTo(ItemManager.instance, Iitem.itemId, 1);
        // Callbacks run right after the VIP item is granted and before the present item is
        // checked.
        m_callBack?.Invoke();

        Item item = ItemManager.instance.GetItem(vipData.m_presentID);
        // The present is granted only when the player has none, so repeated unlocks don't stack
        // it.
        if (item.Count <= 0)
            GameHelper.AddItemTo(ItemManager.instance, item.itemId, 1);
    }

    public bool GetIsUnlock()
    {
        return Iitem.Count > 0;
    }

    //得到剩余的复活次数
    public int GetLeftReviveFreeTimes()
    {
        int num = 0;
        if (GetIsUnlock())
        {
            // Day is the day of the month, and the default "-1_0" matches no day, so a fresh save
            // gives the full allowance; with 3 revives, a stored "14_1" read on the 14th returns
            // 2, and on other days it returns 3.
            string str = MD5Code.Decode(UnityEngine.PlayerPrefs.GetString(m_reviveFreeTimesTag, MD5Code.Encode("-1_0")));
            string[] res = str.Split('_');
            int day = int.Parse(res[0]);
            if (day == DateTime.Now.Day)
            {
                return m_vipData.m_reviveTimes - int.Parse(res[1]);
            }
            else
            {
                return m_vipData.m_reviveTimes;
            }
        }
        else
        {
            return num;
        }
    }

    //使用免费复活次数
    public void UseReviveFree()
    {
        if (GetIsUnlock())
        {
            string str = MD5Code.Decode(UnityEngine.PlayerPrefs.GetString(m_reviveFreeTimesTag, MD5Code.Encode("-1_0")));
            string[] res = str.Split('_');
            int num = int.Parse(res[1]);
            // A stored day other than today means the count is from an earlier day, so it restarts
            // at 0.
            if (int.Parse(res[0]) != DateTime.Now.Day)
            {
                num = 0;
            }
            if (num >= m_vipData.m_reviveTimes)
            {
                ZPStudio.Logger.Error("");
            }
            else
            {
                num++;
                // Stores today's day with the new count, so a second use on the 14th writes
                // "14_2".
                UnityEngine.PlayerPrefs.SetString(m_reviveFreeTimesTag, MD5Code.Encode(string.Format("{0}_{1}", DateTime.Now.Day, num)));
            }
        }
        else
        {
            ZPStudio.Logger.Error("还未开启VIP不能使用VIP");
        }
    }

    public Item Iitem
    {
        get
        {
            // Fetched once and cached, so ItemManager must be ready before the first access.
            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(803);
            }
            return m_item;
        }
    }
}
