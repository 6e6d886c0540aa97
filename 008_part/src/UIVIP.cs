/*
 * Shows one VIP level's model, name, bonus text and daily rewards, with a single action button,
 * and picks which level to show from the player's VIP state. The button either starts a payment
 * when the shown level is above the owned one, or claims today's rewards. Claiming marks the day
 * as collected, adds the reward items, builds an alert message, and re-runs init. Because init
 * prefers the next level once today is collected, the panel can move on to the upgrade offer right
 * after a claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIVIP : MonoBehaviour
{
    private const string c_name = "UIVIP";
    private static UIVIP s_instance;
    public UIModelHelper m_model;
    private VipMessage m_vipMessage;
    private int m_level;
    public Text m_labelVIPName;
    public Text m_labelAddtion;
    public List<RewardItemUI> m_listDailyRewards;
    public ButtonPayConfig m_buttonOne;
    public string m_stringUnlock;
    public string m_stringUpgrade;
    public string m_stringGet;
    public string m_stringGetNot;
    public UITimer m_timer;
    public void Awake()
    {
        s_instance = this;
    }
    public static void Show(int level = -1, int depth = -1)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        s_instance.init();
    }
    private void init(int level = -1)
    {
        // A player with VIP level 0 is treated as level 1 here, so currentLevel is never below 1.
        int currentLevel = Mathf.Max(1, VIPManager.getVipLevel());
        if (level == -1)
        {
            if (VIPManager.isVip())
            {
                // Example: a VIP 2 player who has already collected today, where level 3 exists,
                // is shown level 3 as the upgrade target.
                if (VIPManager.isTodayHasCollected(currentLevel) && VIPManager.hasNextLevel(currentLevel))
                {
                    level = currentLevel + 1;
                }
                else
                {
                    level = currentLevel;
                }
            }
            else
            {
                level = 1;
            }
        }
        // m_level is read later by the button setup, the payment check and the reward claim.
        m_level = level;
        m_vipMessage = VIPManager.getMessage(m_level);
        Refresh();
    }
    private void Refresh()
    {
        RefreshModel();
        RefreshVIPName();
        RefreshAddition();
        RefreshDailyRewards();
        RefreshButton();
        RefresTime();
    }
    private void RefresTime()
    {
        // The timer calls this method again when it expires, so it keeps re-arming itself; the int
        // Random.Range gives 5, 6 or 7 hours.
        m_timer.init(RefresTime, System.DateTime.Now.AddHours(UnityEngine.Random.Range(5, 8)));
    }
    private void RefreshModel()
    {
        m_model.init(ItemManager.instance.GetItem(m_vipMessage.bindItemId), false);
    }
    private void RefreshVIPName()
    {
        m_labelVIPName.text = m_vipMessage.vipName;
    }
    private void RefreshAddition()
    {
        string addition = VIPManager.mInf.GetAdditionDesc(m_vipMessage.additionId);
        // Each comma in the description becomes a line break; for example "A,B" shows as two
        // lines.
        m_labelAddtion.text = addition.Replace(',', '\n');
    }
    private void RefreshDailyRewards()
    {
        List<Item> rewards = m_vipMessage.getRewards();
        // Needs at least rewards.Count slots in m_listDailyRewards; any slots beyond the rewards
        // are hidden by the second loop.
        for (int i = 0; i < rewards.Count; i++)
        {
            m_listDailyRewards[i].gameObject.SetActive(true);
            m_listDailyRewards[i].init(rewards[i], "X{0}");
        }
        for (int i = rewards.Count; i < m_listDailyRewards.Count; i++)
        {
            m_listDailyRewards[i].gameObject.SetActive(false);
        }
    }
    private void RefreshButton()
    {
        if (VIPManager.isVip())
        {
            Item itemVIP = ItemManager.instance.GetItem(803);
            // An owned level below the shown one offers an upgrade priced from item 803. Otherwise
            // the button claims rewards, enabled only while today's rewards for m_level are
            // uncollected, with m_stringGetNot as its other label.
            if (VIPManager.getVipLevel() < m_level)
            {
                m_buttonOne.init(itemVIP.price, () => true, m_stringUpgrade, "");
            }
            else
            {
                m_buttonOne.init(null, () => !VIPManager.isTodayHasCollected(m_level), m_stringGet, m_stringGetNot);
            }
        }
        else
        {
            Item itemVIP = ItemManager.instance.GetItem(803);
            m_buttonOne.init(itemVIP.price, () => true, m_stringUnlock, "");
        }
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
    }
    public void OnClickButtonOne()
    {
        // Both conditions lead to payment; any other case claims the rewards directly.
        if (VIPManager.getVipLevel() < m_level || VIPManager.getVipLevel() == 0)
        {
            GameHelper.dealPay(m_vipMessage, DealReason.unlock, PayPosCustom.HighSoaring, OnPayResult);
        }
        else
        {
            getDailyRewards();
        }
    }
    /// <summary>
    /// After a payment, the rewards are claimed and the alert tip appears 1.6 seconds later.
    /// </summary>
    private void OnPayResult()
    {
        getDailyRewards(1.6f);
    }
    private void getDailyRewards(float f = 0)
    {
        // Stops a second claim on the same day; a repeated click only shows the already-claimed
        // tip.
        if (!VIPManager.isTodayHasCollected(m_level))
        {
            VIPManager.setTodayHasCollected(m_level, true);
            List<Item> items = m_vipMessage.getRewards();
            // The message starts with VIPPayManager's info string, then adds one "nameXcount" line
            // per reward.
            string message = VIPPayManager.m_vipInfoString;
            foreach (Item item in items)
            {
                ItemManager.instance.AddItem(item.itemId, item.Count);
                message += item.name + "X" + item.Count + "\n";
            }
            StartCoroutine(getDailyRewards1(message, f));
            // Runs right away, so the panel refreshes before the delayed tip appears.
            init();
        }
        else
        {
            UIManager.instance.showAlertTip("今日奖励已领取!");
        }
    }
    private IEnumerator getDailyRewards1(string message, float sec)
    {
        yield return new WaitForSeconds(sec);
        UIManager.instance.showAlertTip(message);
    }

}
