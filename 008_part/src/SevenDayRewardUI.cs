using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login reward of seven days: one reward a day, day after day, the next one on the first start
/// of a new day. Saved: how many days were taken and the date of the last one.
/// </summary>
public class SevenDayRewardUI : MonoBehaviour
{
    public const string c_name = "SevenDayRewardUI";
    private const string c_dayTag = "SevenDayRewardDay";
    private const string c_dateTag = "SevenDayRewardDate";

    public static SevenDayRewardUI instance;

    public List<ItemData> m_rewardData = new List<ItemData>();
    public Text[] m_textReward;
    public GameObject[] m_objectGot;
    public string m_stringCongratulation = "恭喜您获得";

    private static int s_dayTaken
    {
        get { return PlayerUtils.GetInt(c_dayTag, 0); }
    }

    private static string s_today
    {
        get { return DateTime.Now.ToString("yyyy-MM-dd"); }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// True when today's reward was taken, or all seven were.
    /// </summary>
    public static bool GetIsGetReward()
    {
        return s_dayTaken >= 7 || PlayerUtils.GetString(c_dateTag, "") == s_today;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, UIManager.instance.GetTopPanelZ() + 1);
        instance.Refresh();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name);
    }

    void Refresh()
    {
        for (int i = 0; i < m_rewardData.Count; i++)
        {
            if (i < m_textReward.Length)
            {
                m_textReward[i].text = m_rewardData[i].Iitem.name + "X" + m_rewardData[i].count;
            }
            if (i < m_objectGot.Length)
            {
                m_objectGot[i].SetActive(i < s_dayTaken);
            }
        }
    }

    public void OnClickGetReward()
    {
        if (GetIsGetReward())
        {
            Hide();
            return;
        }
        int day = s_dayTaken;
        ItemData reward = m_rewardData[day];
        ItemManager.instance.AddItem(reward.itemID, reward.count);
        PlayerUtils.Save(c_dayTag, day + 1);
        PlayerUtils.Save(c_dateTag, s_today);
        UIManager.instance.showAlertTip(m_stringCongratulation + reward.Iitem.name + "X" + reward.count);
        Refresh();
        Hide();
    }

    public void OnClose()
    {
        Hide();
    }
}
