/*
 * Runs the pause menu. Show fills in the level target, collected coins, run score, experience and
 * elapsed time, and sets up the push helper with the current level's recommendation. The score
 * block sits at m_topY while the push helper's object is active and at m_midY otherwise, and is
 * recalculated on show and whenever the helper calls back. Closing resumes the game. Quitting to
 * the menu after confirmation first grants the coins and experience earned so far, then hides the
 * run panels and loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 暂停菜单
/// </summary>
public class PauseUI : MonoBehaviour
{
    private const string c_name = "GamePausePanel";
    private const PayPosCustom m_payPos =
         PayPosCustom.PayPosCustom_ListenPushCenter;
    
    public Text m_targetText;//关卡目标
    public Text currentCoin;//关卡收取的金币

    public Text currentDebris;//关卡收取的碎片

    public Text currentTimes;//关卡完成时间

    public Text m_expText;

    public Text m_scoreText;

    public Image m_spriteBox;

    public Text m_labelName;

    public Sprite m_spriteScore;

    public GameObject m_info;

    public PushHelper m_push;

    public static PauseUI instance;

    public float m_topY;

    public float m_midY;

    public  void Awake()
    {
        instance = this;
    }

   
    /// <summary>
    /// 打开菜单
    /// </summary>
    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        instance.init();
    }

    void init()
    {
        // Init runs on every Show, so the push helper and the texts always reflect the level that
        // is current at that moment.
        m_push.Init(
            LevelManager.instance.LevelDataDic[GameDataManager.getVali(G_DataType.CurrentLevel)].m_recommend, 
            m_payPos
);
        m_push.AddListener(new CallBack_Void(RefreshInfoPos));
        SDKManager.instance.sdkInstance.OnGamePause();
        Refresh();
        RefreshInfoPos();
    }

    private void Refresh()
    {
        LevelData tLevelData = LevelManager.instance.GetCurrentLevelData();
        m_targetText.text = LevelManager.instance.LevelDataDic[GameDataManager.getVali(G_DataType.CurrentLevel)].m_target;
        currentCoin.text = "X" + GameDataManager.getVali(G_DataType.CoinValue).ToString();      

        m_scoreText.text =  LTUIInterface.instance.GetPlayerRunScore().ToString();

        // The shown experience is rank experience times per-enemy experience, truncated. For
        // example, 12.5 times 4 shows 50.
        m_expText.text = ((int)(LTUIInterface.instance.GetEXPOfRank() * tLevelData.m_enemyExpEach)).ToString();
        currentTimes.text = LTUIInterface.instance.GetPlayerRunTime();
    }

    /// <summary>
    /// 改变积分面板位置
    /// </summary>
    private void RefreshInfoPos()
    {
        // Only y changes; x and z are copied from the current local position.
        Vector3 pos = Vector3.zero;
        pos.x = m_info.transform.localPosition.x;
        pos.z = m_info.transform.localPosition.z;

        if (m_push.gameObject.activeSelf)
        {
            pos.y = m_topY;
        }
        else
        {
            pos.y = m_midY;
        }

        m_info.transform.localPosition = pos;
    }

    /// <summary>
    /// 关闭菜单
    /// </summary>
    public void OnClose()
    {
        m_push.RemoveListener(new CallBack_Void(RefreshInfoPos));
        UIManager.instance.HidePanel(c_name);
        LTUIInterface.instance.ResumeGame();
        GameRunUI.instance.SetState(true);
    }

    public void OnClickMenu()
    {
        UIUniversalView.Show(null,
            "你还没有完成任务，确定放弃吗？",
            null,
             "确 定",
             "取 消",
             callback_menu);
    }

    private void OnMenuLoaded()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, "MainPanel", 0);
    }

    public void callback_menu(bool isOK)
    {
        // A cancelled dialog only closes the dialog and leaves the pause menu open.
        if (isOK)
        {
            // The reward is granted before any panel is hidden or the scene changes.
            AddReward();
            UIManager.instance.HidePanel(c_name);            
            GameRunUI.instance.ShowTargetPanel(false);
            GameRunUI.Hide();
            if (LTUIInterface.instance.mInf.isTutorial())
            {
                UIManager.instance.HidePanel("TutorialPanel");
            }          
            GameHelper.SetPoolPanelType(EPanelType.Menu);
            LTUIInterface.instance.GotoMenuScene();           
        }
        UIUniversalView.Hide();
    }

    /// <summary>
    /// 主动放弃游戏的奖励
    /// </summary>
    void AddReward()
    {        
        //逃生，给金币
        ItemManager.instance.AddItem((int)ItemID.Coin, LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemID.Coin)); 

        //逃生，总积分增加
        float tExpRate = PlayerManager.instance.GetExpAddRate();
        // Unlike the figure shown in Refresh, this also multiplies by the player's experience
        // rate. For example, rank 10 times per-enemy 3 times rate 1.5 adds 45 to the total
        // experience after truncation.
        float tExp = LTUIInterface.instance.GetEXPOfRank()
            * LevelManager.instance.GetCurrentLevelData().m_enemyExpEach
            * tExpRate;

        int tExp1 = PlayerManager.instance.CurrentAllExp;
        PlayerManager.instance.SetAllExp(tExp1 + (int)tExp);
    }
}
