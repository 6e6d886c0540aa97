/*
 * Drives the level mode end to end through the shared test harness. Each test sets saved values or
 * item counts, then restarts the program as a fresh process so start-up reads them. It then clicks
 * through the map, level info, stamina purchase, level reward and online reward panels, and checks
 * item counts, shown texts and alert tips. Saved state must come first, StartLevelMode second and
 * ShowMap third.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelModeTests : GameTest, IDisposable
{
    /// <summary>
    /// The items this mode touches start empty.
    /// </summary>
    public LevelModeTests()
    {
        // Zeroes each item id the tests read or write. AddItemTo sets a count rather than adding
        // to it: setting 95 stamina and buying 10 points later reads 105.
        foreach (int id in new[] { 1, 2, 31, 240, 241, 803, 809, 1150 })
        {
            Items.AddItemTo(id, 0);
        }
    }

    void IDisposable.Dispose()
    {
        // Resets to a new process before the harness's own Dispose, so the started mode does not
        // carry into the next test.
        NewProcess();
        Dispose();
    }

    /// <summary>
    /// The program started as in a new process, on the saved state the test set: its start-up plugs
    /// the game into the level mode and sets up the scene's ModelLevelManager.
    /// </summary>
    private static ModelLevelManager StartLevelMode()
    {
        // NewProcess comes first so the start-up that follows reads whatever the test saved
        // beforehand, such as SaveStamina's values.
        NewProcess();
        StartProgram();
        return ModelLevelManager.instance;
    }

    private static Transform ShowMap()
    {
        return UIManager.instance.ShowPanel(LevelMapUI.PanelName).transform;
    }

    private static void SaveStamina(int remainTime, int secondsAgo)
    {
        PlayerUtils.Save("Physical_RemainTime", remainTime);
        // Stores the last change time as a tick string, secondsAgo seconds before the mode's
        // clock. With remainTime 100, 850 seconds away and 50 stamina, the tests expect three
        // points (at 100, 400 and 700 seconds), giving x53, and a countdown starting "2:", 150
        // seconds left of the next 300.
        PlayerUtils.Save("Physical_LastChangeTime", ModelLevelUtil.GetNowTime().AddSeconds(-secondsAgo).Ticks.ToString());
    }

    [Fact]
    public void TheLevelTableLoadsSortedAndSavesTheClearedLevelsAsOpen()
    {
        // A count of 2 on item 1150 gives two cleared levels. Levels 1 and 2 get status 1 saved,
        // level 3 gets status 0, and level 3 becomes the next to challenge.
        Items.AddItemTo(1150, 2);

        ModelLevelManager manager = StartLevelMode();

        Assert.Equal(9, manager.getLevelCount());
        // Looking up each id returns the entry with that id, including 101 past the gap after 3.
        Assert.Equal(new[] { 1, 2, 3, 101 }, new[] { 1, 2, 3, 101 }.Select(l => manager.getModelLevelMessage(l).levelID));
        Assert.Equal(new[] { 1, 1, 0 }, new[] { 1, 2, 3 }.Select(l => PlayerUtils.GetInt("game_level_statue_" + l)));
        Assert.Equal(3, manager.getNextChanllegeLevel());
        // The first three entries are open: the two cleared levels plus the next one.
        Assert.Equal(new[] { true, true, true, false, false, false }, manager.getAllLevelMessage().Select(m => m.isOpen));
    }

    [Fact]
    public void ChoosingAnOpenLevelOnTheMapAndEnteringItSpendsEightStamina()
    {
        // One cleared level makes level 2 the open next level; stamina is set only after the map
        // is shown.
        Items.AddItemTo(1150, 1);
        ModelLevelManager manager = StartLevelMode();
        Transform map = ShowMap();
        Items.AddItemTo(240, 20);

        Click(map, "Map/Point2");
        string title = TextOf(Panel(LevelInfoPage.PanelName), "Info/Title");
        Click(LevelInfoPage.PanelName, "Info/Start");

        Assert.Equal("第2关", title);
        // Entering costs 8 stamina, so 20 becomes 12, and scene 2 is loaded.
        Assert.Equal(12, Items.GetItem(240).Count);
        Assert.Equal(2, manager.CurLevelID);
        Assert.Equal(2, Engine.LoadedSceneIndex);
        Assert.False(LevelMapUI.instance.m_objectFinger.activeSelf);
    }

    [Fact]
    public void ALockedLevelOrTooLittleStaminaIsRefusedAndSpendsNothing()
    {
        Items.AddItemTo(1150, 1);
        StartLevelMode();
        Transform map = ShowMap();
        Items.AddItemTo(240, 20);

        // With one level cleared, level 3 is still locked, so the map shows an alert tip instead
        // of the info page.
        Click(map, "Map/Point3");
        Assert.Equal("关卡尚未解锁", AlertTip());
        // Opening the info page for level 3 directly shows that Start repeats the lock check.
        LevelInfoPage.Show(3);
        Click(LevelInfoPage.PanelName, "Info/Start");
        Assert.Equal("关卡尚未解锁", AlertTip());
        Click(map, "Map/Point2");
        // 5 stamina is below the cost of 8, so Start opens the buy-stamina panel. The count, the
        // level 2 info page and scene 1 stay as they were.
        Items.AddItemTo(240, 5);
        Click(LevelInfoPage.PanelName, "Info/Start");

        Assert.NotNull(Panel(UI_ModelLeveBuyPhysicalPanel.c_name));
        Assert.Equal(5, Items.GetItem(240).Count);
        Assert.Equal("第2关", TextOf(Panel(LevelInfoPage.PanelName), "Info/Title"));
        Assert.Equal(1, Engine.LoadedSceneIndex);
    }

    [Fact]
    public void StaminaComesBackOnePointEachFiveMinutesWhileAway()
    {
        SaveStamina(100, 850);
        Items.AddItemTo(240, 50);
        StartLevelMode();

        Transform map = ShowMap();
        Engine.Run(1);

        Assert.Equal("x53", TextOf(map, "Physical/Point"));
        Assert.StartsWith("2:", TextOf(map, "Physical/Time"));
    }

    [Fact]
    public void StaminaStopsAtTheCapAndPermanentStaminaShowsUnlimited()
    {
        // 1200 seconds would give four points over 98, but the count stops at 100 and the
        // countdown text is empty.
        SaveStamina(300, 1200);
        Items.AddItemTo(240, 98);
        StartLevelMode();
        Transform map = ShowMap();
        Engine.Run(1);

        Assert.Equal("x100", TextOf(map, "Physical/Point"));
        Assert.Equal("", TextOf(map, "Physical/Time"));
        // At the cap, the coin purchase is refused with a tip instead of charging.
        Click(map, "Physical/Buy");
        Click(UI_ModelLeveBuyPhysicalPanel.c_name, "Add");
        Assert.Equal("体力已满，无需购买体力！", AlertTip());

        Items.AddItemTo(240, 40);
        // One of item 241 turns on permanent stamina. Within seven frames the point text shows the
        // unlimited label and the count of 40 is raised to 100.
        Items.AddItemTo(241, 1);
        Engine.Run(7);
        Assert.Equal("无限", TextOf(map, "Physical/Point"));
        Assert.Equal(100, Items.GetItem(240).Count);
    }

    [Fact]
    public void TheBuyStaminaScreenSpendsCoinsForStaminaAndMoneyAsksBillingWhichRefuses()
    {
        StartLevelMode();
        Transform map = ShowMap();
        Items.AddItemTo(240, 50);
        Items.AddItemTo(2, 3000);

        Click(map, "Physical/Buy");
        Transform panel = UIManager.instance.GetPanel(UI_ModelLeveBuyPhysicalPanel.c_name).transform;
        Assert.Equal("购买10点体力", TextOf(panel, "Add/Text"));
        // One purchase costs 2500 coins for 10 points. From 3000 coins 500 remain, and once the
        // panel refreshes over 31 frames 50 becomes 60.
        Assert.Equal("X2500", TextOf(panel, "Add/Price"));
        Click(panel, "Add");
        Assert.Equal("消耗2500金币，体力增加10点！", AlertTip());
        Engine.Run(31);
        Assert.Equal("60/100", TextOf(panel, "Info"));
        Assert.Equal(500, Items.GetItem(2).Count);

        // The money option goes to billing, which refuses here, so permanent stamina stays off and
        // stamina stays 60.
        Click(panel, "Endless");
        Assert.Equal("购买失败！", AlertTip());
        Assert.False(ModelLevelManager.instance.isPermanent());
        Assert.Equal(60, Items.GetItem(240).Count);

        // Above the cap the purchase still adds: 95 becomes 105, shown as 105/100, and exactly
        // 2500 coins go to 0.
        Items.AddItemTo(240, 95);
        Items.AddItemTo(2, 2500);
        Click(panel, "Add");
        Engine.Run(31);
        Assert.Equal("105/100", TextOf(panel, "Info"));
        Assert.Equal(0, Items.GetItem(2).Count);
    }

    [Fact]
    public void TooFewCoinsAskTheGameForTheShortfallAndARefusalGrantsNothing()
    {
        StartLevelMode();
        Transform map = ShowMap();
        Items.AddItemTo(240, 50);
        Items.AddItemTo(2, 1000);

        Click(map, "Physical/Buy");
        // CaptureOut collects the console output of the click. The payment line records item 2 at
        // the 2500 price as unpaid, and the refusal leaves 1000 coins and 50 stamina.
        string log = CaptureOut(() => Click(UI_ModelLeveBuyPhysicalPanel.c_name, "Add"));

        Assert.Contains("PaymentManager.StartBuyItem -1 item 2 x2500 unpaid", log);
        Assert.Equal("购买失败！", AlertTip());
        Assert.Equal(1000, Items.GetItem(2).Count);
        Assert.Equal(50, Items.GetItem(240).Count);
    }

    [Fact]
    public void TheLevelRewardScreenShowsTheScaledCountsAndCollectGrantsThem()
    {
        NewProcess();
        StartProgram();
        List<Item> drops = new List<Item> { Items.CloneItem(2, 5), Items.CloneItem(1, 2) };

        // With scale 1.5, 5 gives 7.5 shown as X7 and 2 gives 3, so the scaled count is rounded
        // down. Get grants those same counts and hides the panel.
        LevelOverRewardUI.Show(drops, null, true, 1.5f, 0f);
        Transform panel = UIManager.instance.GetPanel(LevelOverRewardUI.Name).transform;
        Transform rewards = panel.Find("Rewards");
        Assert.Equal(new[] { "X7", "X3" }, new[] { 0, 1 }.Select(i => rewards.GetChild(i).GetComponent<LevelRewardItemUI>().labNums.text));
        Click(panel, "Get");

        Assert.Equal(7, Items.GetItem(2).Count);
        Assert.Equal(3, Items.GetItem(1).Count);
        Assert.Equal("获得金币 x 7\n获得点券 x 3\n", AlertTip());
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void TheOnlineRewardCountsDownAndItsNormalRewardIsGrantedWhenTheTimeIsUp()
    {
        StartLevelMode();
        Transform map = ShowMap();
        Engine.Run(1);
        // A fresh start shows the first online reward five minutes away, with its ready effect
        // hidden.
        Assert.Equal("05:00", TextOf(map, "OnlineReward/Time"));
        Assert.False(map.Find("OnlineReward/Effect").gameObject.activeSelf);

        // Backdating the last claim by six minutes ends the 5:00 wait; this uses DateTime.Now, not
        // the level mode's clock.
        PlayerUtils.Save(Online_Reward_Mananger.LastGetTime(), DateTime.Now.AddMinutes(-6).Ticks.ToString());
        Engine.Run(1);
        Click(map, "OnlineReward");
        Transform panel = UIManager.instance.GetPanel("Online_Reward_Panel").transform;
        Assert.Equal("X 100", TextOf(panel, "Normal/Reward1/Nums"));
        Engine.Run(1);
        Click(panel, "Normal");
        Engine.Run(1);

        Assert.Equal(100, Items.GetItem(2).Count);
        Assert.Equal("获得金币 100个！\n", AlertTip());
        // After the 100-coin claim the next wait is 10:00 and the next normal reward shows X 150.
        Assert.Equal("10:00", TextOf(map, "OnlineReward/Time"));
        Assert.Equal("X 150", TextOf(panel, "Normal/Reward1/Nums"));
    }

    [Fact]
    public void TheFirstDoubleOnlineRewardIsFreeLaterOnesCostAndTheRewardWaitsForItsTime()
    {
        StartLevelMode();
        Transform map = ShowMap();
        Engine.Run(1);
        Click(map, "OnlineReward");
        Transform panel = UIManager.instance.GetPanel("Online_Reward_Panel").transform;
        Engine.Run(1);

        Click(panel, "Normal");
        // Before the time is up the normal reward is refused, yet the first double claim is free
        // and grants 200 coins at once.
        Assert.Equal("时间未到，不可领取", AlertTip());
        Assert.True(panel.Find("Double/Free").gameObject.activeSelf);
        Click(panel, "Double");
        Assert.Equal(200, Items.GetItem(2).Count);
        // Later double claims show a cost of 20 of item 1.
        Assert.Equal("X20", TextOf(panel, "Double/Cost/Number"));

        Items.AddItemTo(1, 30);
        Click(panel, "Double");
        // With 30 of item 1, a second double claim pays 20 for another 200 coins. The third click,
        // with 10 left, changes neither count.
        Assert.Equal(new[] { 400, 10 }, new[] { Items.GetItem(2).Count, Items.GetItem(1).Count });
        Click(panel, "Double");
        Assert.Equal(new[] { 400, 10 }, new[] { Items.GetItem(2).Count, Items.GetItem(1).Count });
    }
}
