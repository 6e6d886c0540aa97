/*
 * Shows the end-of-level reward panel and grants its rewards. Show raises the panel above the
 * current top depth and passes the drops to the instance registered in Awake. ShowPage lays out
 * one pooled item view per drop with its scaled count. OnCollect adds those same scaled counts to
 * the player's items once, shows a summary tip when showWord allows, and hides the panel only when
 * no Animation is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelOverRewardUI : MonoBehaviour
{
    public const string Name = "LevelOverRewardUI";
    /// <summary>
    /// Set in Awake; Show dereferences it, so a live, awakened instance must exist.
    /// </summary>
    public static LevelOverRewardUI instnce;
    public GameObject objRewardModel;
    public Animation anima;
    public Transform tranRwardContainer;
    public GameObject vipSprite;
    public Button btnVIP;
    public Button btnGet;
    public BoxCollider colliderFull;
    private CallBack_Void onCloseEvt;
    private bool showWord;
    private bool isFinal;
    private bool collected;
    private float m_rate;
    private float m_number;
    private float lastTime;
    private float itemWidth = 160;
    public Vector3 posRight;
    private List<Item> rewards = new List<Item>();
    void Awake()
    {
        instnce = this;
    }

    /// <summary>
    /// Item views shared across all calls and reused. Entries beyond the current drop count are
    /// hidden, never destroyed.
    /// </summary>
    static List<LevelRewardItemUI> scripts = new List<LevelRewardItemUI>();

    public static void Show(List<Item> drops, CallBack_Void evt,bool final, float rat,float num,int type = 0,bool showWord = true)
    {
        int topDepth = UIManager.instance.GetTopPanelZ() + 1000;
        UIManager.instance.ShowPanel(Name, topDepth);
        instnce.ShowPage(drops, evt,final, rat, num);
        instnce.showWord = showWord;
    }


    public void ShowPage(List<Item> drops, CallBack_Void evt,bool final,float rat,float num)
    {
        this.onCloseEvt = evt;
        this.isFinal = final;
        this.m_rate = rat;
        this.m_number = num;
        CheckButtons();
        lastTime = 0f;
        collected = false;
        rewards = drops;
        int length = rewards.Count;
        LevelRewardItemUI lri;
        for (int i = 0; i < length; i++)
        {
            Item drop = rewards[i];
            Item item = ItemManager.instance.GetItem(drop.itemId);
            if (scripts.Count > i)
            {
                lri = scripts[i];
            }
            else
            {
                GameObject go = GameObject.Instantiate(objRewardModel);
                go.transform.parent = tranRwardContainer;
                go.transform.localScale = Vector2.one;
                lri = go.GetComponent<LevelRewardItemUI>();
                scripts.Add(lri);
            }
            string spriteName = item.spriteName;
            // Items are centred on x=0 at itemWidth spacing, so three drops sit at -160, 0 and
            // 160. The count is Count*m_rate+m_number truncated: 5*1.5+2 = 9.5 shows 9.
            lri.Show(spriteName, (int)(drop.Count * m_rate + m_number), new Vector3((i - (length - 1) / 2.0f) * itemWidth, 0, 0));
        }
        for (int i=length;i<scripts.Count;i++)
        {
            scripts[i].gameObject.SetActive(false);
        }


    }

    void CheckButtons()
    {
        colliderFull.enabled = true;
        btnVIP.gameObject.SetActive(false);
        btnGet.gameObject.transform.localPosition = Vector3.zero;
    }

    public void OnClose()
    {
    }

    public void OnVIP()
    {
        ModelLevelUIController.ModelLevelImpl.ShowVIP();
    }

    public void OnCollect()
    {
        // Prevents granting the rewards twice on repeated presses. ShowPage resets this flag.
        if (collected) return;
        collected = true;
        string word = "";
        int length = rewards.Count;
        for (int i = 0; i < length; i++)
        {
            Item item = ItemManager.instance.GetItem(rewards[i].itemId);
            // Uses the same formula as the displayed count, so the amount granted matches what was
            // shown.
            int addCount = (int)(rewards[i].Count * m_rate + m_number);
            
            ItemManager.instance.AddItem(item.itemId, addCount);
            word += "获得" + item.name + " x " + addCount + "\n";
        }

        if (!string.IsNullOrEmpty(word) && showWord)
        {
            UIManager.instance.showAlertTip(word);
        }
        // When an Animation is assigned, the panel is left open here.
        if(anima == null)
        {
            UIManager.instance.HidePanel(Name);
        }

    }
}
