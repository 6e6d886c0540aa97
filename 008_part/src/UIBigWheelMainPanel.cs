using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The big-wheel screen; a star landing on it shakes it. It registers itself with
/// UIBigWheelManager on waking.
/// A spin plays the prize UIBigWheelManager.init chose: it uses one of the contest's free items, or
/// else pays the pay config of the current star count in use_payconfigs. The wheel stops on a
/// segment drawn with the weights of the star count's chance config (chancesid) and adds that
/// segment's result to the prize's stars; with a star for every chance config the prize is won.
/// </summary>
public class UIBigWheelMainPanel : MonoBehaviour, UIBigWheelInf
{
    public const string Name = "UIBigWheelMainPanel";
    public static UIBigWheelMainPanel instance;

    public float m_shakeDuration = 0.3f;
    public Vector3 m_shakeStrength = new Vector3(15, 15);

    public float m_spinTime = 3f;
    public BigWinPanel m_bigWinPanel;
    public BigWheelHintPanel m_hintPanel;
    public BroadCastPanel m_broadCastPanel;
    public UIBigWheelRewardEffect m_rewardEffect;

    [HideInInspector]
    public BigWheelState wheelState = BigWheelState.Wheelstart;

    public static UIBigWheelMainPanel SharedBigWheelMain()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        if (UIBigWheelManager.instance != null)
        {
            UIBigWheelManager.instance.RegisterInf(this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// The free items are told until the player closes the hint, once a contest version each time
    /// the game starts.
    /// </summary>
    void OnEnable()
    {
        UIBigWheelManager manager = UIBigWheelManager.SharedUIBigWheelManager();
        wheelState = BigWheelState.Wheelstart;
        m_bigWinPanel.BigWinPanelObj.SetActive(false);
        string hintKey = "BigWheelManager." + manager.curCompetition_version + ".Hint";
        bool hint = PlayerUtils.GetString(hintKey, "0") == "0";
        m_hintPanel.HintPanelObj.SetActive(hint);
        if (hint)
        {
            Item free1 = ItemManager.instance.GetItem(manager.freeitemidList[0]);
            Item free2 = ItemManager.instance.GetItem(manager.freeitemidList[1]);
            m_hintPanel.FreeItemName1.text = free1.name;
            m_hintPanel.FreeItemName2.text = free2.name;
            ImageUtil.SetSprite(m_hintPanel.FreeItemSprite1, free1.spriteName);
            ImageUtil.SetSprite(m_hintPanel.FreeItemSprite2, free2.spriteName);
        }
        ShowBroadCast(manager);
    }

    /// <summary>
    /// A broadcast of the contest version drawn by chance, at most BroadCast_MaxTime times a
    /// version; one playing is not replaced.
    /// </summary>
    private void ShowBroadCast(UIBigWheelManager manager)
    {
        string key = "BigWheelBroadCastTimes." + manager.curCompetition_version;
        if (!manager.isUseBroadCast || PlayerUtils.GetInt(key, 0) >= manager.BroadCast_MaxTime || m_broadCastPanel.BroadCastPanelObj.activeSelf)
        {
            return;
        }
        float pick = Random.value * manager.allBroadCastchance;
        foreach (BigWheelBroadCastConfig config in manager.bwBroadCastConfigList.Where(c => c.competition_version == manager.curCompetition_version))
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

    public void OnClickCloseHint()
    {
        m_hintPanel.HintPanelObj.SetActive(false);
        PlayerUtils.Save("BigWheelManager." + UIBigWheelManager.SharedUIBigWheelManager().curCompetition_version + ".Hint", "1");
    }

    public void OnClickStart()
    {
        if (wheelState != BigWheelState.Wheelstart)
        {
            return;
        }
        UIBigWheelManager manager = UIBigWheelManager.SharedUIBigWheelManager();
        BigWheelConfig config = manager.bigWheelConfigDict[manager.bigWheelCfgId];
        int stars = PlayerUtils.GetInt("BigWheelManager." + config.id, 0);
        if (!UseFreeItem(manager))
        {
            PayPrice price = PayTools.GetPrice(int.Parse(config.use_payconfigs.Split(',')[stars]));
            if (!ItemManager.instance.UseItem(price.itemId, price.payNum))
            {
                PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, OnPayResult);
                return;
            }
        }
        StartCoroutine(Spin(manager, config, stars));
    }

    private bool UseFreeItem(UIBigWheelManager manager)
    {
        for (int i = 0; i < manager.freeitemidList.Count; i++)
        {
            if (ItemManager.instance.UseItem(manager.freeitemidList[i], manager.freeitemuseNumList[i]))
            {
                return true;
            }
        }
        return false;
    }

    private void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnClickStart();
        }
    }

    private IEnumerator Spin(UIBigWheelManager manager, BigWheelConfig config, int stars)
    {
        wheelState = BigWheelState.Wheeling;
        string[] chancesId = config.chancesid.Split(',');
        BigWheelChanceConfig chance = manager.bigWheelChanceConfigList.Find(c => c.id == int.Parse(chancesId[stars]));
        int[] weights = GameHelper.StringArrToIntArr(chance.chances.Split(','));
        int segment = GameUtil.GetIDByRateArray(weights, Random.Range(0, weights.Sum()));
        yield return new WaitForSeconds(m_spinTime);

        stars = Mathf.Max(0, stars + int.Parse(config.results.Split(',')[segment]));
        wheelState = BigWheelState.Wheelstart;
        if (stars >= chancesId.Length)
        {
            stars = 0;
            wheelState = BigWheelState.Wheelend;
            Item reward = ItemManager.instance.GetItem(config.rewarditem_id);
            ItemManager.instance.AddItem(reward.itemId, manager.RewardNums);
            ImageUtil.SetSprite(m_bigWinPanel.rewardItemSprite, reward.spriteName);
            m_bigWinPanel.rewardItemName.text = reward.name;
            m_bigWinPanel.BigWinPanelObj.SetActive(true);
            m_rewardEffect.Play();
        }
        PlayerUtils.Save("BigWheelManager." + config.id, stars);
    }

    public void OnClickCloseBigWin()
    {
        m_rewardEffect.Stop();
        m_bigWinPanel.BigWinPanelObj.SetActive(false);
        wheelState = BigWheelState.Wheelstart;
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
