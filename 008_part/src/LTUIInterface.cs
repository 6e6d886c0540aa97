using UnityEngine;

/// <summary>
/// The bridge between the screens and the run. The run hands in its UIInterface (mInf) when it
/// starts; the screens ask through here for the run's state, score, time and currency, pause and
/// resume it, pay a revive and leave it for the menu.
/// </summary>
public class LTUIInterface
{
    private const string c_resurrectCostKey = "ResurrectCost";
    private const int c_resurrectCost = 10;
    private const string c_freePrivilegeKey = "game_layer_free_privilege_";

    private static LTUIInterface s_instance;

    public static LTUIInterface instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new LTUIInterface();
            }
            return s_instance;
        }
    }

    public UIInterface mInf;

    public void SetUIInterface(UIInterface inf)
    {
        mInf = inf;
    }

    #region 游戏状态

    public bool IsGameRunState()
    {
        return mInf != null && mInf.IsGameRunState();
    }

    public bool PauseGame()
    {
        return mInf.PauseGame();
    }

    public void ResumeGame()
    {
        mInf.ResumeGame();
    }

    public void SaveGameStateAndPause()
    {
        mInf.SaveGameStateAndPause();
    }

    public void ReverseGameState()
    {
        mInf.ReverseGameState();
    }

    public float GetLevelLoadProgress()
    {
        return mInf == null ? 0f : mInf.getLoadAssetPercent();
    }

    /// <summary>
    /// The depth above every shown panel, for a dialog that has to cover them all.
    /// </summary>
    public int GetTopDepth()
    {
        return UIManager.instance.GetTopPanelZ();
    }

    /// <summary>
    /// Leaves the run for the menu scene and opens the role screen there.
    /// </summary>
    public void GotoMenuScene(bool isWin = false)
    {
        RowingModelLevelInterface.BackToMenuScene();
        UIMain.Show();
    }

    #endregion

    #region 本局数据

    public int GetEXPOfRank()
    {
        return mInf.GetEXPOfRank();
    }

    public int GetPlayerRunScore()
    {
        return (int)DynamicData.RunScore;
    }

    /// <summary>
    /// The run's score with the player's score bonus.
    /// </summary>
    public int GetPlayerRunScoreWithAdd()
    {
        return (int)AdditionManager.instance.CalcScoreResult(DynamicData.RunScore);
    }

    /// <summary>
    /// The run's time as minutes:seconds.
    /// </summary>
    public string GetPlayerRunTime()
    {
        int seconds = Mathf.Max(0, (int)DynamicData.RunTime);
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// Coins or diamonds picked up in this run; they are the player's only once the run pays them
    /// out.
    /// </summary>
    public int GetPlayerSingleRoundCurrency(ItemID id)
    {
        return GameDataManager.getVali(GetSingleRoundCurrencySlot(id));
    }

    public void AddPlayerSingleRoundCurrency(ItemID id, int count)
    {
        GameDataManager.addVal(GetSingleRoundCurrencySlot(id), count);
    }

    private static G_DataType GetSingleRoundCurrencySlot(ItemID id)
    {
        return id == ItemID.DIAMOND ? G_DataType.DIAMOND : G_DataType.CoinNum;
    }

    /// <summary>
    /// The run shows the player's hit points.
    /// </summary>
    public void OnPlayerHurt(float hp)
    {
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.ShowPlayerHP(hp);
        }
    }

    /// <summary>
    /// A run starts with all of its free privilege uses (retreats) of the current level.
    /// </summary>
    public void UsePrivilege()
    {
        PlayerUtils.Save(c_freePrivilegeKey + GameDataManager.getVali(G_DataType.CURRENT_SELECTED_LEVEL_ID), 0);
    }

    #endregion

    #region 角色

    public int GetRoleLevel(int roleID)
    {
        return GameHelper.getLevel(RoleManager.instance.getRoleAttr(roleID));
    }

    public bool IsRoleUnlock(int roleID)
    {
        return RoleManager.instance.getRoleAttr(roleID).isGet();
    }

    #endregion

    #region 复活

    /// <summary>
    /// Diamonds one paid revive costs (server parameter "ResurrectCost").
    /// </summary>
    public int getResurrectCost()
    {
        return GameHelper.GetIntParam(c_resurrectCostKey, c_resurrectCost);
    }

    /// <summary>
    /// Whether the VIP's free revives of today are not used up.
    /// </summary>
    public bool CanFreeResurrect()
    {
        return VIPManagerY.instance.GetLeftReviveFreeTimes() > 0;
    }

    /// <summary>
    /// Revives the player: a free VIP revive first, then a revive item, then the VIP tier's
    /// revive, else the diamond price, buying the diamonds the player is short of; isForce revives
    /// without paying. The offer page closes and the run goes on once the revive is paid.
    /// </summary>
    public void PayPlayerResurrection(bool isForce)
    {
        bool isPaid = isForce;
        if (!isPaid)
        {
            if (CanFreeResurrect())
            {
                VIPManagerY.instance.UseReviveFree();
                isPaid = true;
            }
            else if (ItemManager.instance.UseItem(ItemID.Prop_00, 1))
            {
                isPaid = true;
            }
            else if (VIPManager.canResurrect())
            {
                VIPManager.AddResurrectd();
                isPaid = true;
            }
            else
            {
                int cost = getResurrectCost();
                int diamonds = ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
                if (ItemManager.instance.UseItem(ItemID.DIAMOND, cost))
                {
                    isPaid = true;
                }
                else
                {
                    PaymentManager.instance.StartBuyItem(-1, (int)ItemID.DIAMOND, cost - diamonds, OnBuyResurrectDiamond);
                }
            }
        }
        if (isPaid)
        {
            PushUI.Hide();
            mInf.Resurrection();
            mInf.ResumeGame();
            GameRunUI.Show();
        }
    }

    private void OnBuyResurrectDiamond(bool result, int itemId, int count)
    {
        if (result)
        {
            PayPlayerResurrection(false);
        }
    }

    #endregion
}
