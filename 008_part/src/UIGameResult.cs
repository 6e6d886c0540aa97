/*
 * Show opens the panel 500 above the top panel's z and passes the GameOverMessage to init, which
 * keeps it for OnClickBack. A run counts as won only when isSuccess is set and at least one star
 * was earned. The same test picks the win or lose art and sets the flag handed to LTUIInterface on
 * leaving. Star, target and reward slots are fixed lists: extra data gets no slot and unused slots
 * are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of a challenge level: the stars won against the level's targets and the rewards the
/// run gave. Leaving it goes back to the menu scene.
/// </summary>
public class UIGameResult : MonoBehaviour
{
    private const string c_name = "UIGameResult";
    /// <summary>
    /// Set in Awake; Show calls init through it.
    /// </summary>
    private static UIGameResult s_instance;

    public Text m_labelLevelName;
    public List<GameObject> m_listStar;
    public List<Text> m_listTarget;
    public List<RewardItemUI> m_listReward;
    public GameObject m_objectWin;
    public GameObject m_objectLose;

    private GameOverMessage m_message;
    private bool m_isSuccess;

    public void Awake()
    {
        s_instance = this;
    }

    public static void Show(GameOverMessage message, bool isSuccess = true)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, UIManager.instance.GetTopPanelZ() + 500);
        s_instance.init(message, isSuccess);
    }

    private void init(GameOverMessage message, bool isSuccess)
    {
        m_message = message;
        m_isSuccess = isSuccess;
        // For example, isSuccess true with 0 stars still shows the lose art.
        bool isWin = isSuccess && message.starNumber > 0;
        m_objectWin.SetActive(isWin);
        m_objectLose.SetActive(!isWin);
        m_labelLevelName.text = message.showLevelName;
        for (int i = 0; i < m_listStar.Count; i++)
        {
            // With starNumber 2 and three star objects, the first two are lit.
            m_listStar[i].SetActive(i < message.starNumber);
        }
        for (int i = 0; i < m_listTarget.Count; i++)
        {
            // A null starTarget hides every target slot.
            bool hasTarget = message.starTarget != null && i < message.starTarget.Length;
            m_listTarget[i].gameObject.SetActive(hasTarget);
            if (hasTarget)
            {
                m_listTarget[i].text = message.starTarget[i];
            }
        }
        // A null reward list is treated as empty, so all reward slots are hidden.
        List<Item> rewards = message.rewardItems ?? new List<Item>();
        for (int i = 0; i < m_listReward.Count; i++)
        {
            m_listReward[i].gameObject.SetActive(i < rewards.Count);
            if (i < rewards.Count)
            {
                m_listReward[i].init(rewards[i], "X{0}");
            }
        }
    }

    public void OnClickBack()
    {
        UIManager.instance.HidePanel(c_name, false);
        // m_message is the one init stored, so Back relies on an earlier Show.
        LTUIInterface.instance.GotoMenuScene(m_isSuccess && m_message.starNumber > 0);
    }
}
