/*
 * Shows the end-of-level result panel and pays out its rewards. Show opens the panel and runs
 * Init, which snapshots the run results, grants coins, items and experience in AddReward, fills
 * the texts in Refresh and sends play logs. Update then animates the experience bar from the
 * pre-reward total to the new total over m_addEXPTime seconds. VIP listeners added in Init and
 * removed in Hide let a VIP unlock made while the panel is open grant the VIP share once and
 * extend the bar animation. Normal and endless modes differ in how experience is computed and
 * which sub-panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using LanbeRa;

public class GameWinPanel : MonoBehaviour {
    private const string m_name = "YWinPanel";
    public static GameWinPanel instance;
    private PayPosCustom m_payPos;

    public GameObject[] m_reward;          //奖励的图标父物体
    public Image[] m_rewardImage;          //奖励的图标
    public Text[] m_rewardText;            //奖励的图标数量

    public Image m_rankImage;               //玩家段位图片
    public Text m_rankText;                 //玩家段位文本

    public Text m_vipCoinText;             //VIP金币数量
    public Text m_vipExpText;              //VIPexp数量
    public Text m_coinInLevelText;         //关卡获得金币数量
    public Text m_scoreInLevelText;        //关卡获得分数数量
    public Text m_enemyDownInLevelText;    //关卡敌人死亡数量
    public Text m_expNumText;              //经验数量

    public Text m_endLessCoinText;         //无尽模式获得金币数量
    public Text m_endLessScoreText;        //无尽模式获得分数数量
    public Text m_endLessEnemyDownText;    //无尽模式敌人死亡数量

    public Slider m_slider;                //经验值管理滑动条
    public GameObject m_infoPanel;         ///信息面板，显示当前战斗公布的信息
    public GameObject m_vipMark;          //经过VIP之后的标志
    public GameObject m_vipUnlockButton;  //VIP解锁按钮
    public GameObject m_normalAccountPanel;        //正常关卡结算面板
    public GameObject m_endlessAccountPanel;       //无限循环关卡结算面板
    public PushHelper m_push;

    /// <summary>
    /// Parallel with m_enemyEXPEachStage: entry i is the enemy count of endless stage i, and the
    /// other array holds the experience per enemy for that stage.
    /// </summary>
    public int[] m_enemyAllNumEachStage;           //无尽模式每个阶段敌人总数
    public float[] m_enemyEXPEachStage;            //无尽模式每个敌人经验值

    public float m_uiDepeth=-30000;      //深度
    public float m_addEXPTime = 0.8f;     //经验值加成时间
    private float m_timerAddEXP = 0f;     //经验值值变更计时
    private float m_addExpNum;              //获得经验值数量
    /// <summary>
    /// Total experience at the start of the bar animation, read before AddReward adds the reward.
    /// It is reset to the player's real total when an animation finishes.
    /// </summary>
    private int m_originalEXP;             //原始经验值
    private float m_currentEXP;            //当前经验值
    private int m_allCoinNum;               //当前关卡获得总金币
    private int m_coinInLevelNum;            //关卡获得金币
    private int m_coinAllNum;               //关卡获得总金币
    private int m_scoreInLevelNum;           //关卡获得分数
    private int m_enemyDownInLevelNum;       //关卡获得敌人死亡数量
    private LevelData m_levelData;           //关卡数据
    private bool m_isAddingEXP = false;      //是否正在累计经验值
    private bool m_isDisplayOver = false;    //是否已经过了显示动画
    private int m_currentRank = -1;            //显示当前的ui的段位

    /// <summary>
    /// Captured at Init, so it records whether VIP was already active when the panel opened; the
    /// VIP second reward is only given when this is false.
    /// </summary>
    private bool m_isVIPUnlockOriginal = false;       //VIP解锁是否状态
    private bool m_isGiveVIPSecondReward = false;     //是否给过第二次VIP奖励
    private bool m_isOpenVIPSecondEXPAdd = true;      //看过广告后，是否开启VIP经验加成


    void Awake() {
        instance = this;
    }

    void Update() {
        if (m_isAddingEXP) {
            AddingEXP();
        }
    }

    /// <summary>
    /// Init has to run before the gift call because Init sets m_payPos, which is passed on to
    /// GiftManager.
    /// </summary>
    public static void Show() {

        GameHelper.ShowPanelExpand(UIManager.instance, m_name);

        instance.Init();

        GiftManager.instance.ShowGiftPanelInAccountPanelByServerSide(GameDataManager.getVali(G_DataType.FailNum), instance.m_payPos);



    }

    void Init() {
        if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
            m_payPos = PayPosCustom.LEVEL;
        } else {
            m_payPos = PayPosCustom.ENDLESS;
        }

        // Only item ids of 1100 or more count as a trial gun; when that gun is still locked, the
        // gun purchase panel opens over the result panel.
        if (GunManager.instance.GetTrialGunItemID() >= 1100) {
            int gunID = GunManager.instance.GetTrialGunItemID();
            if (!GunManager.instance.GetGunDataByItemID(gunID).GetIsUnlock()) {
                GameGunBuy.Show(1, gunID);
            }
        }

        m_isVIPUnlockOriginal = VIPManagerY.instance.GetIsUnlock();
        m_isDisplayOver = false;
        // ----------------------------add enemy down num
        m_enemyDownInLevelNum = LTUIInterface.instance.GetEXPOfRank();
        GameDataManager.setVal(G_DataType.EnemyDownNum, m_enemyDownInLevelNum);

        // derived by enemy down and level data
        m_coinInLevelNum = GameDataManager.getVali(G_DataType.CoinNum);
        m_coinAllNum = (int)(m_coinInLevelNum * PlayerManager.instance.GetCoinAddRate());
        // ------------------------ add score and upload
        m_scoreInLevelNum = LTUIInterface.instance.GetPlayerRunScore();
        GameDataManager.setVal(G_DataType.RlScoreNum, m_scoreInLevelNum);

        m_levelData = LevelManager.instance.GetCurrentLevelData();

        // add vip listener
        VIPManagerY.instance.AddListener(RefreshVIPButton);
        VIPManagerY.instance.AddListener(AddVIPSecondReward);
        AddReward();
        Refresh();

        UploadLog();
    }

    public static void Hide() {
        VIPManagerY.instance.RemoveListener(instance.RefreshVIPButton);
        VIPManagerY.instance.RemoveListener(instance.AddVIPSecondReward);
        UIManager.instance.HidePanel(m_name, false);
    }

    private void AddReward() {
        float expAddRate = PlayerManager.instance.GetExpAddRate();
        m_originalEXP = PlayerManager.instance.CurrentAllExp;
        float coinAddRate = PlayerManager.instance.GetCoinAddRate();

        // add coin
        ItemManager.instance.AddItem(ItemID.Coin, (int)(GameDataManager.getVali(G_DataType.CoinNum) * coinAddRate));

        if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
            m_addExpNum = this.GetEXPOfEndlessMode(m_enemyDownInLevelNum) * expAddRate;
        } else {
            // add coin and exp before calc
            m_addExpNum = m_enemyDownInLevelNum * m_levelData.m_enemyExpEach * expAddRate;
            // m_passRewardArr holds id,count pairs. With [2,100,5,3] and a coin rate of 1.5, item
            // 2 gets 150, m_coinAllNum grows by 150, and item 5 gets an unscaled 3.
            for (int i = 0; i < m_levelData.m_passRewardArr.Length / 2; ++i) {
                if (m_levelData.m_passRewardArr[2 * i] == 2) {
                    ItemManager.instance.AddItem(m_levelData.m_passRewardArr[2 * i], (int)(m_levelData.m_passRewardArr[2 * i + 1] * coinAddRate));
                    m_coinAllNum += (int)(m_levelData.m_passRewardArr[2 * i + 1] * coinAddRate);
                } else {
                    ItemManager.instance.AddItem(m_levelData.m_passRewardArr[2 * i], m_levelData.m_passRewardArr[2 * i + 1]);
                }
            }
            Item item = ItemManager.instance.GetItem(ItemID.MODEL_LEVEL);
            // Level progress advances only when the cleared level is the one right after the
            // current MODEL_LEVEL count. The value passed is capped at the number of known levels.
            if (m_levelData.m_levelID == (item.Count + 1)) {
                int num = Mathf.Min(m_levelData.m_levelID, LevelManager.instance.LevelDataDic.Count);
                GameHelper.AddItemTo(ItemManager.instance, (int)ItemID.MODEL_LEVEL, num);
            }
        }

        // After this write, CoinNum holds the scaled run coins plus the scaled coin pass rewards.
        GameDataManager.setVal(G_DataType.CoinNum, m_coinAllNum);

        // Experience is granted at once; the bar only replays the change, because m_originalEXP
        // was read before this call.
        PlayerManager.instance.AddEXP((int)m_addExpNum);


        m_timerAddEXP = 0f;
        m_isAddingEXP = true;
    }

    private void AddVIPSecondReward() {
        // Pays once per panel, and only when VIP became active after Init. Its amounts use the VIP
        // rate alone, added on top of what AddReward already granted.
        if (VIPManagerY.instance.GetIsUnlock() && !m_isVIPUnlockOriginal) {
            if (!m_isGiveVIPSecondReward) {
                m_isGiveVIPSecondReward = true;

                float coinAddRate = VIPManagerY.instance.CoinAddRate;
                float expAddRate = VIPManagerY.instance.ExpAddRate;


                float addEXPNum = 0f;

                // Run coins only; normal levels add the level coin rewards' share below.
                ItemManager.instance.AddItem(2, (int)(m_coinInLevelNum * coinAddRate));

                if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
                    for (int i = 0; i < m_levelData.m_passRewardArr.Length / 2; ++i) {
                        if (m_levelData.m_passRewardArr[2 * i] == 2) {
                            ItemManager.instance.AddItem(m_levelData.m_passRewardArr[2 * i], (int)(m_levelData.m_passRewardArr[2 * i + 1] * coinAddRate));
                        }
                    }

                    addEXPNum = m_enemyDownInLevelNum * m_levelData.m_enemyExpEach * expAddRate;
                } else if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
                    addEXPNum = this.GetEXPOfEndlessMode(m_enemyDownInLevelNum) * expAddRate;
                } else {
                    LanbeRa.Logger.Error("未知模式");
                }

                PlayerManager.instance.AddEXP((int)addEXPNum);
            }
        }
    }

    /// <summary>
    /// Mathf.Lerp clamps t to 0..1, so the bar stops at the target once the timer passes
    /// m_addEXPTime. From 1000 with 200 to add and 0.8 s, it shows 1100 after 0.4 s.
    /// </summary>
    void AddingEXP() {
        int tempRank = 0;
        m_timerAddEXP = m_timerAddEXP + Time.deltaTime;
        // calc cur exp, show in window
        m_currentEXP = Mathf.Lerp(m_originalEXP, m_originalEXP + m_addExpNum, m_timerAddEXP / m_addEXPTime);
        // 段位
        tempRank = PlayerManager.instance.GetRankByEXP(m_currentEXP);
        m_expNumText.text = string.Format("{0}/{1}", PlayerManager.instance.GetEXPreNumByEXPNum((int)m_currentEXP), PlayerManager.instance.GetEXPAftNumByEXPNum((int)m_currentEXP));
        // Rank text and sprite are only reset when the rank shown changes, not on every frame.
        if (m_currentRank != tempRank) {
            m_currentRank = tempRank;
            m_rankText.text = ((RoleRankType)m_currentRank).ToString();
            ImageUtil.SetSprite(m_rankImage, PlayerManager.instance.GetSpriteNameByDegree(m_currentRank));
        }

        m_slider.value = PlayerManager.instance.GetUpgradeRankPercent(m_currentEXP);
        // can the action ?
        if (m_currentEXP >= m_originalEXP + m_addExpNum) {
            // if can, return, stop
            m_originalEXP = PlayerManager.instance.CurrentAllExp;
            m_expNumText.text = string.Format("{0}/{1}", PlayerManager.instance.GetEXPreNumByEXPNum(PlayerManager.instance.CurrentAllExp), PlayerManager.instance.GetEXPAftNumByEXPNum(PlayerManager.instance.CurrentAllExp));
            m_isAddingEXP = false;
            m_timerAddEXP = 0f;
        }
    }

    //看过广告后会视频增加经验值
    public void AddVIPSecondEXPAnim() {
        // Extends the bar animation for the VIP bonus without granting experience itself. The
        // grant comes from AddVIPSecondReward through the VIP listener.
        if (m_isVIPUnlockOriginal) return;
        if (VIPManagerY.instance.GetIsUnlock() && m_isOpenVIPSecondEXPAdd) {
            float expAddRate = VIPManagerY.instance.ExpAddRate;
            // Setting this to true means AddVIPSecondReward does nothing if it runs after this
            // method.
            m_isVIPUnlockOriginal = true;
            if (m_isAddingEXP) {
                if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
                    m_addExpNum += m_enemyDownInLevelNum * m_levelData.m_enemyExpEach * expAddRate;
                } else if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
                    m_addExpNum += this.GetEXPOfEndlessMode(m_enemyDownInLevelNum) * expAddRate;
                } else {
                    LanbeRa.Logger.Error("未知模式");
                }
                m_timerAddEXP = m_currentEXP / (m_originalEXP + m_addExpNum);
            } else {
                // When idle, a new animation starts from m_originalEXP, which the last finished
                // animation set to the player's total, and adds only the VIP share.
                if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
                    m_addExpNum = m_enemyDownInLevelNum * m_levelData.m_enemyExpEach * expAddRate;
                } else if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
                    m_addExpNum = this.GetEXPOfEndlessMode(m_enemyDownInLevelNum) * expAddRate;
                } else {
                    LanbeRa.Logger.Error("未知模式");
                }
                m_isAddingEXP = true;
            }
        }
    }

    /// <summary>
    /// OnClickBuyVIP clears m_isOpenVIPSecondEXPAdd, so this re-enables it before running the VIP
    /// animation.
    /// </summary>
    public void TestAddVIPEXP() {
        m_isOpenVIPSecondEXPAdd = true;
        this.AddVIPSecondEXPAnim();
    }

    /// <summary>
    /// Pass rewards are drawn only in normal mode, because endless levels do not use
    /// m_passRewardArr here.
    /// </summary>
    void Refresh() {
        RefreshPanel();
        if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
            RefreshPassReward();
        }
        RefreshVIPReward();
        RefreshLevelGet();

        RefreshVIPButton();
    }

    void RefreshPanel() {
        m_normalAccountPanel.SetActive(false);
        m_endlessAccountPanel.SetActive(false);

        if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
            m_endlessAccountPanel.SetActive(true);
        } else {
            m_normalAccountPanel.SetActive(true);
        }
    }

    private void RefreshVIPButton() {
        m_vipUnlockButton.SetActive(false);
        m_vipMark.SetActive(false);
        if (VIPManagerY.instance.GetIsUnlock()) {
            m_vipMark.SetActive(true);
        } else {
            m_vipUnlockButton.SetActive(true);
        }
    }

    void RefreshLevelGet() {
        if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
            m_coinInLevelText.text = ((int)(m_coinInLevelNum * PlayerManager.instance.GetCoinAddRate())).ToString();
            m_scoreInLevelText.text = m_scoreInLevelNum.ToString();
            m_enemyDownInLevelText.text = m_enemyDownInLevelNum.ToString();
        } else if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
            // Unlike the normal-mode line above, the endless coin text shows the unrounded float
            // product.
            m_endLessCoinText.text = (m_coinInLevelNum * PlayerManager.instance.GetCoinAddRate()).ToString();
            m_endLessScoreText.text = m_scoreInLevelNum.ToString();
            m_endLessEnemyDownText.text = m_enemyDownInLevelNum.ToString();
        }
    }

    /// <summary>
    /// Shows the VIP offer. Normal mode shows the raw coin pass rewards, and endless mode shows the
    /// run coins. Experience uses 1 plus the VIP rate: 10 enemies at 5 each with a rate of 1 show
    /// X100.
    /// </summary>
    void RefreshVIPReward() {
        int coinNum = 0;
        float expNum = 0f;

        float coinAddRate = VIPManagerY.instance.CoinAddRate;
        float expAddRate = VIPManagerY.instance.ExpAddRate;

        if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
            LevelData level = LevelManager.instance.GetCurrentLevelData();
            for (int i = 0; i < level.m_passRewardArr.Length / 2; ++i) {
                if (level.m_passRewardArr[2 * i] == 2) {
                    coinNum += level.m_passRewardArr[2 * i + 1];
                }
            }
            expNum = m_enemyDownInLevelNum * m_levelData.m_enemyExpEach * (1 + expAddRate);
        } else if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
            coinNum = m_coinInLevelNum;
            expNum = this.GetEXPOfEndlessMode(m_enemyDownInLevelNum) * (1 + expAddRate);
        } else {
            LanbeRa.Logger.Error("未知模式");
        }

        m_vipCoinText.text = "X" + coinNum.ToString();
        m_vipExpText.text = "X" + ((int)expNum).ToString();
    }

    /// <summary>
    /// m_rewardImage and m_rewardText must be at least as long as m_reward. Slots beyond the number
    /// of reward pairs are hidden, and pairs beyond the slot count are not shown.
    /// </summary>
    void RefreshPassReward() {
        int[] rewardArr = LevelManager.instance.GetCurrentLevelData().m_passRewardArr;
        for (int i = 0; i < m_reward.Length; ++i) {
            if (i < rewardArr.Length / 2) {
                m_reward[i].gameObject.SetActive(true);
                ImageUtil.SetSprite(m_rewardImage[i], ItemManager.instance.GetItem(rewardArr[2 * i]).spriteName);
                m_rewardText[i].text = "X" + rewardArr[2 * i + 1].ToString();
            } else {
                m_reward[i].gameObject.SetActive(false);
            }
        }
    }

    void RefreshMaxScore() {

    }

    void RefreshInfoPanel() {

    }

    /// <summary>
    /// Records the equipped pet (or -1 with none) and the main weapon before sending the play log.
    /// Endless runs also add competition data.
    /// </summary>
    void UploadLog() {
        if(PetManagerY.instance.GetIsEquipPet()) {
            GameDataManager.setVal(G_DataType.PetID, PetManagerY.EquippedPetItemID);
        } else {
            GameDataManager.setVal(G_DataType.PetID, -1);
        }
        GameDataManager.setVal(G_DataType.GID, GunManager.MainWeaponID);
        AldeniaManager.instance.logSender.sendPlayLog(true);

        if (LevelManager.instance.LevelMode == GameModel.ENDLESS) {
            CompetitionManager.Instance.addCompetitionData(null, 0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Fills stages in order. With stages [10,20], rates [1,2] and 35 enemies: 10 at 1 plus 20 at 2
    /// gives 50. The 5 left past the last stage use its rate, for 60 in total.
    /// </summary>
    float GetEXPOfEndlessMode(int enemyNum) {
        float addEXPNum = 0f;
        int index = 0;
        while (enemyNum > 0) {
            // A count exactly equal to the stage size goes to the else branch and is priced at
            // that stage's rate.
            if (enemyNum > m_enemyAllNumEachStage[index]) {
                enemyNum -= m_enemyAllNumEachStage[index];
                addEXPNum += m_enemyAllNumEachStage[index] * m_enemyEXPEachStage[index];
                index++;
                // Once past the last stage, any remaining enemies are charged at the last stage's
                // rate and the loop ends.
                if (index >= m_enemyAllNumEachStage.Length) {
                    addEXPNum += enemyNum * m_enemyEXPEachStage[index - 1];
                    enemyNum = 0;
                }
            } else {
                addEXPNum += enemyNum * m_enemyEXPEachStage[index];
                enemyNum = 0;
            }
        }
        return addEXPNum;
    }

    // button
    public void OnClickNextLevel() {
        // Hides first so the VIP listeners are removed before the scene switches to the map UI.
        Hide();
        ModelLevelUIController.ModelLevelImpl.GameToMapUI(true);
    }

    public void OnClickBuyVIP() {
        // already buy
        if (VIPManagerY.instance.GetIsUnlock()) {
        } else {
            // buy sucess, refresh and can continue
            m_isOpenVIPSecondEXPAdd = false;
            if (LevelManager.instance.LevelMode == GameModel.NORMAL) {
                VIPPanel.Show(PayPosCustom.LEVEL);
            } else {
                VIPPanel.Show(PayPosCustom.ENDLESS);
            }

            AldeniaManager.instance.logSender.SendPageLog(false, "胜利界面", "双倍按钮", "");
        }
    }

    public void OnClickBackToMain() {
        LTUIInterface.instance.GotoMenuScene();
        Hide();
    }

    public void OnClose() {
        OnClickBackToMain();
    }

    public void OnClickRankButton() {
        UIRank.Show();
    }

    private int getSpecialLevel() {
        return -1;
    }

}
