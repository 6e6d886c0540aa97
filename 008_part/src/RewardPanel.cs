/*
 * Shows a reward panel listing item counts and experience, and grants them on claim. Show hides
 * two other panels if present, moves this one to m_uiDepth and resets the buttons.
 * OnClickGetReward adds every item and the experience, bumps a stored claim counter and shows a
 * summary alert.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RewardPanel : MonoBehaviour
{
    private const string m_name = "YRewardPanel";

    /// <summary>
    /// 0男空姐，1白金卡，2经验值，reward里没有
    /// </summary>
    public List<ItemData> m_rewardData=new List<ItemData>();

    public Text[] m_textReward;

    public int m_expNum;

    public GameObject m_getButton;
    public GameObject m_haveButton;

    public float m_uiDepth = -3000;
    public string m_stringEXP = "经验";
    public string m_stringCongratulation = "恭喜您获得";

    public static RewardPanel instance;
    void Awake()
    {
        instance = this;
    }
    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name);
        if (PennyGiftPanel.instance != null)
        {
            PennyGiftPanel.Hide();
        }
        if (VIPPanel.instance != null)
        {
            VIPPanel.Hide();
        }
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);
        instance.Init();
    }
    void Init()
    {
        m_getButton.SetActive(true);
        m_haveButton.SetActive(false);
        Refesh();
    }
    void Refesh()
    {
        // Fills one label per reward while labels remain; label 2 is then set to the experience
        // amount.
        for (int i = 0; i < m_rewardData.Count; i++)
        {
            if (i < m_textReward.Length)
            {
                m_textReward[i].text = "X" + m_rewardData[i].count;
            }
        }
        m_textReward[2].text = "X" + m_expNum;
    }
    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name, true);
    }
    public void OnClose()
    {
        Hide();
    }
    public void OnClickGetReward()
    {
        m_getButton.SetActive(false);
        m_haveButton.SetActive(true);
        // Claim counter persisted through PlayerUtils, starting from 0.
        PlayerUtils.Save("LuckButtonRewardGetTimesYMY", PlayerUtils.GetInt("LuckButtonRewardGetTimesYMY", 0) + 1);

        string message = m_stringCongratulation + "\n";
        for (int i = 0; i < m_rewardData.Count; i ++)
        {
            ItemManager.instance.AddItem(m_rewardData[i].itemID, m_rewardData[i].count);
            // Each reward adds its count, then the item name, then a separator to the alert text.
            message += m_rewardData[i].count + ItemManager.instance.GetItem(m_rewardData[i].itemID).name + "，";
        }
        // Experience is added to the running total, e.g. 1200 plus 50 gives 1250.
        PlayerManager.instance.SetAllExp(PlayerManager.instance.CurrentAllExp + m_expNum);
        message += m_expNum + m_stringEXP;

        UIManager.instance.showAlertTip(message);
    }
}
