using DG.Tweening;
using UnityEngine;

/// <summary>
/// The guess-the-size screen. Its card and marquee lights read the round's state from it and step
/// together on two shared frame counters: pukepaicount runs 0..PuKePaiSpeed - 1 and
/// paomadengcount 0..PaoMaDengSpeed - 1, both advanced once a frame after every light has read
/// them. It registers itself with UIGuessManager on waking.
/// A round plays the config UIGuessManager.init chose: the first guess costs use_itemnum of
/// use_itemid; each right guess (won with the chance of the current star in chances) earns a star,
/// and the last star wins rewarditem_id. A wrong guess loses the stars unless the player pays
/// coutinue_itemnum of continue_itemid to go on; leaving after a right guess keeps them only when
/// ifsavestars is "Y".
/// </summary>
public class UIGuessMainPanel : MonoBehaviour, UIGuessInf
{
    public const string Name = "UIGuessMainPanel";
    public static UIGuessMainPanel instance;

    public int PuKePaiSpeed = 5;
    public int PaoMaDengSpeed = 10;
    public float m_shakeDuration = 0.3f;
    public Vector3 m_shakeStrength = new Vector3(15, 15);

    public PuKePai m_card;
    public GuessCostInfo m_costInfo;
    public GuessAlertPanel m_alertPanel;
    public GuessWinPanel m_winPanel;
    public GuessBroadCastPanel m_broadCastPanel;

    [HideInInspector]
    public int pukepaicount;
    [HideInInspector]
    public int paomadengcount;
    [HideInInspector]
    public GuessState guessState = GuessState.ChooseStart;
    [HideInInspector]
    public GuessResult guessResult = GuessResult.Win;

    private GuessConfig m_config;
    private int m_stars;

