/*
 * Drives the daily online-reward countdown and stores claim progress in PlayerUtils under keys
 * that embed today's date, so the claim count, last-claim time and double flags start over each
 * day. Awake loads and parses the tier list; Update recomputes the remaining wait every frame and
 * writes it to the remainTime label, which Online_Reward_Panel reads back to decide whether a
 * claim is allowed. OnGetReward opens that panel, possibly after a balloon-package offer, and the
 * panel calls back into TrueGetNormalReward and TryeGetDoubleReward to record claims.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Online_Reward_Mananger : MonoBehaviour
{

    public static string Online_Prefix = "OnlineReward";
    public static string Online_Last_Get_Time = "Last_Get_Time";
    public static string Online_Get_Time = "Get_Time";
    public static string Online_Double_Reward = "Get_Double_Reward";

    public Text remainTime;

    public GameObject effect;

    public const string File_Name = "Online_Reward_Config";

    public List<OnlineRewardData> rewardDatas = null;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        rewardDatas = new List<OnlineRewardData>();
        LoadConfig();
    }

    /// <summary>
    /// 读取本地的配置
    /// </summary>
    public void LoadConfig()
    {
        List<OnlineRewardData> rawDataArray = new List<OnlineRewardData>();
        // loadConfig fills rawDataArray by ref; each entry is parsed before it joins rewardDatas,
        // whose order maps claim n to index n-1.
        FileUtil.loadConfig<List<OnlineRewardData>>(Online_Reward_Mananger.File_Name, ref rawDataArray, null, false);

        foreach (OnlineRewardData data in rawDataArray)
        {
            data.anaylseData();
            rewardDatas.Add(data);
        }
    }

    /// <summary>
    /// 刷新时间
    /// </summary>
    void Update()
    {
        RefreshTime();
    }

    /// <summary>
    /// 打开在线奖励界面
    /// </summary>
    public void OnGetReward()
    {
        Item ballonItem = ItemManager.instance.GetItem(ItemID.BallonTransportedPackage);
        // With three or more balloon packages the interface may show its own offer first; the
        // reward panel opens directly when the offer is not shown or its callback reports false.
        if(ballonItem.Count >=3)
        {
            if (!ModelLevelUIController.ModelLevelImpl.ShowBallonPackage(onGetReward2))
                OnGetReward1();
        }
        else
            OnGetReward1();
    }

    public void onGetReward2(bool bl)
    {
        if (!bl)
        {
            OnGetReward1();
        }
    }

    public void OnGetReward1()
    {
        GameDataManager.setVal(G_DataType.TUTORIAL_STEP, -18);
        Online_Reward_Panel.Show(this);
    }

    /// <summary>
    /// 弹出奖励成功之后，让普通奖励次数（时间）增加1
    /// </summary>
    public void TrueGetNormalReward()
    {
        // Advances today's claim count and restamps the last claim, which restarts the countdown
        // for the next tier.
        int now = PlayerUtils.GetInt(GetTime()) + 1;
        PlayerUtils.Save(GetTime(), now);
        PlayerUtils.Save(LastGetTime(), DateTime.Now.Ticks.ToString());
    }

    /// <summary>
    /// 通知可以领取双倍眼赞成功
    /// </summary>
    public void TryeGetDoubleReward()
    {
        // Flags the double reward for the current tier index (claims so far + 1); it neither
        // advances the count nor resets the timer.
        int now = PlayerUtils.GetInt(GetTime()) + 1;
        PlayerUtils.Save(GetDouble(now), 1);
    }

    /// <summary>
    /// 特定次数（时间）的双倍奖励是否已经领取
    /// </summary>
    /// <returns></returns>
    public bool isGetDouble()
    {
        int now = PlayerUtils.GetInt(GetTime()) + 1;
        int isGetDouble = PlayerUtils.GetInt(GetDouble(now));
        return isGetDouble != 0;
    }
    /// <summary>
    /// 刷新显示的时间
    /// </summary>
    public void RefreshTime()
    {
        int now = PlayerUtils.GetInt(GetTime()) + 1;
        // Tier index is claims + 1, clamped to the last entry, so rewardDatas must not be empty;
        // with 0 claims the wait is rewardDatas[0].time minutes.
        int time = now < rewardDatas.Count ? rewardDatas[now - 1].time : rewardDatas[rewardDatas.Count - 1].time;
        string str = PlayerUtils.GetString(LastGetTime(), "");
        DateTime lastTime;
        if (str != "")
        {
            lastTime = new DateTime(long.Parse(str));
        }
        else
        {
            // No stamp under today's key means a new day, so the wait starts from now.
            PlayerUtils.Save(LastGetTime(), DateTime.Now.Ticks.ToString());
            lastTime = DateTime.Now;
        }

        // E.g. a 5-minute tier with 175 s elapsed leaves 125 s, shown as "02:05"; at zero or below
        // the label is cleared, which marks the reward claimable, and the effect is shown.
        int remainseconds = time * 60 - (int)(DateTime.Now - lastTime).TotalSeconds;
        remainTime.text = remainseconds > 0 ? (remainseconds / 60).ToString("D2") + ":" + (remainseconds % 60).ToString("D2") : "";
        if (remainseconds <= 0)
        {
            effect.SetActive(true);
        }
        else
        {
            effect.SetActive(false);
        }
    }

    public static string getToday()
    {
        // Concatenates year, month and day without zero padding.
        return DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
    }

    /// <summary>
    /// 返回上次领取时间的key
    /// </summary>
    /// <returns></returns>
    public static string LastGetTime()
    {
        return Online_Prefix + getToday() + Online_Last_Get_Time;
    }

    /// <summary>
    /// 返回领取时间的key
    /// </summary>
    /// <returns></returns>
    public static string GetTime()
    {
        return Online_Prefix + getToday() + Online_Get_Time;
    }

    /// <summary>
    /// 返回此次是否领取双倍奖励key
    /// </summary>
    /// <returns></returns>
    public static string GetDouble(int number)
    {
        return Online_Prefix + getToday() + Online_Double_Reward + number;
    }
}
