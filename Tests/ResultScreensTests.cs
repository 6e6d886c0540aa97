/*
 * Drives the screens around a level's end and its interruptions through their buttons: the fail
 * and win results, the pause menu, the in-run shield, skill and pet offers, the load screen and
 * the retreat. After each click it checks the items, experience, game state and scene that follow.
 * Each test starts level 3 (or 2) from the player the constructor sets up and fakes what the run
 * has counted with Played. Values needed before a later click changes them are captured into
 * locals first. In these tests the first purchase made for money is refused, and a second one
 * succeeds only after AnswerPaidForTest(true).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultScreensTests : RunTest
{
    /// <summary>
    /// The player plays the first role at its first level, with no coins, diamonds, skills, pets, VIP
    /// or rank.
    /// </summary>
    public ResultScreensTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every one. Each
        // listed item is set to a count of zero, so every test starts with none of them whatever
        // was stored before.
        foreach (int id in new[] { 1, 2, 3, 31, 803, 1000, 1101, 1150 })
        {
            Items.AddItemTo(id, 0);
        }
        // Item 1101 is put at level 1 and item 3100 at level 0, and one of item 100 is given. The
        // role index and a trial gun ID of -1 complete the starting player.
        Items.UpgradeItemTo(1101, 1);
        Items.UpgradeItemTo(3100, 0);
        Items.AddItemTo(100, 1);
        RoleManager.instance.SetRoleIndex(1);
        GunManager.instance.SetTrialGunItemID(-1);
    }

    /// <summary>
    /// What the run has counted so far: the enemies shot down and the coins picked up.
    /// </summary>
    private static void Played(int kills, int coins)
    {
        // The kill count is written through reflection on the TotalEnemy property rather than by a
        // plain assignment. The result screens read it as enemies shot down: 10 kills show as "10"
        // under EnemyDown.
        typeof(LevelModelManager).GetProperty("TotalEnemy").SetValue(LevelModelManager.Instance, kills);
        // Coins go into the round's own tally, not the inventory. They only reach item 2 when a
        // result screen or leaving the run grants them, as the tests check.
        LTUIInterface.instance.AddPlayerSingleRoundCurrency(ItemIDCustom.COIN, coins);
    }

    [Fact]
    public void TheFailScreenGrantsExperienceAndCoinsAndReplaysTheLevel()
    {
        StartLevel(3);
        Played(10, 40);

        // Experience and coins are read right after failing and before Replay, so the asserts see
        // what failing granted: 10 kills give 20 experience, and the 40 round coins land in item
        // 2.
        LevelModelManager.Instance.OnLevelFail();
        Transform fail = Panel("YFailPanel");
        int exp = PlayerManager.instance.CurrentAllExp;
        int coins = Items.GetItem(2).Count;
        // Replay closes the fail panel and shows the load panel. It clears the round's coin tally
        // to 0 and reloads scene 2 with the same level 3, and RunUntil waits until the game is
        // Running.
        Click(fail, "Replay");

        Assert.Equal(20, exp);
        Assert.Equal(40, coins);
        Assert.Null(Panel("YFailPanel"));
        Assert.NotNull(Panel(RowingModelLevelInterface.LoadGameScenePanelName));
        Assert.Equal(0, LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemIDCustom.COIN));
        Assert.True(RunUntil(() => Master.GameState == GameState.Running, 100));
        Assert.Equal(2, Engine.LoadedSceneIndex);
        Assert.Equal(3, ModelLevelManager.instance.CurLevelID);
    }

    [Fact]
    public void TheWinScreenGrantsCoinsRewardsAndExperienceAndLeadsToTheMap()
    {
        StartLevel(3);
        Played(10, 40);
        // Two of item 1150 are given beforehand, so the expected 3 shows that the win adds one.
        Items.AddItemTo(1150, 2);

        GameWinPanel.Show();
        Engine.Run(30);
        Transform win = Panel("YWinPanel");

        // The 40 coins collected plus the 300 reward shown as X300 give 340. The diamonds (item 1)
        // are the X15 reward, and Reward2 stays hidden because there are only two rewards.
        Assert.Equal(340, Items.GetItem(2).Count);
        Assert.Equal(15, Items.GetItem(1).Count);
        Assert.Equal(3, Items.GetItem(1150).Count);
        Assert.Equal(20, PlayerManager.instance.CurrentAllExp);
        Assert.Equal(new[] { "40", "10", "X300", "X15" }, new[] { TextOf(win, "Normal/Coin"), TextOf(win, "Normal/EnemyDown"), TextOf(win, "Normal/Reward0/Number"), TextOf(win, "Normal/Reward1/Number") });
        Assert.False(win.Find("Normal/Reward2").gameObject.activeSelf);
        Assert.False(win.Find("Endless").gameObject.activeSelf);
        // Experience 20 against a rank span of 100 shows as 20/100 and as a bar value of 0.2,
        // checked to three decimals.
        Assert.Equal(new[] { "少尉", "20/100" }, new[] { TextOf(win, "Rank/Name"), TextOf(win, "Rank/Exp") });
        Assert.Equal(0.2f, win.Find("Rank/Bar").GetComponent<Slider>().value, 3);
        // The VIP row shows what buying VIP would add, X300 coins and X26 experience, and its
        // Unlock button is live because the player has no VIP.
        Assert.Equal(new[] { "X300", "X26" }, new[] { TextOf(win, "VIP/Coin"), TextOf(win, "VIP/Exp") });
        Assert.True(win.Find("VIP/Unlock").gameObject.activeSelf);

        // NextLevel loads scene 1 with the level map rather than starting the next level directly.
        Click(win, "NextLevel");

        Assert.Null(Panel("YWinPanel"));
        Assert.Equal(1, Engine.LoadedSceneIndex);
        Assert.NotNull(Panel(LevelMapUI.PanelName));
    }

    [Fact]
    public void ExperiencePastARankRaisesTheRankTheWinScreenShows()
    {
        StartLevel(3);
        // Starting at 90 experience, the 20 from 10 kills make 110, which passes 100. The rank
        // goes from 0 to 1, and the screen shows the new rank's name with 110 − 100 = 10 of its
        // 100.
        PlayerManager.instance.SetAllExp(90);
        Played(10, 0);

        GameWinPanel.Show();
        Engine.Run(30);
        Transform win = Panel("YWinPanel");

        Assert.Equal(110, PlayerManager.instance.CurrentAllExp);
        Assert.Equal(1, PlayerManager.instance.CurrentRank);
        Assert.Equal(new[] { "中尉", "10/100" }, new[] { TextOf(win, "Rank/Name"), TextOf(win, "Rank/Exp") });
    }

    [Fact]
    public void AnEndlessRunEarnsExperienceByStageAndNoLevelRewards()
    {
        StartLevel(3);
        // Switching to endless after the level starts makes the win screen use its Endless section
        // instead of Normal. 35 kills give 60 experience, only the 40 run coins are banked, and no
        // diamonds or item 1150 are added.
        LevelManager.instance.SetLevelMode(GameModel.ENDLESS);
        Played(35, 40);
        Items.AddItemTo(1150, 2);

        GameWinPanel.Show();
        Transform win = Panel("YWinPanel");

        Assert.Equal(60, PlayerManager.instance.CurrentAllExp);
        Assert.Equal(40, Items.GetItem(2).Count);
        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.Equal(2, Items.GetItem(1150).Count);
        Assert.True(win.Find("Endless").gameObject.activeSelf);
        Assert.False(win.Find("Normal").gameObject.activeSelf);
        Assert.Equal(new[] { "40", "35" }, new[] { TextOf(win, "Endless/Coin"), TextOf(win, "Endless/EnemyDown") });
    }

    [Fact]
    public void VipBoughtFromTheWinScreenPaysTheVipShareOnceAndOnlyWhenPaid()
    {
        StartLevel(3);
        Played(10, 40);

        GameWinPanel.Show();
        Transform win = Panel("YWinPanel");
        // Unlock opens the VIP panel, and its first Buy is refused, so the coins read here are
        // still the 340 the win granted. After AnswerPaidForTest(true) the second Buy pays, adding
        // 12 and 90 coins for 442 in all and raising experience from 20 to 26. The VIP mark then
        // replaces the Unlock button.
        Click(win, "VIP/Unlock");
        Click(Panel("YVIPPanel"), "Buy");
        int unpaid = Items.GetItem(2).Count;
        PaymentManager.instance.AnswerPaidForTest(true);
        Click(Panel("YVIPPanel"), "Buy");

        Assert.Equal(340, unpaid);
        Assert.Equal(340 + 12 + 90, Items.GetItem(2).Count);
        Assert.Equal(26, PlayerManager.instance.CurrentAllExp);
        Assert.True(win.Find("VIP/Mark").gameObject.activeSelf);
        Assert.False(win.Find("VIP/Unlock").gameObject.activeSelf);
    }

    [Fact]
    public void TheFailScreenLeadsBackToTheMap()
    {
        StartLevel(3);
        // No Played call here, so the fail screen is reached with nothing counted.
        LevelModelManager.Instance.OnLevelFail();

        // BackToMap removes both the fail panel and the run UI, then loads scene 1 with the level
        // map.
        Click(Panel("YFailPanel"), "BackToMap");

        Assert.Null(Panel("YFailPanel"));
        Assert.Null(Panel(GameRunUI.c_name));
        Assert.Equal(1, Engine.LoadedSceneIndex);
        Assert.NotNull(Panel(LevelMapUI.PanelName));
    }

    [Fact]
    public void ThePauseMenuShowsTheRunSoFarAndResumesIt()
    {
        StartLevel(3);
        // The run goes Run(45) before the pause so the Time field has elapsed time to show; it is
        // expected to read 00:01.
        Engine.Run(45);
        Played(4, 25);

        Click(Panel(GameRunUI.c_name), "Controls/Pause");
        Transform pause = Panel("GamePausePanel");
        // The state and the controls' visibility are captured before Close resumes the run and
        // shows the controls again.
        GameState paused = Master.GameState;
        bool controls = GameRunUI.instance.m_objectControls.activeSelf;

        Assert.Equal(GameState.Pause, paused);
        Assert.False(controls);
        Assert.Equal("跑到终点", TextOf(pause, "Target"));
        // 4 kills show as 8 experience. The score is compared with whatever GetPlayerRunScore
        // returns rather than with a fixed number.
        Assert.Equal(new[] { "X25", "8", LTUIInterface.instance.GetPlayerRunScore().ToString(), "00:01" },
            new[] { TextOf(pause, "Info/Coin"), TextOf(pause, "Info/Exp"), TextOf(pause, "Info/Score"), TextOf(pause, "Info/Time") });
        Assert.True(pause.Find("Push/VIP").gameObject.activeSelf);
        // With the VIP push shown, the Info block sits at a local y of 120.
        Assert.Equal(120f, pause.Find("Info").localPosition.y);

        Click(pause, "Close");

        Assert.Null(Panel("GamePausePanel"));
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.True(GameRunUI.instance.m_objectControls.activeSelf);
    }

    [Fact]
    public void ThePauseStripsVIPIsOwnedOncePaidAndNotWhenBillingRefuses()
    {
        StartLevel(3);
        Click(Panel(GameRunUI.c_name), "Controls/Pause");
        Transform pause = Panel("GamePausePanel");

        // The first Buy on the pause strip is refused: there is still no item 803 and the strip
        // stays. Once paying is answered true, the second Buy gives one 803 and hides the strip.
        Click(pause, "Push/Buy");
        bool refused = Items.GetItem(803).Count == 0 && pause.Find("Push").gameObject.activeSelf;
        PaymentManager.instance.AnswerPaidForTest(true);
        Click(pause, "Push/Buy");

        Assert.True(refused);
        Assert.Equal(1, Items.GetItem(803).Count);
        Assert.False(pause.Find("Push").gameObject.activeSelf);
    }

    [Fact]
    public void LeavingFromThePauseMenuKeepsTheCoinsAndExperienceAndGoesToTheMenu()
    {
        StartLevel(3);
        Played(4, 25);
        Click(Panel(GameRunUI.c_name), "Controls/Pause");

        // Menu asks for confirmation in a UIUniversalView, and Cancel leaves the pause menu up
        // with nothing granted yet (item 2 still 0). Only OK banks the 25 round coins and the 8
        // experience of 4 kills. It also removes the run UI and loads scene 1 with the main menu.
        Click(Panel("GamePausePanel"), "Menu");
        Click(Panel("UIUniversalView"), "Cancel");
        bool stayed = Panel("GamePausePanel") != null && Items.GetItem(2).Count == 0;
        Click(Panel("GamePausePanel"), "Menu");
        Click(Panel("UIUniversalView"), "OK");

        Assert.True(stayed);
        Assert.Equal(25, Items.GetItem(2).Count);
        Assert.Equal(8, PlayerManager.instance.CurrentAllExp);
        Assert.Null(Panel("GamePausePanel"));
        Assert.Null(Panel(GameRunUI.c_name));
        Assert.Equal(1, Engine.LoadedSceneIndex);
        Assert.NotNull(Panel(UIMain.PanelName));
    }

    [Fact]
    public void WithNoShieldLeftTheRunHoldsAndOffersShieldsWhichRaiseOneAtOnce()
    {
        StartLevel(3);
        // 70 coins against the shield price of 50 leave 20 after buying. The offer gives 3 shields
        // and raises one at once, so item 3 ends at 2 and the runner is shielded.
        Items.AddItemTo(2, 70);

        // The constructor left no shields (item 3 at 0), so the Shield button pauses the run and
        // opens the purchase offer instead of shielding.
        Click(Panel(GameRunUI.c_name), "Controls/Shield");
        Transform offer = Panel("YGameSkillBuyPanel");

        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal(new[] { "X3", "X50" }, new[] { TextOf(offer, "Number"), TextOf(offer, "Buy/Price") });

        Click(offer, "Buy");

        Assert.Equal(20, Items.GetItem(2).Count);
        Assert.Equal(2, Items.GetItem(3).Count);
        Assert.True(PlayerControl.Instance.character.isShield);
        Assert.Null(Panel("YGameSkillBuyPanel"));
        Assert.Equal(GameState.Running, Master.GameState);
    }

    [Fact]
    public void SkillsShortOfDiamondsAreOfferedForMoneyWhichBillingRefuses()
    {
        StartLevel(3);

        // With no double-attack items and no diamonds, the offer's price reads X5 and Buy is
        // refused: item 1000 stays 0 and the offer remains. Only Close resumes the run.
        Click(Panel(GameRunUI.c_name), "Controls/DoubleAttack");
        Transform offer = Panel("YGameSkillBuyPanel");
        Click(offer, "Buy");

        Assert.Equal("X5", TextOf(offer, "Buy/Price"));
        Assert.Equal(0, Items.GetItem(1000).Count);
        Assert.NotNull(Panel("YGameSkillBuyPanel"));

        Click(offer, "Close");

        Assert.Null(Panel("YGameSkillBuyPanel"));
        Assert.Equal(GameState.Running, Master.GameState);
    }

    [Fact]
    public void WithNoPetTheSummonButtonOffersOneWhichUnlocksEquipsAndCallsItInForCoins()
    {
        StartLevel(3);

        // The constructor left no pet (item 31 at 0), so SummonPet pauses and offers one for X400
        // coins. The first Buy, made with no coins, is refused. After 400 coins are added, the
        // second Buy spends all of them, gives and equips item 31, and replaces the offer with the
        // summon panel naming the pet; the game stays paused for the summon.
        Click(Panel(GameRunUI.c_name), "Controls/SummonPet");
        Transform offer = Panel("YGamePetBuyPanel");
        GameState paused = Master.GameState;
        string price = TextOf(offer, "Buy/Price");
        Click(offer, "Buy");
        bool refused = Items.GetItem(31).Count == 0;
        Items.AddItemTo(2, 400);
        Click(offer, "Buy");

        Assert.Equal(GameState.Pause, paused);
        Assert.Equal("X400", price);
        Assert.True(refused);
        Assert.Equal(1, Items.GetItem(31).Count);
        Assert.Equal(0, Items.GetItem(2).Count);
        Assert.Equal(31, PetManagerY.EquippedPetItemID);
        Assert.Null(Panel("YGamePetBuyPanel"));
        Assert.Equal("小狗", TextOf(Panel("YPetSummonPanel"), "Name"));
        Assert.Equal(GameState.Pause, Master.GameState);
    }

    [Fact]
    public void TheLoadScreenFillsAsTheRunSceneLoadsAndClearsTheLevelsRetreats()
    {
        // Level 2's free-retreat key is set to 1 beforehand, and starting level 2 is expected to
        // reset it to 0.
        PlayerUtils.Save("game_layer_free_privilege_2", 1);

        // StartLevel returns the load bar values seen while loading, and at least one above 0
        // shows that the bar filled.
        List<float> bar = StartLevel(2);

        Assert.Equal(0, PlayerUtils.GetInt("game_layer_free_privilege_2", -1));
        // The tip is one of two texts, so either is accepted.
        Assert.Contains(TextOf(RowingModelLevelInterface.LoadGameScenePanelName, "Tips"), new[] { "滑动屏幕切换跑道", "点击敌人进行射击" });
        Assert.Contains(bar, value => value > 0f);
    }

    [Fact]
    public void TheRetreatCostsDiamondsAndPutsTheRunnerBackOnTheRoad()
    {
        StartLevel(3);
        // The run is paused before the retreat, and taking the retreat sets it Running again.
        LTUIInterface.instance.PauseGame();
        // 20 diamonds against the price of 15 leave 5. The price label is expected with its
        // leading space, " x15".
        Items.AddItemTo(1, 20);

        GameRetreatPanel.Show();
        Transform retreat = Panel(GameRetreatPanel.Name);
        string price = TextOf(retreat, "Retreat/Price");
        Click(retreat, "Retreat");

        Assert.Equal(" x15", price);
        Assert.Equal(5, Items.GetItem(1).Count);
        Assert.Null(Panel(GameRetreatPanel.Name));
        Assert.Equal(GameState.Running, Master.GameState);
    }

    [Fact]
    public void AVipTierWithAFreeRetreatRetreatsOnceALevelForFree()
    {
        StartLevel(3);
        // Three of item 803 give a tier with one free retreat, so the price label shows the free
        // count and the currency icon is hidden. Using it charges no diamonds and stores 1 under
        // level 3's free-retreat key. The panel shown again then reads the paid price " x15".
        Items.AddItemTo(803, 3);

        GameRetreatPanel.Show();
        Transform retreat = Panel(GameRetreatPanel.Name);
        string free = TextOf(retreat, "Retreat/Price");
        bool currency = retreat.Find("Retreat/Currency").gameObject.activeSelf;
        Click(retreat, "Retreat");
        GameRetreatPanel.Show();

        Assert.Equal("免费次数 x1", free);
        Assert.False(currency);
        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.Equal(1, PlayerUtils.GetInt("game_layer_free_privilege_3", 0));
        Assert.Equal(" x15", TextOf(retreat, "Retreat/Price"));
    }

    [Fact]
    public void TheRetreatShortOfDiamondsIsRefusedByBillingAndClosingShowsTheLostLevel()
    {
        StartLevel(3);
        LTUIInterface.instance.PauseGame();
        // 10 diamonds are short of the 15 price, so Retreat is refused: the diamonds are kept and
        // the game stays paused. Closing the panel then ends the run and shows UIGameResult with
        // Lose active and Win hidden.
        Items.AddItemTo(1, 10);

        GameRetreatPanel.Show();
        Transform retreat = Panel(GameRetreatPanel.Name);
        Click(retreat, "Retreat");

        Assert.Equal(10, Items.GetItem(1).Count);
        Assert.NotNull(Panel(GameRetreatPanel.Name));
        Assert.Equal(GameState.Pause, Master.GameState);

        Click(retreat, "Close");
        Transform result = Panel("UIGameResult");

        Assert.Null(Panel(GameRetreatPanel.Name));
        Assert.Null(Panel(GameRunUI.c_name));
        Assert.True(result.Find("Lose").gameObject.activeSelf);
        Assert.False(result.Find("Win").gameObject.activeSelf);
    }
}
