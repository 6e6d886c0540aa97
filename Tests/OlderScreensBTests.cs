using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OlderScreensBTests : GameTest
{
    private readonly UIManager m_ui;

    public OlderScreensBTests()
    {
        m_ui = Program.BuildUIRoot();
    }

    [Fact]
    public void TheShootingIntroductionHasNoStartAndTheFishIntroductionCallsBackOnClose()
    {
        UIActivityIntroduction.Show(TypeActivity.Shoot, null);
        Transform intro = Panel("UIActivityIntroduction");
        Click(intro, "Start");
        Assert.Equal("射中的目标越多，得分越高", TextOf(intro, "Introduction"));
        Assert.NotNull(Panel("UIActivityIntroduction"));

        int closed = 0;
        UIFishGameIntrodution.Show(() => closed++);
        Click(Panel("UIFishGameIntrodution"), "Close");
        Assert.Equal(1, closed);
        Assert.Null(Panel("UIFishGameIntrodution"));
    }

    [Fact]
    public void TheFishMarketListsEachFishWithItsPriceAndBuyingAndSellingMoveWeightAndCoins()
    {
        Items.AddItemTo(2, 1000);
        PlayerPrefs.SetFloat("fish_weigh_1201", 2f);

        UIFish.Show();
        Transform market = Panel("UIFish");
        Transform carp = market.Find("List").GetComponentsInChildren<UIButtonFish>().Select(b => b.transform).First(b => TextOf(b, "Name").StartsWith("鲤鱼"));
        int price = FishManager.instance.getFishConfigByItemID(1201).getCurrentPrice();
        Assert.InRange(price, 30, 49);
        Assert.Equal(price.ToString(), TextOf(carp, "Price"));
        Assert.Equal("鲤鱼 2.0斤", TextOf(carp, "Name"));
        Assert.Equal(2, market.Find("List").GetComponentsInChildren<UIButtonFish>().Length);

        Click(carp, "Buy");
        Transform trade = Panel("UIFishBuySell");
        Assert.Equal("买入5斤", TextOf(trade, "Count5/Label"));
        Click(trade, "Count5");
        Assert.Equal(1000 - 5 * price, Items.GetItem(2).Count);
        Assert.Equal("鲤鱼 7.0斤", TextOf(carp, "Name"));
        Assert.Equal("鲤鱼 存有7.0斤", TextOf(trade, "Name"));

        Click(carp, "Sell");
        Assert.Equal("卖出10斤", TextOf(trade, "Count10/Label"));
        Click(trade, "Count10");
        Assert.Equal("鱼不够了", AlertTip());
        Click(trade, "All");
        Assert.Equal(1000 + 2 * price, Items.GetItem(2).Count);
        Assert.Equal("鲤鱼 0.0斤", TextOf(carp, "Name"));
    }

    [Fact]
    public void BuyingFishWithoutTheCoinsAsksForMoneyAndBuysOnlyWhenPaid()
    {
        Items.AddItemTo(2, 5);
        PlayerPrefs.SetInt("fish_price_1200", 10);
        UIFishBuySell.Show(1200, TypeFishBuySell.Buy);
        Transform trade = Panel("UIFishBuySell");

        Click(trade, "Count1");
        Assert.Equal(5, Items.GetItem(2).Count);
        Assert.Equal(0f, FishManager.instance.getFishConfigByItemID(1200).weight);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(trade, "Count1");
        Assert.Equal(1005 - 10, Items.GetItem(2).Count);
        Assert.Equal(1f, FishManager.instance.getFishConfigByItemID(1200).weight);
    }

    [Fact]
    public void TheCatchListGroupsTheCaughtFishAndOpensAGroupOnItsButton()
    {
        FishManager.instance.getFishDataData().Clear();
        FishManager.instance.addFishData(1);
        FishManager.instance.addFishData(2);
        FishManager.instance.addFishData(2);

        UIFishReward.Show();
        Transform list = Panel("UIFishReward");
        UIFishRewardButton[] groups = list.GetComponentsInChildren<UIFishRewardButton>();
        Transform carp = groups.Select(g => g.transform).First(g => TextOf(g, "Name") == "鲤鱼");
        Assert.Equal(2, groups.Length);
        Assert.Equal("2条", TextOf(carp, "Count"));
        FishData first = FishManager.instance.getFishDataData()[1201][0];
        Assert.Equal(string.Format("重量:{0:N2}kg", first.weight), TextOf(carp, "Items/Item/Weight"));
        Assert.InRange(first.length, 40f, 60f);

        Click(carp, "Drop");
        Engine.Run(60);
        Assert.InRange(carp.Find("Items").localScale.y, 0.99f, 1f);
        Assert.Equal(80f * 2 + 40f * 2, ((RectTransform)list.Find("Content")).sizeDelta.y);
    }

    private static UIGuessManager StartGuessGame(int competitionVersion)
    {
        UIGuessManager manager = new GameObject("UIGuessManager").AddComponent<UIGuessManager>();
        manager.init(competitionVersion);
        return manager;
    }

    [Fact]
    public void AGuessRoundPaysOnceAndEachRightGuessEarnsAStarUntilTheRewardIsWon()
    {
        Items.AddItemTo(2, 150);
        Items.AddItemTo(31, 0);
        StartGuessGame(1);

        m_ui.ShowPanel(GuessBeginPanel.Name);
        m_ui.GetPanel(GuessBeginPanel.Name).SendMessage("PlayEnd");
        Transform game = Panel(UIGuessMainPanel.Name);
        Assert.Null(Panel(GuessBeginPanel.Name));
        Assert.Equal("100", TextOf(game, "Cost/Num"));

        Click(game, "Big");
        Assert.Equal(50, Items.GetItem(2).Count);
        Assert.Contains(TextOf(game, "Card/NumLT"), new[] { "6", "7", "8", "9", "10" });
        Assert.Equal("1", TextOf(game, "Alert/FirstLine/NeedStar"));
        Assert.Equal("小狗", TextOf(game, "Alert/FirstLine/RewardName"));
        Assert.True(game.Find("Alert/Exit").gameObject.activeSelf);
        Assert.False(game.Find("Alert/Lose").gameObject.activeSelf);

        Click(game, "Alert/Exit/Continue");
        Click(game, "Small");
        Assert.Contains(TextOf(game, "Card/NumLT"), new[] { "A", "2", "3", "4", "5" });
        Assert.Equal(50, Items.GetItem(2).Count);
        Assert.Equal(1, Items.GetItem(31).Count);
        Assert.True(game.Find("BigWin").gameObject.activeSelf);
        Assert.Equal("小狗", TextOf(game, "BigWin/Name"));

        Click(game, "BigWin/Close");
        Click(game, "Big");
        Assert.Equal("金币不足!", AlertTip());
        Assert.Equal(GuessState.ChooseStart, game.GetComponent<UIGuessMainPanel>().guessState);
    }

    [Fact]
    public void AWrongGuessLosesTheStarsUnlessTheContinueIsPaidAndLeavingKeepsThemWhenSaved()
    {
        Items.AddItemTo(2, 200);
        Items.AddItemTo(1, 0);
        StartGuessGame(2);
        Transform game = m_ui.ShowPanel(UIGuessMainPanel.Name).transform;

        Click(game, "Big");
        Assert.Equal("2", TextOf(game, "Alert/FirstLine/NeedStar"));
        Assert.True(game.Find("Alert/HintLine/Save").gameObject.activeSelf);
        Assert.False(game.Find("Alert/HintLine/NotSave").gameObject.activeSelf);
        Click(game, "Alert/Exit/Leave");

        Click(game, "Big");
        Assert.Equal(0, Items.GetItem(2).Count);
        Assert.Equal("2", TextOf(game, "Alert/FirstLine/NeedStar"));
        Assert.True(game.Find("Alert/Lose").gameObject.activeSelf);
        Assert.Equal("10", TextOf(game, "Alert/Lose/Num"));

        Click(game, "Alert/Lose/Continue");
        Assert.Equal("点券不足!", AlertTip());
        Items.AddItemTo(1, 10);
        Click(game, "Alert/Lose/Continue");
        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.False(game.Find("Alert").gameObject.activeSelf);
        Click(game, "Small");
        Assert.Equal("2", TextOf(game, "Alert/FirstLine/NeedStar"));

        Click(game, "Alert/Lose/Leave");
        Items.AddItemTo(2, 100);
        Click(game, "Big");
        Assert.Equal(GuessResult.Win, game.GetComponent<UIGuessMainPanel>().guessResult);
    }

    [Fact]
    public void TheMarqueeLightsUpInTurnCyclesColoursAndGoesOutOnALossAndABroadcastShowsUpToItsLimit()
    {
        Items.AddItemTo(2, 200);
        UIGuessManager manager = StartGuessGame(2);
        manager.isUseBroadCast = true;
        manager.BroadCast_MaxTime = 1;
        Engine.Run(1);
        List<PaoMaDengColorsConfig> colours = manager.pmdColorsConfigList;

        Transform game = m_ui.ShowPanel(UIGuessMainPanel.Name).transform;
        Transform broadcast = game.Find("BroadCast");
        Assert.True(broadcast.gameObject.activeSelf);
        Assert.Contains(TextOf(broadcast, "Info"), new[] { "恭喜玩家猜中大小，获得话费X10", "恭喜玩家猜中大小，获得小狗X1" });
        broadcast.SendMessage("OnPlayEnd");
        Assert.False(broadcast.gameObject.activeSelf);

        Image[] lights = Enumerable.Range(0, 4).Select(i => game.Find("Lights/PMDeng_" + i + "/Point").GetComponent<Image>()).ToArray();
        Engine.Run(40);
        Assert.False(PaoMaDengsBegin.SharedPaoMaDengsBegin().doingPaoMaDengsBegin);
        Color Colour(int i)
        {
            return new Color(colours[i].r / 255f, colours[i].g / 255f, colours[i].b / 255f, colours[i].a / 255f);
        }
        HashSet<int> firstColours = new HashSet<int>();
        for (int frame = 0; frame < 12; frame++)
        {
            Engine.Run(1);
            int first = Enumerable.Range(0, 3).Single(i => lights[0].color == Colour(i));
            firstColours.Add(first);
            Assert.Equal(Colour((first + 1) % 3), lights[1].color);
            Assert.NotEqual(lights[0].sprite.name, lights[1].sprite.name);
        }
        Assert.Equal(2, firstColours.Count);

        Click(game, "Big");
        Click(game, "Alert/Exit/Leave");
        Click(game, "Big");
        Engine.Run(1);
        Assert.All(lights, l => Assert.Equal(Color.white, l.color));
        Assert.All(lights, l => Assert.Equal(PaoMaDeng.altasname_unflash, l.sprite.name));

        UIManager.instance.HidePanel(UIGuessMainPanel.Name);
        m_ui.ShowPanel(UIGuessMainPanel.Name);
        Assert.False(broadcast.gameObject.activeSelf);
    }

    private Transform StartBigWheel(int competitionVersion)
    {
        new GameObject("UIBigWheelManager").AddComponent<UIBigWheelManager>().init(competitionVersion);
        return m_ui.ShowPanel(UIBigWheelMainPanel.Name).transform;
    }

    private static int WheelStars(int configId)
    {
        return PlayerPrefs.GetInt("BigWheelManager." + configId);
    }

    [Fact]
    public void ABigWheelSpinUsesAFreeItemOrPaysAndItsStarsWinThePrize()
    {
        Items.AddItemTo(300, 1);
        Items.AddItemTo(801, 0);
        Items.AddItemTo(1, 20);
        Transform wheel = StartBigWheel(1);
        Assert.True(wheel.Find("Hint").gameObject.activeSelf);
        Assert.Equal("转盘券", TextOf(wheel, "Hint/Name1"));
        Assert.Equal("抽奖券", TextOf(wheel, "Hint/Name2"));
        Click(wheel, "Hint/Close");

        Click(wheel, "Start");
        Click(wheel, "Start");
        Assert.Equal(0, Items.GetItem(300).Count);
        Assert.Equal(20, Items.GetItem(1).Count);
        Engine.Run(70);
        Assert.Equal(1, WheelStars(2));

        Click(wheel, "Start");
        Assert.Equal(0, Items.GetItem(1).Count);
        Engine.Run(70);
        Assert.Equal(1, Items.GetItem(1).Count);
        Assert.Equal(0, WheelStars(2));
        Assert.True(wheel.Find("BigWin").gameObject.activeSelf);
        Assert.Equal("点券", TextOf(wheel, "BigWin/Name"));
        Click(wheel, "Start");
        Assert.Equal(BigWheelState.Wheelend, wheel.GetComponent<UIBigWheelMainPanel>().wheelState);

        Click(wheel, "BigWin/Close");
        Assert.False(wheel.Find("BigWin").gameObject.activeSelf);
        UIManager.instance.HidePanel(UIBigWheelMainPanel.Name);
        m_ui.ShowPanel(UIBigWheelMainPanel.Name);
        Assert.False(wheel.Find("Hint").gameObject.activeSelf);
    }

    [Fact]
    public void ASpinWithoutTheDiamondsBuysThemForMoneyAndSpinsOnlyWhenPaid()
    {
        Items.AddItemTo(300, 0);
        Items.AddItemTo(801, 1);
        Items.AddItemTo(1, 5);
        Transform wheel = StartBigWheel(1);

        Click(wheel, "Start");
        Assert.Equal(1, Items.GetItem(801).Count);
        Assert.Equal(5, Items.GetItem(1).Count);
        Assert.Equal(BigWheelState.Wheelstart, wheel.GetComponent<UIBigWheelMainPanel>().wheelState);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(wheel, "Start");
        Assert.Equal(5 + 30 - 10, Items.GetItem(1).Count);
        Assert.Equal(BigWheelState.Wheeling, wheel.GetComponent<UIBigWheelMainPanel>().wheelState);
    }

    [Fact]
    public void TheZjGiftUnpacksItsRoleRiderAndEquipmentOnlyWhenPaidAndThenOnlyCloses()
    {
        foreach (int id in new[] { 103, 930, 853 })
        {
            Items.AddItemTo(id, 0);
        }
        List<bool> answers = new List<bool>();

        GiftUI.Show(GiftType.ZJGift, answers.Add);
        Transform gift = Panel("GiftUI");
        Assert.Equal("立即拆开", TextOf(gift, "Buy/Label"));
        Assert.False(gift.Find("Finger").gameObject.activeSelf);
        Click(gift, "Buy");
        Assert.Equal(0, Items.GetItem(103).Count);
        Assert.NotNull(Panel("GiftUI"));

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(gift, "Buy");
        Assert.Equal("恭喜你解锁医疗兵\n获得小黄鸭\n获得救生衣\n", AlertTip());
        Assert.Null(Panel("GiftUI"));

        GiftUI.Show(GiftType.ZJGift, answers.Add);
        Assert.Equal("已领取", TextOf(gift, "Buy/Label"));
        Click(gift, "Buy");
        Assert.Equal(new[] { true, false }, answers);
        Assert.Equal(1, Items.GetItem(853).Count);
    }

    [Fact]
    public void BuyingDiamondsForMagnetsSpendsThemOnlyWhenPaidAndAListenerTakesTheAnswerInstead()
    {
        Items.AddItemTo(1, 0);
        Items.AddItemTo(20, 0);

        BuyDiamondUI.Show(7, BuyDiamondType.Type_d20_magnet4, null);
        Transform view = Panel("BuyDiamondAlertView");
        Assert.Equal("钻石不足，是否立即购买？", TextOf(view, "Info"));
        Click(view, "OK");
        Assert.Equal(0, Items.GetItem(20).Count);
        Assert.NotNull(Panel("BuyDiamondAlertView"));

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(view, "OK");
        Assert.Equal(30 - 20, Items.GetItem(1).Count);
        Assert.Equal(5, Items.GetItem(20).Count);
        Assert.Null(Panel("BuyDiamondAlertView"));

        PaymentAnswers listener = new PaymentAnswers();
        BuyDiamondUI.Show(7, BuyDiamondType.None, listener);
        Click(view, "OK");
        Click(view, "Close");
        Assert.Equal(new[] { "confirm", "cancel" }, listener.m_answers);
        Assert.Null(Panel("BuyDiamondAlertView"));
        Assert.Equal(10, Items.GetItem(1).Count);
    }

    [Fact]
    public void RedPacketsOfferAtMostThreeRewardsLeavingOutOwnedRolesAndRiders()
    {
        Items.AddItemTo(103, 1);
        Items.AddItemTo(930, 0);
        int count = 0;

        List<RedPaperItem> rewards = CallsManager.instance.getRandomRedPaperReward(0, ref count);

        Assert.Equal(4, count);
        Assert.Equal(3, rewards.Select(r => r.ID).Distinct().Count());
        Assert.DoesNotContain(rewards, r => r.rewardID == 103);
    }

    [Fact]
    public void TheSpeakSystemReadsItsLinesAndRemembersOnlyOneTimeLevelsAsVisited()
    {
        SpeakSystem speak = SpeakSystem.instance;

        Assert.Equal("前方有障碍，左右滑动躲开它！", speak.getSpeakItem(1).messeage);
        Assert.Equal("1,2", speak.getSpeakModelLevel(1).speaks);
        Assert.False(speak.isVisit(1));
        speak.visit(1);
        speak.visit(2);
        Assert.True(speak.isVisit(1));
        Assert.False(speak.isVisit(2));
    }

    [Fact]
    public void TheRandomMissionGivesXiaobaiOnceItsDistanceIsRunThenDrawsOtherMissions()
    {
        GameDataManager.Initialize();
        Items.AddItemTo(30, 0);
        LTUIInterface.instance.SetUIInterface(new RowingUIGameInterface());
        RandomMissionManager missions = new GameObject("RandomMissionManager").AddComponent<RandomMissionManager>();
        GameDataManager.setVal(G_DataType.Distance, 1200f);

        missions.Initialize();
        missions.UpdateDistance(4199f);
        Assert.Equal(RandomMissionType.Xiaobai, missions.curMissionType);
        missions.UpdateDistance(4200f);
        Assert.Equal(1, Items.GetItem(30).Count);
        Assert.Equal("获得小白", AlertTip());
        Assert.Equal(RandomMissionType.None, missions.curMissionType);

        missions.GetRandomMission();
        Assert.InRange((int)missions.curMissionType, 2, 5);
        Assert.InRange(missions.targetDistance, 1400, 1699);
        missions.UpdateDistance(missions.targetDistance);
        Assert.Equal(RandomMissionType.None, missions.curMissionType);
        missions.Initialize();
        Assert.Equal(RandomMissionType.None, missions.curMissionType);
        Assert.Equal(1, Items.GetItem(30).Count);
    }

    private class RunControl : MonoBehaviour
    {
        public int m_overCG;

        void OverCG()
        {
            m_overCG++;
        }
    }

    [Fact]
    public void SkippingTheOpeningCgTellsTheRunsControl()
    {
        LTUIInterface.instance.SetUIInterface(new RowingUIGameInterface());
        RunControl control = new GameObject("Control").AddComponent<RunControl>();

        m_ui.ShowPanel("SkipCGPanel");
        Click(Panel("SkipCGPanel"), "Skip");

        Assert.Equal(1, control.m_overCG);
    }

    [Fact]
    public void TheTutorialPanelShowsOneGestureHintAtATimeAndItsTip()
    {
        TutorialUI tutorial = m_ui.ShowPanel("TutorialPanel").GetComponent<TutorialUI>();
        string[] hints = { "Left", "Right", "Up", "Down", "Rider", "Dark" };
        string[] Shown()
        {
            return hints.Where(h => tutorial.transform.Find(h).gameObject.activeSelf).ToArray();
        }

        Assert.Empty(Shown());
        tutorial.ShowWithDuration(Gesture.Left);
        Assert.Equal(new[] { "Left" }, Shown());
        tutorial.ShowWithDuration(Gesture.Slingshot_1);
        Assert.Equal(new[] { "Down" }, Shown());
        tutorial.ShowWithDuration(Gesture.River);
        Assert.Equal(new[] { "Rider" }, Shown());
        tutorial.ShowWithDuration(Gesture.Click);
        Assert.Empty(Shown());
        tutorial.ShowTip("向左滑动躲开障碍", 2f);
        Assert.Equal("向左滑动躲开障碍", TextOf(tutorial.transform, "Content"));
    }

    [Fact]
    public void TheAchievementListGetsItsColliderAndAReleasePastEitherEndSetsItsTargetBackInside()
    {
        AchievementList list = new GameObject("AchievementList").AddComponent<AchievementList>();
        list.StartCoroutine(list.generalCollider(1000f));
        Assert.NotNull(list.GetComponent<BoxCollider>());

        list.SendMessage("OnDrag", new Vector2(0f, 300f));
        Assert.Equal(300f, list.targetPos.y);
        list.transform.localPosition = new Vector3(0f, 300f, 0f);
        list.SendMessage("OnPress", false);
        Assert.Equal(1000f - 680f - 180f, list.targetPos.y);
        list.transform.localPosition = new Vector3(0f, -50f, 0f);
        list.SendMessage("OnPress", false);
        Assert.Equal(0f, list.targetPos.y);
    }

    [Fact]
    public void TheStartHoldsTheMiniGamesManagersAndTheRandomMissionsAcrossTheSceneLoad()
    {
        Program.RegisterScenes();
        Engine.LoadScene(0);
        Engine.Run(1);
        Engine.LoadScene(1);

        Assert.True(RandomMissionManager.instance != null);
        Assert.True(GuessTheSizeAudioManager.instance != null);
        Assert.True(UIBigWheelManager.instance != null);
        Assert.Equal(3, UIGuessManager.instance.guessConfigList.Count);
        Assert.Equal(100f, UIGuessManager.instance.allchance);
    }
}
