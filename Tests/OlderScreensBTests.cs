/*
 * Tests for the activity introductions, the fish market and catch list, the gift box and the
 * diamond-shortfall prompt. Each test starts a fresh process and program, sets items or stored
 * preferences, opens a panel, clicks its children and checks item counts, fish weights, callbacks
 * and panel text. Money-priced actions are checked both before and after
 * `AnswerPaidForTest(true)`.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OlderScreensBTests : GameTest
{
    public OlderScreensBTests()
    {
        NewProcess();
        StartProgram();
    }

    [Fact]
    public void TheShootingIntroductionHasNoStartAndTheFishIntroductionCallsBackOnClose()
    {
        // The shooting introduction's Start does nothing: the panel stays open after the click.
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
        // The stored preference gives fish 1201 a held weight of 2.0, which the carp's name line
        // then shows.
        PlayerPrefs.SetFloat("fish_weigh_1201", 2f);

        UIFish.Show();
        Transform market = Panel("UIFish");
        Transform carp = market.Find("List").GetComponentsInChildren<UIButtonFish>().Select(b => b.transform).First(b => TextOf(b, "Name").StartsWith("鲤鱼"));
        int price = FishManager.instance.getFishConfigByItemID(1201).getCurrentPrice();
        // The current price is only checked to lie between 30 and 49, so the later counts are
        // written in terms of `price`.
        Assert.InRange(price, 30, 49);
        Assert.Equal(price.ToString(), TextOf(carp, "Price"));
        Assert.Equal("鲤鱼 2.0斤", TextOf(carp, "Name"));
        Assert.Equal(2, market.Find("List").GetComponentsInChildren<UIButtonFish>().Length);

        Click(carp, "Buy");
        Transform trade = Panel("UIFishBuySell");
        Assert.Equal("买入5斤", TextOf(trade, "Count5/Label"));
        Click(trade, "Count5");
        // Buying 5 takes 5 × price and raises the weight from 2.0 to 7.0.
        Assert.Equal(1000 - 5 * price, Items.GetItem(2).Count);
        Assert.Equal("鲤鱼 7.0斤", TextOf(carp, "Name"));
        Assert.Equal("鲤鱼 存有7.0斤", TextOf(trade, "Name"));

        Click(carp, "Sell");
        Assert.Equal("卖出10斤", TextOf(trade, "Count10/Label"));
        Click(trade, "Count10");
        // Selling 10 with only 7 held is refused with an alert.
        Assert.Equal("鱼不够了", AlertTip());
        Click(trade, "All");
        // Selling all 7 adds 7 × price. Net of the earlier buy, item 2 ends at 1000 − 5 × price +
        // 7 × price = 1000 + 2 × price.
        Assert.Equal(1000 + 2 * price, Items.GetItem(2).Count);
        Assert.Equal("鲤鱼 0.0斤", TextOf(carp, "Name"));
    }

    [Fact]
    public void BuyingFishWithoutTheCoinsAsksForMoneyAndBuysOnlyWhenPaid()
    {
        Items.AddItemTo(2, 5);
        // The stored price is fixed at 10 so that the paid result is exact.
        PlayerPrefs.SetInt("fish_price_1200", 10);
        UIFishBuySell.Show(1200, TypeFishBuySell.Buy);
        Transform trade = Panel("UIFishBuySell");

        Click(trade, "Count1");
        Assert.Equal(5, Items.GetItem(2).Count);
        Assert.Equal(0f, FishManager.instance.getFishConfigByItemID(1200).weight);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(trade, "Count1");
        // Once paid, 1000 of item 2 is added and 10 taken for one unit, so 5 + 1000 − 10 = 995,
        // and the weight becomes 1.
        Assert.Equal(1005 - 10, Items.GetItem(2).Count);
        Assert.Equal(1f, FishManager.instance.getFishConfigByItemID(1200).weight);
    }

    [Fact]
    public void TheCatchListGroupsTheCaughtFishAndOpensAGroupOnItsButton()
    {
        // The catch data is cleared first, so only the three catches added here are grouped.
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
        Transform other = groups.Select(g => g.transform).First(g => g != carp);
        Engine.Run(1);
        // After one frame the carp group sits 80 units below the other group.
        Assert.Equal(other.localPosition.y - 80f, carp.localPosition.y);

        Click(carp, "Drop");
        Engine.Run(60);
        Assert.InRange(carp.Find("Items").localScale.y, 0.99f, 1f);
        // Opened, the list height is 240, which the expected value writes as 80 × 2 + 40 × 2.
        Assert.Equal(80f * 2 + 40f * 2, ((RectTransform)list.Find("Content")).sizeDelta.y);
    }

    [Fact]
    public void TheZjGiftUnpacksItsRoleRiderAndEquipmentOnlyWhenPaidAndThenOnlyCloses()
    {
        foreach (int id in new[] { 103, 930, 853 })
        {
            // The three items the gift grants start at count 0.
            Items.AddItemTo(id, 0);
        }
        List<bool> answers = new List<bool>();

        GiftUI.Show(GiftType.ZJGift, answers.Add);
        Transform gift = Panel("GiftUI");
        Assert.Equal("立即拆开", TextOf(gift, "Buy/Label"));
        Assert.False(gift.Find("Finger").gameObject.activeSelf);
        // Unpaid, Buy grants nothing, runs no callback and leaves the panel open.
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
        // The callback received true from the paid purchase and false from the click on an already
        // collected gift; item 853 is not granted twice.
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
        // Unpaid, OK grants nothing and leaves the prompt open.
        Click(view, "OK");
        Assert.Equal(0, Items.GetItem(20).Count);
        Assert.NotNull(Panel("BuyDiamondAlertView"));

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(view, "OK");
        // Once paid, item 1 ends at 10 after 20 of the 30 added are spent, and 5 of item 20 are
        // granted.
        Assert.Equal(30 - 20, Items.GetItem(1).Count);
        Assert.Equal(5, Items.GetItem(20).Count);
        Assert.Null(Panel("BuyDiamondAlertView"));

        PaymentAnswers listener = new PaymentAnswers();
        // With a listener, OK and Close are passed on as answers; item 1 stays at 10.
        BuyDiamondUI.Show(7, BuyDiamondType.None, listener);
        Click(view, "OK");
        Click(view, "Close");
        Assert.Equal(new[] { "confirm", "cancel" }, listener.m_answers);
        Assert.Null(Panel("BuyDiamondAlertView"));
        Assert.Equal(10, Items.GetItem(1).Count);
    }
}
