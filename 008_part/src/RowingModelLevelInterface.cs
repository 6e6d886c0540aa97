using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the level-mode screens ask of the rowing game: its screens, the switch between the menu
/// scene and the run scene, the player's reward bonus, sounds, sprites and the top-up purchase.
/// </summary>
public class RowingModelLevelInterface : ModelLevelInterface
{
    public const int MenuSceneIndex = 1;
    public const string GameSceneName = "RowingLevel";
    public const string LoadGameScenePanelName = "LoadGameScenePanel";
    public const int EndlessLevelID = 101;

    public void ShowVIP()
    {
        VIPPanel.Show(PayPosCustom.VIP界面);
    }

    public void ShowLevelInfoPanel(int level)
    {
        LevelInfoPage.Show(level);
    }

    /// <summary>
    /// Starts a run of ModelLevelManager's current level: the run's values are cleared, the load
    /// screen covers the menu and the run scene is loaded; the run hides the load screen once it
    /// has started.
    /// </summary>
    public void EnterModelLevel()
    {
        GameDataManager.ResetInGame();
        GameHelper.ShowPanelExpand(UIManager.instance, LoadGameScenePanelName, UIManager.instance.GetTopPanelZ() + 1);
        SceneManager.LoadScene(GameSceneName);
    }

    public void GameToMapUI(bool win)
    {
        BackToMenuScene();
        UIMapManager.instance.ShowMap();
    }

    /// <summary>
    /// Starts the free run on the endless level.
    /// </summary>
    public void EndEndless()
    {
        LevelManager.instance.SetLevelMode(GameModel.无尽模式);
        GameDataManager.setVal(G_DataType.DataKey_RowingModel_CurrentLevel, EndlessLevelID);
        ModelLevelManager.instance.CurLevelID = EndlessLevelID;
        EnterModelLevel();
    }

    public void OpenRecommendGunSwitch()
    {
        PlayerManager.instance.OpenRecommendGunSwitch();
    }

    public float CalcRewardResult(float count)
    {
        return AdditionManager.instance.CalcRewardResult(count);
    }

    public void PlayMusic(PlayMusicID id)
    {
        switch (id)
        {
            case PlayMusicID.获得奖励:
                MusicManager.instance.PlayerSound(MusicType.GiftBag);
                break;
        }
    }

    public bool ShowBallonPackage(CallBack_Void_B callback)
    {
        if (CallsManager.instance.getAllBollonProgress())
        {
            return false;
        }
        BallonPackageUI.Show(callback);
        return true;
    }

    public void BuyPermanentPhysical(ItemID costItem, int price, CallBack_Void_B callback)
    {
        PaymentManager.instance.StartBuyItem(-1, (int)costItem, price, (bool result, int itemId, int count) =>
        {
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    public string getSpriteName(int itemId)
    {
        return ItemManager.instance.GetItem(itemId).spriteName;
    }

    public string GetLevelTypeSpriteName(int level)
    {
        LevelData data = LevelManager.instance.GetLevelData(level);
        return data == null ? "" : data.m_levelTypeSpriteName;
    }

    /// <summary>
    /// Leaves the run: the run scene gives way to the menu scene, whose music plays.
    /// </summary>
    public static void BackToMenuScene()
    {
        GameRunUI.Hide();
        SceneManager.LoadScene(MenuSceneIndex);
        MusicManager.instance.PlayMenuBGM();
    }
}
