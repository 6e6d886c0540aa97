/*
 * Shows the player's rank, EXP progress and daily rewards for the current and next rank, and
 * offers a paid upgrade straight to the top rank. Show opens the pooled panel, stores the payment
 * position and the after-upgrade callback, subscribes Refresh to rank changes and draws once; Hide
 * removes that subscription. A successful purchase sets EXP to the top threshold, which raises the
 * rank through PlayerManager and so refreshes the panel.
 */
using UnityEngine;
using ZPStudio;
using UnityEngine.UI;



public class PlayerRankPanel : MonoBehaviour
{
    private const string m_name = "YPlayerRankPanel";
    /// <summary>
    /// 自定义的PayPos
    /// </summary>
    private PayPosCustom m_payPos;

    public Image m_rankImage;

    public GameObject m_maxLevelPanel;
    public GameObject m_levelPanel;

    /// <summary>
    /// 当前军阶
    /// </summary>
    public Text m_currentRankText;
    /// <summary>
    /// 升级文字提示
    /// </summary>
    public Text m_expText;

    /// <summary>
    /// 升级经验文字
    /// </summary>
    public Text m_expNumText;

    /// <summary>
    /// 当前军阶每日可领取
    /// </summary>
    public Text m_dayRewardText;
    /// <summary>
    /// 下一军阶每日可领取
    /// </summary>
    public Text m_nextRankRewardText;
    public Image m_dayRewardImage;
    public Image m_nextRankRewardImage;

    /// <summary>
    /// 升到满级
    /// </summary>
    public Text m_maxRankRewardText;
    public Image m_maxRankRewardImage;
    public BarCompare m_rankBarCompare;

    public GameObject m_upgradePanel;
    public Text m_textOnUpgradeButton;
    public ButtonPayConfig m_upgradePay;
    public SimpleTweenAni[] m_simpleTweenAnimArr;

    public string m_stringNeed = "还差";//距离跟文字
    public string m_stringUpgradeTo = "军功升级到";
    public string m_stringCurrentRank = "当前军阶每日可领取: ";
    public string m_stringNextRank = "下一军阶每日可领取： ";
    public string m_stringEveryDay = "每日可领取： ";
    public string m_stringAlreadyMax = "已满级";
    public string m_stringUpgrade = "荣升上将";
    public string m_stringBuySuccess = "恭喜你获得上将军阶";

    public static string PanelName 
    {
        get { return m_name;}     
    }

    /// <summary>
    /// Assigned only in Awake, and read by the static Show and Hide, so the panel object must exist
    /// before they run.
    /// </summary>
    public static PlayerRankPanel instance;

    /// <summary>
    /// 升级成功后回调。
    /// </summary>
    public CallBack_Void m_callBackAfterUpgrade;

    public float m_uiDepth = -2000;


    void Awake()
    {
        instance = this;
    }

    public static void Show(PayPosCustom paypos, CallBack_Void callBack = null)
    {
        GameHelper.ShowPoolPanel(m_name);
        instance.m_payPos = paypos;
        GameHelper.MovePanelZ(UIManager.instance, PanelName, instance.m_uiDepth);
        // Each Show adds Refresh again, so every Show must be paired with Hide or Refresh will run
        // several times per rank change.
        PlayerManager.instance.AddListenerOnPlayerRank(instance.Refresh);
        instance.m_callBackAfterUpgrade = callBack;
        instance.Init();
        instance.Refresh();
    }

    private void Init()
    {
        for (int i = 0; i < m_simpleTweenAnimArr.Length; i++)
        {
            m_simpleTweenAnimArr[i].PlayForwaed();
        }
    }

    public static void Hide()
    {
        PlayerManager.instance.RemoveListenerOnPlayerRank(instance.Refresh);
        GameHelper.HidePoolPanel(m_name);
    }

    private void Refresh()
    {
        m_levelPanel.SetActive(true);
        m_maxLevelPanel.SetActive(false);
        RefreshRankInfoPanel();
        RefreshUpgradePanel();
    }

