/*
 * Shows the current online-reward tier and lets the player claim its normal reward once the
 * countdown ends, or its double reward for a cost. Show must be called with the manager before
 * anything else, because every getter and refresh reads manager.rewardDatas and the manager's
 * claim counters. While shown, Update copies the manager's countdown label each frame; an empty
 * label hides the countdown and allows claiming. Claims go through the manager to record progress,
 * then GetRewards adds the items and RefreshRewards redraws the next tier.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Online_Reward_Panel : MonoBehaviour
{

    private const string Name = "Online_Reward_Panel";

    public List<LevelDropItemUI> normalRewards;

    public List<LevelDropItemUI> doubleRewards;

    public Text remainTime;

    public GameObject not_get;

    public GameObject yet_get;

    public Text m_labelTips;

    private static Online_Reward_Panel _instance;

    private bool isUpdate = false;

    private Online_Reward_Mananger manager = null;

    public GameObject m_objectFirstTime;
    public GameObject m_objectNotFirst;
    public Text m_labelDiomandNumber;

    /// <summary>
    /// A stored 0 means first time: the first double reward costs nothing, after which the stored 1
    /// routes clicks through the paid path.
    /// </summary>
    private bool m_isFirst
    {
        get { return PlayerUtils.GetInt("online_first_time") == 0; }
        set { PlayerUtils.Save("online_first_time", value ? 0 : 1); }
    }

    public Image m_spriteCostKind;

    private int c_costNumber
    {
        get
        {
            // Uses the manager's tier index, claims + 1 clamped to the list length, then converts
            // it to 0-based.
            int now = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
            if(now>manager.rewardDatas.Count)
                now = manager.rewardDatas.Count;
            return manager.rewardDatas[now - 1].costNumber;
        }
    }

    private int c_costKind
    {
        get
        {
            int now = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
            if (now > manager.rewardDatas.Count)
                now = manager.rewardDatas.Count;
            return manager.rewardDatas[now - 1].costItemID;
        }
    }

    public void OnClickClose()
    {
        OnClose();
    }

    private void OnClose()
    {
        isUpdate = false;
        GameDataManager.setVal(G_DataType.TUTORIAL_STEP, -3);
        UIManager.instance.HidePanel(Name);
    }

    /// <summary>
    /// 打开在线奖励界面
    /// </summary>
    /// <param name="manager"></param>
    /// <param name="depth"></param>
    public static void Show(Online_Reward_Mananger manager, int depth = -1)
    {
        // A negative depth stacks the panel 100 above the top panel, e.g. a top panel at z = -300
        // gives 400.
        if (depth < 0)
        {
            // 当面当前最顶层
            depth = (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z) + 100;
        }

        UIManager.instance.ShowPanel(Name, depth);
        // _instance is set in Awake, so ShowPanel must have activated the panel first; isUpdate is
        // set afterwards so an OnEnable during showing does not clear it.
        _instance.manager = manager;
        _instance.isUpdate = true;
        _instance.RefreshRewards();

    }

    /// <summary>
    /// 点击领取双倍奖励按钮
    /// </summary>
    public void OnClickDoubleRewards()
    {
        if (m_isFirst)
        {
            m_isFirst = false;
            // The free first double reward records the flag, grants a random double bundle of the
            // current tier and redraws the cost display.
            int now = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
            if (now > manager.rewardDatas.Count)
                now = manager.rewardDatas.Count;
            manager.TryeGetDoubleReward();
            List<Item> items = manager.rewardDatas[now - 1].getDoubleRewards();
            GetRewards(items);
            RefreshDoubleGet();
        }
        else
            dealGetDoubleReward();
    }

    /// <summary>
    /// 点击领取普通奖励按钮
    /// </summary>
    public void OnClickNormalRewards()
    {
        // Update keeps this label visible only while the countdown is running.
        if (remainTime.gameObject.activeSelf)
        {
            UIManager.instance.showAlertTip("时间未到，不可领取");
            return;
        }
        // The tier index is taken before TrueGetNormalReward increments the count, so the items
        // come from the tier just earned.
        int now = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
        if (now > manager.rewardDatas.Count)
            now = manager.rewardDatas.Count;
        manager.TrueGetNormalReward();
        List<Item> items = manager.rewardDatas[now - 1].getRewards();
        GetRewards(items);
        RefreshRewards();
    }

    /// <summary>
    /// 处理领取双倍奖励的业务逻辑
    /// </summary>
    private void dealGetDoubleReward()
    {
        LogSender.SaveIntentPayInfo(PayReason.PAY, 3000, -1, -1, (int)PayPos.ONLINE, "");
        // Spends c_costNumber of c_costKind; if that fails it starts a purchase whose success
        // callback re-enters this method and retries the spend.
        if (ItemManager.instance.UseItem(c_costKind, c_costNumber))
        {
            int now = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime()) + 1;
            if (now > manager.rewardDatas.Count)
                now = manager.rewardDatas.Count;
            manager.TryeGetDoubleReward();
            List<Item> items = manager.rewardDatas[now - 1].getDoubleRewards();
            GetRewards(items);
            RefreshDoubleGet();
        }
        else
        {
            PaymentManager.instance.StartBuyItem(100, c_costKind, 70, dealPayBuyResult);
        }
    }

    public void dealPayBuyResult(bool isOk, int param2, int param3)
    {
        if (isOk)
        {
            dealGetDoubleReward();
        }
    }

    /// <summary>
    /// 得到奖励
    /// </summary>
    /// <param name="rewards"></param>
    private void GetRewards(List<Item> rewards)
    {
        string tip = string.Empty;
        foreach (Item item in rewards)
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
            // Builds one tip with a line per item and shows it once after all items are added.
            tip += "获得" + item.name + " " + item.Count + "个！\n";
        }

        UIManager.instance.showAlertTip(tip);
    }

    private void RefreshRewards()
    {
        // 0-based form of the same tier index, clamped to the last tier.
        int now = PlayerUtils.GetInt(Online_Reward_Mananger.GetTime());
        if (now >= manager.rewardDatas.Count)
            now = manager.rewardDatas.Count - 1;
        List<Item> rewards = manager.rewardDatas[now].getRewards();

        for (int idx = 0; idx < normalRewards.Count; idx++)
        {
            // Slots beyond the bundle's size are hidden.
            if (rewards.Count > idx)
            {
                normalRewards[idx].rlContent.SetActive(true);
                normalRewards[idx].spLogo.SetSprite(ModelLevelUIController.ModelLevelImpl.getSpriteName(rewards[idx].itemId));
                normalRewards[idx].labNums.text = "X " + rewards[idx].Count;
            }
            else
            {
                normalRewards[idx].rlContent.SetActive(false);
            }
        }

        rewards = manager.rewardDatas[now].getDoubleRewards();

        for (int idx = 0; idx < doubleRewards.Count; idx++)
        {
            if (rewards.Count > idx)
            {
                doubleRewards[idx].rlContent.SetActive(true);
                doubleRewards[idx].spLogo.SetSprite(ModelLevelUIController.ModelLevelImpl.getSpriteName(rewards[idx].itemId));
                doubleRewards[idx].labNums.text = "X " + rewards[idx].Count;
            }
            else
            {
                doubleRewards[idx].rlContent.SetActive(false);
            }
        }

        RefreshDoubleGet();
    }

    private void refreshFirstTime()
    {
        m_objectFirstTime.SetActive(m_isFirst);
        m_objectNotFirst.SetActive(!m_isFirst);
    }

    private void RefreshDoubleGet()
    {
        // Redraws the free/paid toggle and the cost amount and icon for the current tier.
        refreshFirstTime();
        m_labelDiomandNumber.text = "X" + c_costNumber;
        m_spriteCostKind.SetSprite(ItemManager.instance.GetItem(c_costKind).spriteName);
    }

    void Update()
    {
        if (isUpdate)
        {
            // An empty manager label means the wait is over, so the countdown is hidden and the
            // tip is shown instead.
            string time = manager.remainTime.text;
            if (time != "")
            {
                remainTime.gameObject.SetActive(true);
                remainTime.text = time;
                m_labelTips.gameObject.SetActive(false);
            }
            else
            {
                remainTime.gameObject.SetActive(false);
                m_labelTips.gameObject.SetActive(true);
            }
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        // Stops mirroring the countdown until Show sets it again.
        isUpdate = false;
    }

    public static Online_Reward_Panel instance
    {
        get { return _instance; }
    }
}