    public static UIGuessMainPanel SharedGuessTheSizeMain()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        if (UIGuessManager.instance != null)
        {
            UIGuessManager.instance.RegisterInf(this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void OnEnable()
    {
        UIGuessManager manager = UIGuessManager.SharedUIGuessManager();
        m_config = manager.curcompetition_version_guessconfigList.Find(c => c.id == manager.guessCfgId);
        guessState = GuessState.ChooseStart;
        m_costInfo.daibi_num.text = m_config.use_itemnum.ToString();
        ImageUtil.SetSprite(m_costInfo.daibi_sprite, ItemManager.instance.GetItem(m_config.use_itemid).spriteName);
        m_alertPanel.AlertPanelObj.SetActive(false);
        m_winPanel.BigWinPanelObj.SetActive(false);
        ShowBroadCast(manager);
    }

    /// <summary>
    /// A broadcast drawn by chance among the configs, at most BroadCast_MaxTime times a contest
    /// version; one playing is not replaced.
    /// </summary>
    private void ShowBroadCast(UIGuessManager manager)
    {
        string key = "GuessBroadCastTimes." + manager.curCompetition_version;
        if (!manager.isUseBroadCast || PlayerUtils.GetInt(key, 0) >= manager.BroadCast_MaxTime || m_broadCastPanel.BroadCastPanelObj.activeSelf)
        {
            return;
        }
        float pick = Random.value * manager.allchance;
        foreach (GuessBroadCastConfig config in manager.gBroadCastConfigList)
        {
            if (pick < config.chance)
            {
                m_broadCastPanel.showInfo.text = string.Format(config.desc, config.itemname, config.itemnum);
                m_broadCastPanel.BroadCastPanelObj.SetActive(true);
                PlayerUtils.Save(key, PlayerUtils.GetInt(key, 0) + 1);
                return;
            }
            pick -= config.chance;
        }
    }

    public void OnClickBig()
    {
        Guess(true);
    }

    public void OnClickSmall()
    {
        Guess(false);
    }

    /// <summary>
    /// The card turns up big (6 to 10) or small (1 to 5): on the guessed side when the guess wins.
    /// </summary>
    private void Guess(bool big)
    {
        if (guessState != GuessState.ChooseStart && guessState != GuessState.Choosing)
        {
            return;
        }
        if (guessState == GuessState.ChooseStart && !Pay(m_config.use_itemid, m_config.use_itemnum))
        {
            return;
        }
        string[] chances = m_config.chances.Split(',');
        bool win = Random.value < float.Parse(chances[m_stars]);
        int suit = Random.Range(0, 4);
        m_card.ShowNum(win == big ? Random.Range(6, 11) : Random.Range(1, 6), m_card.GetHuaSeColor(suit));
        m_card.ShowHuaSe(suit);
        guessState = GuessState.Choosed;
        if (!win)
        {
            guessResult = GuessResult.Lose;
            ShowAlert();
        }
        else if (++m_stars < chances.Length)
        {
            guessResult = GuessResult.Win;
            ShowAlert();
        }
        else
        {
            guessResult = GuessResult.BigWin;
            m_stars = 0;
            Item reward = ItemManager.instance.GetItem(m_config.rewarditem_id);
            ItemManager.instance.AddItem(reward.itemId, 1);
            ImageUtil.SetSprite(m_winPanel.RewardItem_sprite, reward.spriteName);
            m_winPanel.RewardItemName.text = reward.name;
            m_winPanel.BigWinPanelObj.SetActive(true);
        }
    }

    private bool Pay(int itemId, int count)
    {
        if (ItemManager.instance.UseItem(itemId, count))
        {
            return true;
        }
        UIManager.instance.showAlertTip(ItemManager.instance.GetItem(itemId).name + "不足!");
        return false;
    }

    private void ShowAlert()
    {
        bool lose = guessResult == GuessResult.Lose;
        bool save = m_config.ifsavestars == "Y";
        m_alertPanel.FirstLine.NeedStarNum.text = (m_config.chances.Split(',').Length - m_stars).ToString();
        m_alertPanel.FirstLine.RewardItemName.text = ItemManager.instance.GetItem(m_config.rewarditem_id).name;
        m_alertPanel.HintLine.SaveLabel.gameObject.SetActive(save);
        m_alertPanel.HintLine.NotSaveLabel.gameObject.SetActive(!save);
        m_alertPanel.SecondLine_Exit.SetActive(!lose);
        m_alertPanel.SecondLine_Lose.SecondLine_LoseObj.SetActive(lose);
        m_alertPanel.SecondLine_Lose.ContinueNum.text = m_config.coutinue_itemnum.ToString();
        ImageUtil.SetSprite(m_alertPanel.SecondLine_Lose.daibi_Sprite, ItemManager.instance.GetItem(m_config.continue_itemid).spriteName);
        m_alertPanel.AlertPanelObj.SetActive(true);
    }

    /// <summary>
    /// After a right guess: guess again for the next star.
    /// </summary>
    public void OnClickContinue()
    {
        m_alertPanel.AlertPanelObj.SetActive(false);
        guessState = GuessState.Choosing;
    }

    /// <summary>
    /// After a wrong guess: pay to keep the stars and guess again.
    /// </summary>
    public void OnClickLoseContinue()
    {
        if (Pay(m_config.continue_itemid, m_config.coutinue_itemnum))
        {
            OnClickContinue();
        }
    }

    /// <summary>
    /// Ends the round; the next one starts with a paid guess.
    /// </summary>
    public void OnClickExit()
    {
        if (guessResult == GuessResult.Lose || m_config.ifsavestars != "Y")
        {
            m_stars = 0;
        }
        m_alertPanel.AlertPanelObj.SetActive(false);
        guessState = GuessState.ChooseStart;
    }

    public void OnClickCloseWin()
    {
        m_winPanel.BigWinPanelObj.SetActive(false);
        guessState = GuessState.ChooseStart;
    }

    void LateUpdate()
    {
        pukepaicount = (pukepaicount + 1) % Mathf.Max(1, PuKePaiSpeed);
        paomadengcount = (paomadengcount + 1) % Mathf.Max(1, PaoMaDengSpeed);
    }

    public void ShakeScreen()
    {
        transform.DOShakePosition(m_shakeDuration, m_shakeStrength, 50, 90, false);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
