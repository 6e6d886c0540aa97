/*
 * Exercises the start menu and the screens it leads to, from the loading bar through the role,
 * armoury, pet, map, VIP and reward screens. Most tests set item counts and levels, start the
 * program as a new process and reach a screen by pressing buttons, named by panel and child path,
 * through Click; they then check which panels are open, the texts shown and the items held.
 * Several tests press a paid button once with no paid answer and once after
 * AnswerPaidForTest(true), to show the purchase both refused and granted. After each test, the
 * program is reset to a new process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartMenuTests : GameTest, IDisposable
{
    /// <summary>
    /// xUnit calls this after each test. The Dispose() call inside is not this method, because an
    /// explicit interface implementation cannot be called by its simple name.
    /// </summary>
    void IDisposable.Dispose()
    {
        NewProcess();
        Dispose();
    }

    /// <summary>
    /// A new player holding the given coins and diamonds, then the program started as in a new
    /// process and its mode screen's button pressed: the role screen on role 100.
    /// </summary>
    private static void OpenRoleScreen(int coins, int diamonds)
    {
        // Coins go into item 2 and diamonds into item 1, set before the new process starts.
        Items.AddItemTo(2, coins);
        Items.AddItemTo(1, diamonds);
        NewProcess();
        NewPlayer();
        StartProgram();
        Click(SelectModelUI.c_name, "Start");
    }

    /// <summary>
    /// The role screen's main-gun button, then the armoury's next button pressed until the gun is on
    /// the page.
    /// </summary>
    private static void OpenArmouryOn(int gunItemId)
    {
        Click(UIMain.c_name, "RolePanel/MainGun");
        // At most GunCount + 1 presses, so a gun that never comes up ends the loop and fails the
        // assertion below; a null current gun compares unequal and keeps the loop going.
        for (int i = 0; i <= GunManager.instance.GunCount && GunManager.instance.GetCurrentGunData()?.m_itemID != gunItemId; i++)
        {
            Click("YGunMainPage", "Next");
        }
        Assert.Equal(gunItemId, GunManager.instance.GetCurrentGunData()?.m_itemID);
    }

    /// <summary>
    /// What a new player holds, as the item table starts it: role 100 and gun 1100 at level 1, the
    /// other roles locked at level 1, no gifts, VIP, progress or rank.
    /// </summary>
    private static void NewPlayer()
    {
        // Only role 100 and gun 1100 are held, with count 1; all five are at level 1, and each id
        // in the second list gets count and level 0.
        foreach (int id in new[] { 100, 101, 102, 103, 1100 })
        {
            Items.AddItemTo(id, id == 100 || id == 1100 ? 1 : 0);
            Items.UpgradeItemTo(id, 1);
        }
        foreach (int id in new[] { 40, 120, 121, 1140, 1150, 803, 3100, (int)ItemIDCustom.MODEL_LEVEL })
        {
            Items.AddItemTo(id, 0);
            Items.UpgradeItemTo(id, 0);
        }
    }

    [Fact]
    public void TheStartFillsTheLoadingBarLoadsTheMenuAndItsModeButtonOpensTheRoleScreen()
    {
        NewProcess();
        NewPlayer();
        Program.RegisterScenes();
        Engine.LoadScene(0);
        Slider bar = GameObject.Find("LoadingGameUI").GetComponent<LoadingGameUI>().slider;
        List<float> fill = new List<float>();
        // Frames run while scene 0 is still the loaded one, up to 200, and the bar is sampled
        // after each; one more frame runs after the switch before the loading UI is checked to be
        // gone.
        for (int i = 0; i < 200 && Engine.LoadedSceneIndex == 0; i++)
        {
            Engine.Frame();
            if (bar != null)
            {
                fill.Add(bar.value);
            }
        }
        Engine.Frame();

        // More than 40 samples means the bar filled over many frames, and the last sample must
        // read full.
        Assert.True(fill.Count > 40);
        Assert.Equal(1f, fill[fill.Count - 1]);
        Assert.Null(GameObject.Find("LoadingGameUI"));
        Assert.NotNull(Panel(SelectModelUI.c_name));
        Assert.NotNull(Panel(UINetworkLink.c_name));

        Click(SelectModelUI.c_name, "Start");

        Assert.Null(Panel(SelectModelUI.c_name));
        Assert.NotNull(Panel(UIModelShow.c_name));
        Assert.NotNull(Panel(UIMain.c_name));
        Assert.Equal("新兵", TextOf(UIMain.c_name, "RolePanel/Info/Name"));
        // Exactly one role model must sit under Model/Role.
        Assert.Equal(1, UIManager.instance.GetPanel(UIModelShow.c_name).transform.Find("Model/Role").childCount);

        Click(UIMain.c_name, "Close");
        Assert.Null(Panel(UIMain.c_name));
        Assert.NotNull(Panel(SelectModelUI.c_name));
    }

    [Fact]
    public void TheRoleScreenPagesThroughTheRolesAndTheRoleGift()
    {
        OpenRoleScreen(0, 0);
        List<string> pages = new List<string>();
        List<float> points = new List<float>();
        Transform row = UIManager.instance.GetPanel(UIMain.c_name).transform.Find("Points");
        for (int i = 0; i < 5; i++)
        {
            Click(UIMain.c_name, "Next");
            // Single throws unless exactly one point in the row has the filled sprite; its x marks
            // the page, stepping by 50 and wrapping from 100 back to -100 on the fifth press.
            points.Add(row.Cast<Transform>().Single(p => p.GetComponent<Image>().sprite.name == "point_fill").localPosition.x);
            // A page is read either as the gift panel with its price, or as a role with its name
            // and then its unlock price, or 'owned' when the unlock button is hidden.
            pages.Add(IsShown(UIMain.c_name, "GiftPanel")
                ? "gift " + TextOf(UIMain.c_name, "GiftPanel/Buy/Price")
                : TextOf(UIMain.c_name, "RolePanel/Info/Name") + " " + (IsShown(UIMain.c_name, "RolePanel/Unlock") ? TextOf(UIMain.c_name, "RolePanel/Unlock/Price") : "owned"));
        }

        Assert.Equal(new[] { "狙击手 6元", "突击手 X1000", "医疗兵 X50", "gift 30元", "新兵 owned" }, pages);
        Assert.Equal(new[] { -50f, 0f, 50f, 100f, -100f }, points);
        // After five presses the pager is back on role 100, whose upgrade reads X200 and 4;
        // Previous from there lands on the gift page.
        Assert.Equal("X200", TextOf(UIMain.c_name, "RolePanel/Upgrade/Price"));
        Assert.Equal("4", TextOf(UIMain.c_name, "RolePanel/Upgrade/Number"));
        Click(UIMain.c_name, "Previous");
        Assert.True(IsShown(UIMain.c_name, "GiftPanel"));
    }

    [Fact]
    public void TheUnlockButtonBuysARoleWithCoinsAndNothingWhenDiamondsOrMoneyAreNotPaid()
    {
        OpenRoleScreen(1500, 10);
        Click(UIMain.c_name, "Next");
        // Role 101's unlock is not paid for here, so its count stays at 0.
        Click(UIMain.c_name, "RolePanel/Unlock");
        Assert.Equal(0, Items.GetItem(101).Count);

        Click(UIMain.c_name, "Next");
        Click(UIMain.c_name, "RolePanel/Unlock");

        // Role 102 costs X1000 coins: 1500 - 1000 leaves 500, and its unlock button is hidden once
        // it is bought.
        Assert.Equal(1, Items.GetItem(102).Count);
        Assert.Equal(500, Items.GetItem(2).Count);
        Assert.Equal("恭喜您解锁 突击手", AlertTip());
        Assert.False(IsShown(UIMain.c_name, "RolePanel/Unlock"));
        Assert.Equal("X200", TextOf(UIMain.c_name, "RolePanel/Upgrade/Price"));

        Click(UIMain.c_name, "Next");
        Click(UIMain.c_name, "RolePanel/Unlock");

        // Role 103 is priced X50 against 10 diamonds, so it stays locked and the diamonds stay at
        // 10.
        Assert.Equal(0, Items.GetItem(103).Count);
        Assert.Equal(10, Items.GetItem(1).Count);
    }

    [Fact]
    public void StartingOnALockedRoleOffersItsUnlockWhichLeadsOnToThePrepareScreen()
    {
        OpenRoleScreen(300, 0);
        Click(UIMain.c_name, "Next");
        Click(UIMain.c_name, "Next");
        // Start on locked role 102 opens the unlock tip; the offer it shows depends on the coins
        // held, as the texts checked at 300 coins and at 1500 differ.
        Click(UIMain.c_name, "RolePanel/Start");

        Assert.Equal("6元", TextOf("YRoleUnlockTip", "Price"));
        Assert.Equal("1000金币", TextOf("YRoleUnlockTip", "Name"));

        Items.AddItemTo(2, 1500);
        Click(UIMain.c_name, "RolePanel/Start");
        Assert.Equal("1000金币", TextOf("YRoleUnlockTip", "Price"));
        Assert.Equal("突击手", TextOf("YRoleUnlockTip", "Name"));
        Click("YRoleUnlockTip", "Buy");

        // The expected 500 after the 1000-coin unlock shows the count was 1500, not 1800; buying
        // closes the tip and moves on to the prepare screen rather than back to the role screen.
        Assert.Equal(1, Items.GetItem(102).Count);
        Assert.Equal(500, Items.GetItem(2).Count);
        Assert.Null(Panel("YRoleUnlockTip"));
        Assert.Null(Panel(UIMain.c_name));
        Assert.NotNull(Panel("YPrepareStartPanel"));
        Assert.Equal("950", TextOf("YPrepareStartPanel", "Power"));
    }

    [Fact]
    public void TheUnlockOfferForMoneyIsRefusedByBillingAndClosingItGoesBackToTheFirstRole()
    {
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "Next");
        Click(UIMain.c_name, "RolePanel/Start");
        Assert.Equal("6元", TextOf("YRoleUnlockTip", "Price"));
        Assert.Equal("狙击手", TextOf("YRoleUnlockTip", "Name"));

        // With no paid answer, the money unlock fails: role 101 stays at 0 and the tip stays open.
        Click("YRoleUnlockTip", "Buy");
        Assert.Equal(0, Items.GetItem(101).Count);
        Assert.NotNull(Panel("YRoleUnlockTip"));

        Click("YRoleUnlockTip", "Close");
        Assert.Null(Panel("YRoleUnlockTip"));
        // Closing the tip returns the role screen to role 100, not the role that was offered.
        Assert.Equal("新兵", TextOf(UIMain.c_name, "RolePanel/Info/Name"));
    }

    [Fact]
    public void TheUpgradeButtonOpensTheRoleUpgradeWhichRaisesTheLevelForCoins()
    {
        OpenRoleScreen(300, 0);
        Click(UIMain.c_name, "RolePanel/Upgrade");

        Assert.Null(Panel(UIMain.c_name));
        Assert.Equal("新兵", TextOf("YRoleUpgradePanel", "Name"));
        Assert.Equal("X200", TextOf("YRoleUpgradePanel", "Upgrade/Price"));

        // 300 coins pay the X200 step, leaving 100 and level 2; the next step costs X400, so the
        // second press changes nothing.
        Click("YRoleUpgradePanel", "Upgrade");
        Assert.Equal(2, Items.GetItem(100).Level);
        Assert.Equal(100, Items.GetItem(2).Count);
        Assert.Equal("X400", TextOf("YRoleUpgradePanel", "Upgrade/Price"));

        Click("YRoleUpgradePanel", "Upgrade");
        Assert.Equal(2, Items.GetItem(100).Level);

        Click("YRoleUpgradePanel", "Close");
        Assert.Equal("新兵", TextOf(UIMain.c_name, "RolePanel/Info/Name"));
        // The role screen's upgrade number drops from 4 to 3, and two stars of five are full.
        Assert.Equal("3", TextOf(UIMain.c_name, "RolePanel/Upgrade/Number"));
        Assert.Equal(new[] { "star_full", "star_full", "star_empty", "star_empty", "star_empty" },
            UIManager.instance.GetPanel(UIMain.c_name).transform.Find("RolePanel/Info/Blood").Cast<Transform>().Select(s => s.GetComponent<Image>().sprite.name));
    }

    /// <summary>
    /// The offer screen a press opened: the free reward, a gift pack or VIP; each is put away.
    /// </summary>
    private static string OfferShown()
    {
        // Collects every offer panel that is open, joined with commas, and hides each one so the
        // next press starts with none open; returns null when none was open.
        string shown = null;
        foreach (string name in new[] { "YRewardPanel", "YRoleGiftPanel", "YGunGiftPanel", "YPetGiftPanel", "YPennyGiftPanel", "YVIPPanel" })
        {
            if (Panel(name) != null)
            {
                shown = shown == null ? name : shown + "," + name;
                UIManager.instance.HidePanel(name, true);
            }
        }
        return shown;
    }

    [Fact]
    public void TheLuckyButtonOffersTheFreeRewardEveryFourthPressUntilFourAreTakenElseAGiftOrVip()
    {
        OpenRoleScreen(0, 0);
        List<string> offers = new List<string>();
        for (int i = 0; i < 5; i++)
        {
            Click(UIMain.c_name, "Lucky");
            offers.Add(OfferShown());
        }

        // Presses 1 and 5 give the free reward, a cycle of four; presses 2 to 4 each give one of
        // the gift or VIP panels.
        Assert.Equal("YRewardPanel", offers[0]);
        Assert.Equal("YRewardPanel", offers[4]);
        Assert.All(offers.GetRange(1, 3), offer => Assert.Contains(offer, new[] { "YRoleGiftPanel", "YGunGiftPanel", "YPetGiftPanel", "YPennyGiftPanel", "YVIPPanel" }));

        // With the taken count saved as 4, four more presses, a full cycle, must not show the
        // reward panel.
        PlayerUtils.Save(UIMain.m_rewardGetTimesTag, 4);
        for (int i = 0; i < 4; i++)
        {
            Click(UIMain.c_name, "Lucky");
            Assert.NotEqual("YRewardPanel", OfferShown());
        }
    }

    [Fact]
    public void TheTimedGiftCountsDownAndTheRankMarkShowsUntilTheTopRank()
    {
        OpenRoleScreen(0, 0);
        // One frame runs before the countdown text is matched against two digits, a colon and two
        // digits.
        Engine.Frame();

        Assert.Matches(@"^\d\d:\d\d$", TextOf(UIMain.c_name, "TimeGift/CountDown"));
        Click(UIMain.c_name, "TimeGift");
        Assert.Contains(OfferShown(), new[] { "YRoleGiftPanel", "YGunGiftPanel", "YPetGiftPanel", "YPennyGiftPanel" });

        Assert.True(IsShown(UIMain.c_name, "RankUpgrade/Mark"));
        Click(UIMain.c_name, "RankUpgrade");
        Assert.NotNull(Panel("YPlayerRankPanel"));

        // Raising item 3100 to level 8 hides the rank mark with no further press.
        Items.UpgradeItemTo(3100, 8);
        Assert.False(IsShown(UIMain.c_name, "RankUpgrade/Mark"));
    }

    [Fact]
    public void StartingAnOwnedRoleGoesThroughThePrepareScreenAndTheMapToTheLevelsLoad()
    {
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "RolePanel/Start");
        // Engine.Run advances 30 frames, during which the prepare screen opens and the model panel
        // moves aside to x -300.
        Engine.Run(30);

        Assert.Null(Panel(UIMain.c_name));
        Assert.Equal(new Vector3(-300, 0, 0), UIManager.instance.GetPanel(UIModelShow.c_name).transform.Find("Model").localPosition);
        // Role 100 at level 1 shows power 900; other tests see 950 for role 102 and 1100 for role
        // 100 at level 5.
        Assert.Equal("900", TextOf("YPrepareStartPanel", "Power"));
        Assert.Equal(((RoleRankType)0).ToString(), TextOf("YPrepareStartPanel", "Rank/Name"));
        Assert.Equal("0/100", TextOf("YPrepareStartPanel", "Rank/Exp"));

        Click("YPrepareStartPanel", "Start");
        Assert.NotNull(Panel(LevelMapUI.PanelName));
        // NewPlayer leaves MODEL_LEVEL at 0, so point 2 is locked and only point 1 opens the level
        // details.
        Click(LevelMapUI.PanelName, "Map/Point2");
        Assert.Equal("关卡尚未解锁", AlertTip());
        Click(LevelMapUI.PanelName, "Map/Point1");

        Assert.Equal("第1关", TextOf(LevelInfoPage.PanelName, "Info/Title"));
        Assert.Equal("跑到终点", TextOf(LevelInfoPage.PanelName, "Info/Target"));
        Assert.Equal("金币X100", TextOf(LevelInfoPage.PanelName, "Info/Reward1/Text"));

        // No frames run after this press, so the checks see the state right after the click: level
        // 1 chosen, scene index 2 loaded and the load panel up.
        Click(LevelInfoPage.PanelName, "Info/Start");

        Assert.Equal(1, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(2, Engine.LoadedSceneIndex);
        Assert.NotNull(Panel(RowingModelLevelInterface.LoadGameScenePanelName));
        Assert.Null(Panel(LevelMapUI.PanelName));
    }

    [Fact]
    public void ThePrepareScreensPetAndGunButtonsOpenTheirPagesWhoseCloseGoesBackToIt()
    {
        Items.AddItemTo(31, 1);
        Items.UpgradeItemTo(31, 2);
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "RolePanel/Start");
        foreach (string[] button in new[] { new[] { "Pet", "YPetMainPanel" }, new[] { "MainGun", "YGunMainPage" } })
        {
            // Each page closes back to the prepare screen, not to the role screen.
            Click("YPrepareStartPanel", button[0]);
            Assert.NotNull(Panel(button[1]));
            Click(button[1], "Close");

            Assert.Null(Panel(button[1]));
            Assert.Null(Panel(UIMain.c_name));
            Assert.NotNull(Panel("YPrepareStartPanel"));
        }

        Click("YPrepareStartPanel", "Pet");
        // Equipping pet 31, held at level 2 from before the start, makes the prepare screen show
        // its level.
        Click("YPetMainPanel", "PetPanel/Equip");
        Click("YPetMainPanel", "Close");
        Assert.Equal("Lv.2", TextOf("YPrepareStartPanel", "Pet/Info/Level"));
    }

    [Fact]
    public void TheLevelDetailsMainGunButtonOpensTheArmouryWhoseCloseGoesBackToTheDetails()
    {
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "RolePanel/Start");
        Click("YPrepareStartPanel", "Start");
        Click(LevelMapUI.PanelName, "Map/Point1");
        // The armoury opened from the level details closes back to them, with the map still open.
        Click(LevelInfoPage.PanelName, "Info/MainGun");
        bool opened = Panel("YGunMainPage") != null;
        Click("YGunMainPage", "Close");

        Assert.True(opened);
        Assert.Null(Panel("YGunMainPage"));
        Assert.NotNull(Panel(LevelInfoPage.PanelName));
        Assert.NotNull(Panel(LevelMapUI.PanelName));
        Assert.Null(Panel(UIMain.c_name));
    }

    [Fact]
    public void TheMapHoldsAPointForEveryLevelOpensTheLastOnceReachedAndGoesBackToThePrepareScreen()
    {
        OpenRoleScreen(0, 0);
        // Set after OpenRoleScreen because NewPlayer zeroes MODEL_LEVEL; a value of 7 lets point 8
        // open.
        Items.AddItemTo((int)ItemIDCustom.MODEL_LEVEL, 7);
        Click(UIMain.c_name, "RolePanel/Start");
        Click("YPrepareStartPanel", "Start");
        Transform map = Panel(LevelMapUI.PanelName);
        List<string> points = new List<string>();
        // The labels are read in child order, so the list also checks the order of the points.
        foreach (MapItemUI point in map.GetComponentsInChildren<MapItemUI>())
        {
            points.Add(point.m_textLevel.text);
        }

        Click(map, "Map/Point8");
        string title = TextOf(LevelInfoPage.PanelName, "Info/Title");
        string target = TextOf(LevelInfoPage.PanelName, "Info/Target");
        Click(LevelInfoPage.PanelName, "Info/Close");
        Click(map, "Back");

        Assert.Equal(new[] { "第1关", "第2关", "第3关", "第4关", "第5关", "第6关", "第7关", "第8关" }, points);
        Assert.Equal("第8关", title);
        Assert.Equal("击败猫王", target);
        Assert.Null(Panel(LevelMapUI.PanelName));
        Assert.NotNull(Panel("YPrepareStartPanel"));
        Assert.NotNull(Panel(UIModelShow.c_name));
    }

    [Fact]
    public void TheEndlessModeStartsTheEndlessLevelFromThePrepareScreen()
    {
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "RolePanel/Unlimited");
        Click("YPrepareStartPanel", "Start");
        // Frames run only while the load panel is shown, at most 100.
        for (int i = 0; i < 100 && Panel(RowingModelLevelInterface.LoadGameScenePanelName) != null; i++)
        {
            Engine.Frame();
        }

        Assert.Equal(1, GameDataManager.getVali(G_DataType.ModeID));
        Assert.Equal(101, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(2, Engine.LoadedSceneIndex);
        Assert.Null(Panel("YPrepareStartPanel"));
        Assert.Null(Panel(RowingModelLevelInterface.LoadGameScenePanelName));
        Assert.NotNull(Panel(GameRunUI.c_name));
        Assert.Equal(GameState.Running, Master.GameState);
    }

    [Fact]
    public void ThePrepareScreensQuickUpgradeWaitsForPaymentAndItsCloseGoesBackToTheSameRole()
    {
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "RolePanel/Start");
        Assert.Equal("12元", TextOf("YPrepareStartPanel", "UpgradeToMax/Price"));

        // With no paid answer the press leaves role 100 at level 1; once paid, the same press
        // takes it to level 5, raises power from 900 to 1100, and hides the button.
        Click("YPrepareStartPanel", "UpgradeToMax");
        Assert.Equal(1, Items.GetItem(100).Level);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click("YPrepareStartPanel", "UpgradeToMax");
        Assert.Equal(5, Items.GetItem(100).Level);
        Assert.Equal("1100", TextOf("YPrepareStartPanel", "Power"));
        Assert.False(IsShown("YPrepareStartPanel", "UpgradeToMax"));

        // Closing the prepare screen returns to the same role, now with its upgrade label changed.
        Click("YPrepareStartPanel", "Close");
        Assert.Null(Panel("YPrepareStartPanel"));
        Assert.Equal("新兵", TextOf(UIMain.c_name, "RolePanel/Info/Name"));
        Assert.Equal("已满级", TextOf(UIMain.c_name, "RolePanel/Upgrade/Label"));
    }

    [Fact]
    public void TheArmourysJumpToTheSpecifiedLevelShowsOnTheNewPlayersGunAndIsPaidFor()
    {
        OpenRoleScreen(0, 5);
        OpenArmouryOn(1100);

        // 5 diamonds cannot pay the X10 step, so the first press leaves gun 1100 at level 1.
        Assert.True(IsShown("YGunMainPage", "GunPanel/ToSpecifiedLevel/Pay/Price"));
        Assert.Equal("X10", TextOf("YGunMainPage", "GunPanel/ToSpecifiedLevel/Pay/Price"));
        Click("YGunMainPage", "GunPanel/ToSpecifiedLevel");
        Assert.Equal(1, Items.GetItem(1100).Level);

        Items.AddItemTo(1, 10);
        Click("YGunMainPage", "GunPanel/ToSpecifiedLevel");
        // With 10 diamonds the press takes the gun to level 6 and spends all 10, and the to-max
        // offer then shows its price.
        Assert.Equal(6, Items.GetItem(1100).Level);
        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.True(IsShown("YGunMainPage", "GunPanel/ToMaxLevel/Pay/Price"));
        Assert.Equal("6元", TextOf("YGunMainPage", "GunPanel/ToMaxLevel/Pay/Price"));
    }

    [Fact]
    public void AGunsFreeUpgradeStepIsLabelledAsAnUpgradeNotAQuickUpgrade()
    {
        Items.AddItemTo(1101, 1);
        Items.UpgradeItemTo(1101, 1);
        OpenRoleScreen(0, 0);
        OpenArmouryOn(1101);

        // Gun 1101, held at level 1, shows the plain upgrade label with a price of X0.
        Assert.Equal(new[] { "升  级", "X0" }, new[] { TextOf("YGunMainPage", "GunPanel/Upgrade/Label"), TextOf("YGunMainPage", "GunPanel/Upgrade/Price") });
    }

    [Fact]
    public void APaidRoleUnlockGrantsTheRoleAndItsUnlockRewardOnce()
    {
        Items.AddItemTo(1101, 0);
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "Next");
        Click(UIMain.c_name, "RolePanel/Start");
        // The paid answer is set before Buy, so the unlock goes through and also grants one of
        // item 1101, whose count starts at 0.
        PaymentManager.instance.AnswerPaidForTest(true);
        Click("YRoleUnlockTip", "Buy");

        Assert.Equal(new[] { 1, 1 }, new[] { Items.GetItem(101).Count, Items.GetItem(1101).Count });
        Assert.NotNull(Panel("YPrepareStartPanel"));
    }

    [Fact]
    public void TheVipScreensUpgradeChargesThePriceItShows()
    {
        NewProcess();
        NewPlayer();
        Items.AddItemTo(803, 1);
        VIPManager.setTodayHasCollected(1, true);
        StartProgram();
        UIVIP.Show();
        Assert.Equal(new[] { "黄金VIP", "升级VIP", "10元" }, new[] { TextOf("UIVIP", "VipName"), TextOf("UIVIP", "ButtonOne/Label"), TextOf("UIVIP", "ButtonOne/Price") });

        PaymentManager.instance.AnswerPaidForTest(true);
        // CaptureOut gathers what the click writes; the payment line names config 802 for item
        // 803, and config 802's price matches the 10 shown.
        string log = CaptureOut(() => Click("UIVIP", "ButtonOne"));

        Assert.Contains("PaymentManager.StartBuyItem 802 item 803 x1 paid", log);
        Assert.Equal("10元", PayConfigManager.getPayConfig(802).priceInMoney + "元");
        Assert.Equal(2, VIPManager.getVipLevel());
    }

    [Fact]
    public void EquippedGogglesAddTheScoreBonusOfTheirLevelOnly()
    {
        NewProcess();
        NewPlayer();
        Items.AddItemTo(851, 1);
        Items.UpgradeItemTo(851, 2);
        StartProgram();
        // The score for 1000 is taken before equipping, so only the bonus of item 851 at level 2
        // is measured: it must add exactly 1, to three decimals.
        float plain = AdditionManager.instance.CalcScoreResult(1000f);

        EquipmentUI.Show(1);
        Click("EquipmentUI", "Equip");

        Assert.Equal(1f, AdditionManager.instance.CalcScoreResult(1000f) - plain, 3);
    }

    [Fact]
    public void TheStaminaBalloonAndProgressItemsTheProgramAsksForAreInTheItemTable()
    {
        OpenRoleScreen(0, 0);

        // Each id is looked up by name to confirm all four are in the item table.
        Assert.Equal(new[] { "体力", "无限体力", "气球", "关卡进度" }, new[] { 240, 241, 809, 1150 }.Select(id => Items.GetItem(id).name));
    }

    [Fact]
    public void StartUpStartsTheConfigUpdaterWhichReadsTheLocalUpdateListAndAsksNoServer()
    {
        NewProcess();
        NewPlayer();
        // Start-up output is captured to check that the updater starts and that no update-list
        // error is written.
        string log = CaptureOut(StartProgram);

        Assert.Contains("ConfigUpdateManager Initialize", log);
        Assert.Equal("updateConfig0", ConfigUpdateManager.instance.defaultFileName);
        Assert.DoesNotContain("check update list error", log);
    }

    [Fact]
    public void ThePetAndGunScreensShowTheModelsThatShip()
    {
        OpenRoleScreen(0, 0);
        Click(UIMain.c_name, "RolePanel/Pet");
        int slot = PetManagerY.instance.GetPetOrderByItemID(31);
        // Next is pressed until the current slot is pet 31's order, at most PetCount + 1 times.
        for (int i = 0; i <= PetManagerY.instance.PetCount && PetManagerY.instance.CurrentPetNum != slot; i++)
        {
            Click("YPetMainPanel", "Next");
        }
        Assert.Equal("小狗", TextOf("YPetMainPanel", "PetPanel/Info/Name"));
        Assert.Equal(1, UIManager.instance.GetPanel("YPetMainPanel").transform.Find("PetModel/Model").childCount);
        Click("YPetMainPanel", "Close");

        OpenArmouryOn(1101);
        Assert.Equal(1, UIManager.instance.GetPanel("YGunMainPage").transform.Find("GunModel/Model").childCount);
    }

    [Fact]
    public void WithTheChannelNetworkSettingTheStartOffersTheSevenDayRewardWhoseGetGivesItOnceADay()
    {
        // The variable is set before the new process starts and cleared in finally, so later tests
        // start without it even if an assertion here fails.
        Environment.SetEnvironmentVariable("CHANNEL_SDK_NETWORK", "1");
        try
        {
            NewProcess();
            NewPlayer();
            StartProgram();
            Assert.Null(Panel(UINetworkLink.c_name));
            Assert.Equal(new[] { "金币X500", "点券X10" }, new[] { TextOf(SevenDayRewardUI.c_name, "Day1"), TextOf(SevenDayRewardUI.c_name, "Day2") });
            Assert.False(IsShown(SevenDayRewardUI.c_name, "Day1/Got"));
            int coins = Items.GetItem(2).Count;

            // Get adds the day's 500 coins, shows the alert and closes the panel.
            Click(SevenDayRewardUI.c_name, "Get");
            Assert.Equal(coins + 500, Items.GetItem(2).Count);
            Assert.Equal("恭喜您获得金币X500", AlertTip());
            Assert.Null(Panel(SevenDayRewardUI.c_name));

            // The second start calls no NewPlayer; the reward panel must not reopen and the coin
            // count must be unchanged, so the reward is not given twice.
            Engine.Reset();
            NewProcess();
            StartProgram();
            Assert.NotNull(Panel(SelectModelUI.c_name));
            Assert.Null(Panel(SevenDayRewardUI.c_name));
            Assert.Equal(coins + 500, Items.GetItem(2).Count);
        }
        finally
        {
            Environment.SetEnvironmentVariable("CHANNEL_SDK_NETWORK", null);
        }
    }
}
