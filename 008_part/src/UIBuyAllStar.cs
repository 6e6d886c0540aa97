/*
 * Runs the purchase panel for an all-star gift bundle. Before payment it records the count of each
 * role item, whose ids run from 100 up to the role count. After a successful payment it compares
 * the new counts with that record to list newly unlocked items, then notifies the stored callback
 * with true and hides the panel. Show depends on Awake having already set the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBuyAllStar : MonoBehaviour
{
    private const string c_name = "UIBuyAllStar";
    public static UIBuyAllStar instance;
    CallBack_Void_B m_callback = null;
    List<int> m_allStarCount = new List<int>();

    public void Awake()
    {
        UIBuyAllStar.instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        UIBuyAllStar.instance.init();
    }

    /// <summary>
    /// Drops any callback left from an earlier showing, so a stale caller is not notified on close.
    /// </summary>
    private void init()
    {
        this.transform.localPosition = new Vector3(0f, 0f, -1000f);
        this.m_callback = null;
    }

    /// <summary>
    /// Notifies the callback with false before hiding; OnClose1 hides without notifying.
    /// </summary>
    public void OnClose()
    {
        if (m_callback != null)
            m_callback(false);
        OnClose1();
    }
    public void OnClose1()
    {
        UIManager.instance.HidePanel("UIBuyAllStar", false);
    }
    public void onClickBuy()
    {
        LogSender.SaveIntentPayInfo(PayReason.buygood, -103, 1, -1, PayPos.msgBox, "");
        m_allStarCount.Clear()
        ;
        // One item id per role, starting at 100, so list index i-100 matches id i; with 3 roles,
        // ids 100–102 go to indexes 0–2.
        for (int i = 100; i < 100 + RoleManager.instance.getRoleCount(); i++)
        {
            Item item = ItemManager.instance.GetItem(i);
            m_allStarCount.Add(item.Count);
        }
        PaymentManager.instance.StartPayByTag(-1, "AllStartGift", 1, OnBuyResult);
    }

    void OnBuyResult(bool result, int param1, int param2)
    {
        // A failed payment leaves the panel open and the callback untouched.
        if (result)
        {
            string str = "恭喜你";
            for (int i = 100; i < 100 + RoleManager.instance.getRoleCount(); i++)
            {
                Item item = ItemManager.instance.GetItem(i);
                // A count above the pre-purchase snapshot marks an item this purchase unlocked.
                if(item.Count>m_allStarCount[i-100])
                {
                    str = str + "解锁" + item.name + "\n";
                }
            }
     
            if (m_callback != null)
            {
                m_callback(true);
                m_callback = null;
            }
            OnClose1();
        }

    }
}