    /// <summary>
    /// 军阶左半边面板
    /// </summary>
    private void RefreshRankInfoPanel()
    {
        // The rank number is cast to RoleRankType for its label, and the same number indexes the
        // rank sprite list.
        m_currentRankText.text = ((RoleRankType)PlayerManager.instance.CurrentRank).ToString();
        ImageUtil.SetSprite(m_rankImage, PlayerManager.instance.RankSprite[PlayerManager.instance.CurrentRank]);
        m_rankBarCompare.Init(PlayerManager.instance.GetExpPreNum(), PlayerManager.instance.GetExpAftNum());
        // Capped at 8 so the label never names a rank beyond the top.
        int nextRank = Mathf.Min(PlayerManager.instance.CurrentRank + 1, 8);
        m_expText.text = m_stringNeed + PlayerManager.instance.GetNeedExpToUpgradeNextRank().ToString() + m_stringUpgradeTo + ((RoleRankType)nextRank).ToString();
        m_expNumText.text = string.Format("{0}/{1}", PlayerManager.instance.GetExpPreNum(), PlayerManager.instance.GetExpAftNum());

        // DayReward holds one pair per rank: index rank*2 is the item ID used for the icon and
        // rank*2+1 is the amount shown.
        Item item = ItemManager.instance.GetItem(PlayerManager.instance.DayReward[PlayerManager.instance.CurrentRank * 2]);
        m_dayRewardText.text = m_stringCurrentRank + PlayerManager.instance.DayReward[PlayerManager.instance.CurrentRank * 2 + 1] + "  ";
        ImageUtil.SetSprite(m_dayRewardImage, item.spriteName); 
        // Indices are capped at 16 and 17, the last of the default nine pairs, so at rank 8 the
        // next-rank reward repeats the current one.
        item = ItemManager.instance.GetItem(PlayerManager.instance.DayReward[Mathf.Min(16, (PlayerManager.instance.CurrentRank + 1) * 2)]);
        m_nextRankRewardText.text = m_stringNextRank + PlayerManager.instance.DayReward[Mathf.Min(17, (PlayerManager.instance.CurrentRank + 1) * 2 + 1)] + "  ";
        // The pay button is hidden at rank 8 or above; below that it is set up with the player's
        // upgrade-to-max pay ID.
        if (PlayerManager.instance.CurrentRank >= 8)
        {
            m_upgradePay.gameObject.SetActive(false);
        }
        else
        {
            m_upgradePay.gameObject.SetActive(true);
            m_upgradePay.init(PlayerManager.instance.UpgradeToMaxLevelPayID, () => { return true; }, " ", " ", TypeButtonPay.Common_Pay08);
            
        }

        ImageUtil.SetSprite(m_nextRankRewardImage, item.spriteName);
    }
    /// <summary>
    /// 军阶右半边面板
    /// </summary>
    private void RefreshUpgradePanel()
    {
        if (PlayerManager.instance.CurrentRank >= 8)
        {
            m_textOnUpgradeButton.text = m_stringAlreadyMax;
        }
        else
        {
            m_textOnUpgradeButton.text = m_stringUpgrade;
        }
    }

    public void OnClickClose()
    {
        ModelLevelUIController.ModelLevelImpl.OpenRecommendGunSwitch();
        Hide();
    }

    public void OnClickUpgradeToMax()
    {
        if (PlayerManager.instance.Iitem.Level >= PlayerManager.instance.MaxLevel)
        {
            UIManager.instance.showAlertTip("已升至满级");
            return;
        }
        // OnBuyUpgradeToMax receives the payment result.
        PayTools.UpgradeItem(PlayerManager.instance.ItemID, PlayerManager.instance.UpgradeToMaxLevelPayID, 8,
       m_payPos, OnBuyUpgradeToMax);
    }

    /// <summary>
    /// On success, EXP is set to the eighth threshold (800 by default). SetAllExp clamps it and
    /// UpdateRank walks to rank 8, and the rank listener redraws this panel before the external
    /// callback runs.
    /// </summary>
    private void OnBuyUpgradeToMax(bool state)
    {
        if (state)
        {
            UIManager.instance.showAlertTip(m_stringBuySuccess);
            PlayerManager.instance.SetAllExp(PlayerManager.instance.UpgradeExp[7]);
            if (m_callBackAfterUpgrade != null)
            {
                m_callBackAfterUpgrade();
            }
        }
    }
}//End:Class
