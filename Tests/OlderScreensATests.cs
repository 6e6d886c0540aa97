/*
 * Tests for the older dress-up screens, driven through their panels: each test sets item counts
 * and levels, opens a screen, clicks named children and checks item counts, levels, manager state
 * and panel text. The constructor records the count and level of every item in the wardrobe list
 * and sets each to zero, so every test starts with none of them owned. Dispose resets the engine
 * first and then writes the recorded values back. Money-priced buttons are clicked twice: once
 * before and once after `PaymentManager.instance.AnswerPaidForTest(true)`, which shows that
 * nothing is granted until billing answers paid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The older (dress-up) screens of 008_part: the wardrobe of hats, backpacks, equipment, pets and
/// companions, the multi-level VIP, the older shop and the in-game role upgrade, and the small
/// buy, name, help and toy screens.
/// </summary>
public class OlderScreensATests : GameTest, IDisposable
{
    /// <summary>
    /// Item ids whose count and level the constructor records and zeroes and Dispose restores; an
    /// id used by a test but left out of this list keeps whatever value the test leaves behind.
    /// </summary>
    private static readonly int[] s_wardrobe = { 1, 2, 31, 32, 40, 100, 101, 102, 103, 120, 121, 122, 201, 202, 203, 204, 401, 402, 501, 502, 601, 803, 851, 853, 930, 1140, 1300, 1401, 1402 };

    /// <summary>
    /// Maps each wardrobe item id to its count (index 0) and level (index 1) as they were before
    /// the test.
    /// </summary>
    private readonly Dictionary<int, int[]> m_held = new Dictionary<int, int[]>();

    /// <summary>
    /// The program started, with the model preview shown; nothing of the wardrobe owned.
    /// </summary>
    public OlderScreensATests()
    {
        // The process and program are started before any item is read, and the model preview is
        // shown so the screens that draw on it have it open.
        NewProcess();
        StartProgram();
        UIModelShow.Show();
        foreach (int id in s_wardrobe)
        {
            // The values are read before `Hold` zeroes them, so Dispose can restore the state the
            // other tests had.
            m_held[id] = new[] { Items.GetItem(id).Count, Items.GetItem(id).Level };
            Hold(id, 0);
        }
    }

    /// <summary>
    /// The items these tests set are given back as the other tests found them.
    /// </summary>
    void IDisposable.Dispose()
    {
        // The engine is reset before the items are restored, so frames left pending by the test
        // cannot change the restored values.
        Engine.Reset();
        foreach (KeyValuePair<int, int[]> held in m_held)
        {
            // Restores both count and level through the same `Hold` path the tests use.
            Hold(held.Key, held.Value[0], held.Value[1]);
        }
        // Calls the inherited Dispose; the simple name cannot reach this explicit interface
        // implementation, so this does not recurse.
        Dispose();
    }

    /// <summary>
    /// Sets an item to an exact count and then to an exact level. The level defaults to 0, so
    /// `Hold(id, n)` also clears any level an earlier step gave the item.
    /// </summary>
    private static void Hold(int itemId, int count, int level = 0)
    {
        Items.AddItemTo(itemId, count);
        Items.UpgradeItemTo(itemId, level);
    }

    /// <summary>
    /// `Find` returns null for a wrong path, so a misspelt path fails with an exception instead of
    /// reading as hidden.
    /// </summary>
    private static bool Shown(Transform root, string path)
    {
        return root.Find(path).gameObject.activeSelf;
    }

    [Fact]
    public void AHatIsUnlockedWithCoinsWornAndUpgradedButItsQuickUpgradeWaitsForPayment()
    {
        // Item 2 starts at 1000. Unlocking takes 300 (1000 → 700), and one upgrade takes 200 more
        // (700 → 500).
        Hold(2, 1000);

        UIHat.Show();
        Transform hat = Panel("UIHat");
        Assert.Equal(new[] { "草帽", "遮阳的草帽" }, new[] { TextOf(hat, "Name"), TextOf(hat, "Unlock/Info") });
        Assert.True(Shown(hat, "Unlock"));
        Assert.False(Shown(hat, "Upgrade"));

        // Unlocking also equips the hat: `getCurHatItemID` is 401 right after it, and the Carry
        // button stays hidden.
        Click(hat, "Unlock/UnlockButton");
        Assert.Equal(700, Items.GetItem(2).Count);
        Assert.Equal(1, Items.GetItem(401).Level);
        Assert.Equal(401, HatManager.instance.getCurHatItemID());
        Assert.False(Shown(hat, "Unlock"));
        Assert.Equal(new[] { "金币加成:", "+5%", "+10%" }, new[] { TextOf(hat, "Upgrade/Name0"), TextOf(hat, "Upgrade/Value0"), TextOf(hat, "Upgrade/Next0") });
        Assert.False(Shown(hat, "Carry"));

        Click(hat, "Upgrade/UpgradeButton");
        // The quick upgrade is clicked with no paid answer, so only the coin upgrade counts: level
        // 401 goes 1 → 2 once, and item 2 ends at 500.
        Click(hat, "Upgrade/QuickUpgradeButton");
        Assert.Equal(500, Items.GetItem(2).Count);
        Assert.Equal(2, Items.GetItem(401).Level);
        Assert.Equal("+10%", TextOf(hat, "Upgrade/Value0"));
    }

    [Fact]
    public void TheHatBarListsTheHatsAndTheGiftBoxUntilTheBoxIsOwned()
    {
        Hold(2, 1000);
        // Hat 402 is owned at level 1 and set as the current hat before the screen opens, so the
        // bar's Off and Equiped markers reflect that state.
        Hold(402, 1, 1);
        HatManager.instance.setCurHatItemID(402);

        UIHat.Show();
        Transform hat = Panel("UIHat");
        Transform bar = hat.Find("Bottom");
        Assert.Equal(3, bar.childCount);
        Assert.Equal(new[] { false, true, true }, Enumerable.Range(0, 3).Select(i => bar.GetChild(i).Find("Off").gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => bar.GetChild(i).Find("Equiped").gameObject.activeSelf));

        // Paging with Previous from the bar's button reaches the gift-box slot, whose grade image
        // is disabled, and then a hat that shows no Carry button.
        Click(bar, "Button");
        Click(hat, "Previous");
        Assert.Equal("珍宝箱", TextOf(hat, "Name"));
        Assert.False(hat.Find("Grade").GetComponent<Image>().enabled);
        Click(hat, "Previous");
        Assert.Equal("礼帽", TextOf(hat, "Name"));
        Assert.False(Shown(hat, "Carry"));

        bar.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("草帽", TextOf(hat, "Name"));
        // Items 103, 930 and 853 are granted, the same three the gift box hands out in the gift
        // tests. After one frame the bar drops from 3 children to 2, and paging with Next twice
        // lands back on the first hat.
        Hold(103, 1);
        Hold(930, 1);
        Hold(853, 1);
        Click(hat, "Next");
        Click(hat, "Next");
        Assert.Equal("草帽", TextOf(hat, "Name"));
        Engine.Run(1);
        Assert.Equal(2, bar.childCount);
    }

    [Fact]
    public void TheOutfitSetShowsTheMissingPiecesAndBuysThemTogether()
    {
        // Item 1 starts at 100 and item 501 is already owned. The set is shown with NotBuy marked
        // on pieces 0 and 2 only, and Buy takes 35 (100 → 65) for the missing pieces.
        Hold(1, 100);
        Hold(501, 1, 1);

        UIHat.Show();
        Transform set = Panel("UIHat").Find("Collocation");
        Assert.True(set.gameObject.activeSelf);
        Assert.Equal("夏日套装", TextOf(set, "Name"));
        Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(i => Shown(set, "Item" + i + "/NotBuy")));

        Click(set, "Buy");

        Assert.Equal(65, Items.GetItem(1).Count);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 401, 501, 851 }.Select(id => Items.GetItem(id).Level));
        // Once every piece of the set is owned, the set panel hides itself.
        Assert.False(set.gameObject.activeSelf);
    }

    [Fact]
    public void ABackpackIsUnlockedWithDiamondsCarriedAndUpgradedToItsLastLevel()
    {
        // Item 1 starts at 100. The unlock price label shows X20 (100 → 80), and each upgrade
        // shows X10.
        Hold(1, 100);

        UIBackpack.Show();
        Transform pack = Panel("UIBackpack");
        Assert.Equal(new[] { "小书包", "解 锁", "X20" }, new[] { TextOf(pack, "Name"), TextOf(pack, "UnlockButton/Label"), TextOf(pack, "UnlockButton/Price") });
        Assert.False(Shown(pack, "UpgradeButton"));

        Click(pack, "UnlockButton");
        Assert.Equal(80, Items.GetItem(1).Count);
        Assert.Equal(501, BackpackManager.instance.getCurBackpackItemID());
        Assert.Equal(1, GameDataManager.getVali(G_DataType.BACKPACK, false));
        Assert.Equal(new[] { "升 级", "X10" }, new[] { TextOf(pack, "UpgradeButton/Label"), TextOf(pack, "UpgradeButton/Price") });
        Assert.Equal("金币加成:+10%", TextOf(pack, "Upgrade/Next/Value0"));

        // The quick upgrade is clicked unpaid, so it does nothing. Of the three upgrade clicks,
        // two succeed (80 → 60, level 1 → 3), and the third finds the last level reached and
        // charges nothing.
        Click(pack, "QuickUpgradeButton");
        Click(pack, "UpgradeButton");
        Click(pack, "UpgradeButton");
        Click(pack, "UpgradeButton");

        Assert.Equal(60, Items.GetItem(1).Count);
        Assert.Equal(3, Items.GetItem(501).Level);
        // At level 3 the current stars show 3, the Max block replaces Next, and the unlock
        // button's label changes.
        Assert.Equal(3, pack.Find("Upgrade/Current/Stars").GetComponent<UILevelStar>().GetBloodNumber());
        Assert.True(Shown(pack, "Upgrade/Max"));
        Assert.False(Shown(pack, "Upgrade/Next"));
        Assert.Equal("已满级", TextOf(pack, "UnlockButton/Label"));
    }

    [Fact]
    public void AnOwnedBackpackIsCarriedAndTheGiftBoxSlotSellsTheBoxAfterTheTreasureBoxOpens()
    {
        // Both backpacks are owned at level 1, so the first page offers Carry. Clicking it makes
        // 501 the current backpack and hides the button.
        Hold(501, 1, 1);
        Hold(502, 1, 1);

        UIBackpack.Show();
        Transform pack = Panel("UIBackpack");
        Assert.True(Shown(pack, "Carry"));
        Click(pack, "Carry");
        Assert.False(Shown(pack, "Carry"));
        Assert.Equal(501, BackpackManager.instance.getCurBackpackItemID());

        Click(pack, "Previous");
        // Ten frames are run after paging to the gift-box slot before its unlock label is read.
        Engine.Run(10);
        Assert.Equal("免费开启", TextOf(pack, "UnlockButton/Label"));
        Assert.Equal("珍宝箱", TextOf(pack, "Name"));
        Assert.False(Shown(pack, "Upgrade"));
        Assert.False(Shown(pack, "Carry"));
        Click(pack, "UnlockButton");
        Assert.True(Shown(Panel(UIModelShow.c_name), "Treasure"));
        // The treasure animation on the model preview lasts under 70 frames. When it ends, the
        // preview's Treasure child is hidden and the gift panel is open.
        Engine.Run(70);
        Assert.False(Shown(Panel(UIModelShow.c_name), "Treasure"));
        Transform gift = Panel("GiftUI");
        Assert.Equal("立即拆开", TextOf(gift, "Buy/Label"));

        // The first Buy, with no paid answer, leaves the gift panel open; the paid one closes it
        // and reports the three unlocks in one alert.
        Click(gift, "Buy");
        Assert.NotNull(Panel("GiftUI"));
        PaymentManager.instance.AnswerPaidForTest(true);
        Click(gift, "Buy");
        Assert.Null(Panel("GiftUI"));
        Assert.Equal("恭喜你解锁医疗兵\n获得小黄鸭\n获得救生衣\n", AlertTip());
        // Paging away and back redraws the page. Only 2 page points are then active, and the
        // upgrade button is shown.
        Click(pack, "Next");
        Click(pack, "Previous");
        Assert.True(Shown(pack, "UpgradeButton"));
        Assert.Equal(2, Enumerable.Range(0, pack.Find("Points").childCount).Count(i => pack.Find("Points").GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void EquipmentIsUnlockedEquippedAndUpgradedAndPagesOnToTheGiftBox()
    {
        // Item 2 starts at 2000. Unlocking costs 500 and one upgrade costs 300, leaving 1200 with
        // item 851 at level 2.
        Hold(2, 2000);

        EquipmentUI.Show(1);
        Transform page = Panel("EquipmentUI");
        Assert.Equal(new[] { "护目镜", "X500" }, new[] { TextOf(page, "Name"), TextOf(page, "UnlockButton/Price") });

        Click(page, "UnlockButton");
        Assert.True(Shown(page, "Equip"));
        Click(page, "Equip");
        Click(page, "UpgradeButton");
        Assert.Equal(1200, Items.GetItem(2).Count);
        Assert.Equal(2, Items.GetItem(851).Level);
        Assert.Equal(851, EquipmentManage.instance.getCurEquipmentItemID());
        // Equipping records the choice both in the manager (851) and in `GameDataManager` under
        // `EQUIPMENTID` (value 1).
        Assert.Equal(1, GameDataManager.getVali(G_DataType.EQUIPMENTID, false));
        Assert.False(Shown(page, "Equip"));
        Assert.Equal(2, page.Find("Stars").GetComponent<UILevelStar>().GetBloodNumber());

        Click(page, "Next");
        Assert.Equal(new[] { "救生衣", "6元" }, new[] { TextOf(page, "Name"), TextOf(page, "UnlockButton/Price") });
        // The next piece is priced in money, so clicking unlock without a paid answer leaves item
        // 853 at count 0.
        Click(page, "UnlockButton");
        Assert.Equal(0, Items.GetItem(853).Count);
        Click(page, "Next");
        Assert.Equal("珍宝箱", TextOf(page, "Name"));
    }

    [Fact]
    public void APetOfTheOlderPetListIsUnlockedTakenIntoRunsAndUpgraded()
    {
        Hold(2, 1000);
        // Item 32 is held at level 3 so that, after paging with Next, its page shows the max-level
        // label on the upgrade button.
        Hold(32, 1, 3);

        UIPet.Show(1);
        Transform page = Panel("UIPet");
        Assert.Equal(new[] { "小狗", "X400" }, new[] { TextOf(page, "Name"), TextOf(page, "UnlockButton/Price") });
        Click(page, "UnlockButton");
        Click(page, "Equip");
        Click(page, "UpgradeButton");

        // Unlocking takes 400 and one upgrade takes 200 (1000 → 400). Equip makes 31 the pet
        // returned by `getCurrentPetId`.
        Assert.Equal(400, Items.GetItem(2).Count);
        Assert.Equal(2, Items.GetItem(31).Level);
        Assert.Equal(31, GameDataManager.getCurrentPetId());
        Click(page, "Next");
        Assert.Equal(new[] { "小猫", "已满级" }, new[] { TextOf(page, "Name"), TextOf(page, "UpgradeButton/Label") });
    }

    [Fact]
    public void TheCompanionScreenOfARunUnlocksAndUpgradesAndCallsTheRunBackOnClose()
    {
        Hold(2, 600);
        Hold(1, 10);
        int closed = 0;

        // The companion screen is opened with a close callback that counts calls, so the test can
        // check the screen calls it exactly once.
        UICompanionUpgrade.Show(1, false, () => closed++);
        Transform page = Panel("UICompanionUpgrade");
        Assert.False(Shown(page, "Other"));
        Assert.Equal(new[] { "企鹅", "X500" }, new[] { TextOf(page, "Name"), TextOf(page, "UnlockButton/Price") });
        Assert.False(Shown(page, "UpgradeButton"));

        Click(page, "UnlockButton");
        Click(page, "UpgradeButton");
        Click(page, "QuickUpgradeButton");
        // Item 2 goes 600 → 100 after the 500 unlock. Between them, the upgrade and quick upgrade
        // clicks take 5 of item 1 (10 → 5) and raise item 1401 one level, to 2.
        Assert.Equal(new[] { 100, 5 }, new[] { Items.GetItem(2).Count, Items.GetItem(1).Count });
        Assert.Equal(2, Items.GetItem(1401).Level);
        Assert.Equal(new[] { "金币加成", "+10%", "+15%" }, new[] { TextOf(page, "Upgrade/Current0/Name"), TextOf(page, "Upgrade/Current0/Value"), TextOf(page, "Upgrade/Next0/Value") });
        Assert.Equal(3, page.Find("Stars/Next").GetComponent<UILevelStar>().GetBloodNumber());

        Click(page, "Previous");
        Assert.Equal("海豚", TextOf(page, "Name"));
        // Close both runs the callback and removes the panel.
        Click(page, "Close");
        Assert.Equal(1, closed);
        Assert.Null(Panel("UICompanionUpgrade"));
    }

    [Fact]
    public void TheVipScreenOffersTierOneForMoneyWhichBillingRefusesUnlessPaid()
    {
        // Item 1 is zeroed and item 100 is held at level 0, so the screen offers tier one for
        // money.
        Hold(1, 0);
        Hold(100, 1, 0);

        UIVIP.Show();
        Transform vip = Panel("UIVIP");
        Assert.Equal(new[] { "白银VIP", "金币加成:+10%\n得分加成:+10%" }, new[] { TextOf(vip, "VipName"), TextOf(vip, "Addition") });
        Assert.Equal(new[] { "X20", "X500" }, new[] { TextOf(vip, "Rewards/Reward0/Num"), TextOf(vip, "Rewards/Reward1/Num") });
        Assert.False(Shown(vip, "Rewards/Reward2"));
        // The timer text is only checked against a pattern: hours 04 to 06, followed by 59:59.
        Assert.Matches("^0[4-6]:59:59$", TextOf(vip, "Timer"));
        Assert.Equal(new[] { "开通VIP", "10元" }, new[] { TextOf(vip, "ButtonOne/Label"), TextOf(vip, "ButtonOne/Price") });

        // Unpaid, the tier button changes neither the VIP level nor item 1.
        Click(vip, "ButtonOne");
        Assert.Equal(new[] { 0, 0 }, new[] { VIPManager.getVipLevel(), Items.GetItem(1).Count });

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(vip, "ButtonOne");
        // Once paid, the tier is granted (level 1) and its first reward is added (item 1 0 → 20).
        // Item 100 is raised to level 1, today's collection for tier 1 is marked, and the screen
        // moves on to the next tier's name.
        Assert.Equal(new[] { 1, 20, 1 }, new[] { VIPManager.getVipLevel(), Items.GetItem(1).Count, Items.GetItem(100).Level });
        Assert.True(VIPManager.isTodayHasCollected(1));
        Assert.Equal("黄金VIP", TextOf(vip, "VipName"));
    }

    [Fact]
    public void AVipCollectsTheDailyRewardOnceADayAndIsThenOfferedTheNextTier()
    {
        Hold(1, 0);
        Hold(2, 0);
        // Holding one of item 803 makes the player a tier-one VIP, so the button offers the daily
        // collection.
        Hold(803, 1);

        UIVIP.Show();
        Transform vip = Panel("UIVIP");
        Assert.Equal(new[] { "白银VIP", "领 取" }, new[] { TextOf(vip, "VipName"), TextOf(vip, "ButtonOne/Label") });
        Click(vip, "ButtonOne");
        // A frame is run before the rewards and the alert listing them are read.
        Engine.Run(1);

        Assert.Equal(new[] { 20, 500 }, new[] { Items.GetItem(1).Count, Items.GetItem(2).Count });
        Assert.Equal("点券X20\n金币X500\n", AlertTip());
        Assert.Equal(new[] { "黄金VIP", "升级VIP" }, new[] { TextOf(vip, "VipName"), TextOf(vip, "ButtonOne/Label") });
        // The button now offers the next tier for money. Clicked unpaid, it leaves the VIP level
        // at 1.
        Click(vip, "ButtonOne");
        Assert.Equal(1, VIPManager.getVipLevel());

        Hold(803, 3);
        // The screen is shown again after each state change (the tier raised through item 803,
        // then tier 3 marked as collected) so it redraws from that state.
        UIVIP.Show();
        VIPManager.setTodayHasCollected(3, true);
        UIVIP.Show();
        Assert.Equal(new[] { "钻石VIP", "已领取" }, new[] { TextOf(vip, "VipName"), TextOf(vip, "ButtonOne/Label") });
        // A reward already collected today only raises an alert; item 1 stays at 20.
        Click(vip, "ButtonOne");
        Assert.Equal("今日奖励已领取!", AlertTip());
        Assert.Equal(20, Items.GetItem(1).Count);
    }

    /// <summary>
    /// Returns the first active row whose Price text equals the given text. `First` throws when
    /// there is no such row.
    /// </summary>
    private static Transform Row(Transform list, string priceText)
    {
        return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i))
            .First(r => r.gameObject.activeSelf && r.Find("Price").GetComponent<Text>().text == priceText);
    }

    [Fact]
    public void TheShopSellsItsPacksOnlyWhenBillingAnswersPaid()
    {
        StoreUI.Show();
        Transform shop = Panel("StorePanel");
        Transform rows = shop.Find("Items/Content");
        Assert.Equal(new[] { "1000金币", "60钻石", "200钻石" }, Enumerable.Range(0, 3).Select(i => TextOf(rows.GetChild(i), "Name")));
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Shown(rows.GetChild(i), "Discount")));

        // Unpaid, buying the first pack adds nothing to item 2 and raises no alert.
        Click(rows.GetChild(0), "Buy");
        Assert.Equal(0, Items.GetItem(2).Count);
        Assert.Null(AlertTip());

        PaymentManager.instance.AnswerPaidForTest(true);
        // With a paid answer, the third row adds 200 of item 1 and confirms the purchase in an
        // alert.
        Click(rows.GetChild(2), "Buy");
        Assert.Equal(200, Items.GetItem(1).Count);
        Assert.Equal("恭喜您成功购买200点券", AlertTip());
    }

    [Fact]
    public void TheShopsGiftTabListsTheGiftsLeftAndAPaidPennyGiftIsDelivered()
    {
        // Holding item 1140 changes what the gift tab offers; its counter then reads 3.
        Hold(1140, 1);

        StoreUI.Show();
        Transform shop = Panel("StorePanel");
        Click(shop, "GiftTab");
        Assert.Equal(Vector3.one, shop.Find("Gifts").localScale);
        Assert.Equal("3", TextOf(shop, "GiftTab/Count/Text"));
        Assert.True(Shown(shop, "PennyGift"));

        Click(Row(shop.Find("Gifts/Content"), "1元"), "Buy");
        Assert.Equal(0, Items.GetItem(121).Count);
        PaymentManager.instance.AnswerPaidForTest(true);
        // The paid purchase of the 1元 gift grants item 121 plus 1000 of item 2 and 20 of item 1,
        // and hides the PennyGift shortcut.
        Click(Row(shop.Find("Gifts/Content"), "1元"), "Buy");

        Assert.Equal(new[] { 1, 1000, 20 }, new[] { Items.GetItem(121).Count, Items.GetItem(2).Count, Items.GetItem(1).Count });
        Assert.False(Shown(shop, "PennyGift"));
        // Buying the same gift again only raises an alert; item 121 stays at 1.
        Click(Row(shop.Find("Gifts/Content"), "1元"), "Buy");
        Assert.Equal("已购买", AlertTip());
        Assert.Equal(1, Items.GetItem(121).Count);
    }

    [Fact]
    public void ThePennyGiftOpensFromTheShopAndItsMoneyPriceIsRefusedByBilling()
    {
        StoreUI.Show();
        Click(Panel("StorePanel"), "PennyGift");
        Transform penny = Panel("YPennyGiftPanel");
        Assert.Equal(new[] { "立即购买", "1元" }, new[] { TextOf(penny, "Buy/Label"), TextOf(penny, "Buy/Price") });

        // Unpaid, Buy leaves item 121 at 0 and keeps the Buy button shown instead of Bought.
        Click(penny, "Buy");
        Assert.Equal(0, Items.GetItem(121).Count);
        Assert.True(Shown(penny, "Buy"));
        Assert.False(Shown(penny, "Bought"));

        // Once item 121 is held, Buy is refused with an alert instead of a charge.
        Hold(121, 1);
        Click(penny, "Buy");
        Assert.Equal("已拥有小额礼包", AlertTip());
        Click(penny, "Close");
        Assert.Null(UIManager.instance.GetPanel("YPennyGiftPanel"));
    }

    [Fact]
    public void TheInGameUpgradeRaisesTheRoleWithCoinsAndGuidesToTheCloseButton()
    {
        Hold(2, 250);
        // Item 2 starts at 250 and item 100 is held at level 1. The upgrade costs 200, so one
        // upgrade leaves 50, which is too little for a second.
        Hold(100, 1, 1);

        UpgradeInGame.Show(100, true);
        Transform page = Panel("UpgradeInGame");
        Assert.Equal(new[] { "升 级", "X200", "一键满级", "12元" }, new[] { TextOf(page, "UpgradeButton/Label"), TextOf(page, "UpgradeButton/Price"), TextOf(page, "QuickUpgradeButton/Label"), TextOf(page, "QuickUpgradeButton/Price") });
        Assert.Equal("金币加成:+10%,得分加成:+10%", TextOf(page, "Property0"));
        // The guide's finger starts under the upgrade button and is checked again after the
        // upgrade, when it has moved under Close.
        Transform hand = page.Find("Guide").GetComponent<GuidManager>().spFinger.transform;
        Assert.Same(page.Find("UpgradeButton"), hand.parent);

        Click(page, "UpgradeButton");
        // The quick upgrade, priced at 12元, is clicked unpaid and changes nothing. The current
        // stars show 2 and the next stars show 3.
        Click(page, "QuickUpgradeButton");
        Assert.Equal(new[] { 50, 2 }, new[] { Items.GetItem(2).Count, Items.GetItem(100).Level });
        Assert.Equal(new[] { 2, 3 }, new[] { "Stars", "Next/Stars" }.Select(p => page.Find(p).GetComponent<UILevelStar>().GetBloodNumber()));
        Assert.Same(page.Find("Close"), hand.parent);

        // With only 50 left, a further upgrade leaves item 100 at level 2.
        Click(page, "UpgradeButton");
        Assert.Equal(2, Items.GetItem(100).Level);
        Click(page, "Close");
        Assert.Null(Panel("UpgradeInGame"));
    }

    [Fact]
    public void TheAllRolesOfferStaysOpenWhenBillingRefuses()
    {
        UIBuyAllStar.Show();
        // Unpaid, Buy leaves the offer open and item 101 at 0.
        Click(Panel("UIBuyAllStar"), "Buy");
        Assert.NotNull(Panel("UIBuyAllStar"));
        Assert.Equal(0, Items.GetItem(101).Count);

        Click(Panel("UIBuyAllStar"), "Close");
        Assert.Null(Panel("UIBuyAllStar"));
    }

    [Fact]
    public void AnEmptyNickNameIsRefusedANameTheServerCannotTakeLeavesTheScreenOpenAndTheBoardThenOpensWithoutTheServersList()
    {
        // Static state is set so that opening the board behaves as a first visit with no stored
        // nickname, which opens the name screen first.
        UIRank.s_isFirstTime = true;
        UIRank.s_stringName = "";

        UIRank.Show();
        Transform name = Panel(UIChangeName.c_name);
        Click(name, "Get");
        Assert.Equal("昵称不能为空!", AlertTip());

        name.Find("Input").GetComponent<InputField>().text = "小明";
        // The server cannot take the name, so the screen stays open and `s_stringName` stays
        // empty.
        Click(name, "Get");
        Assert.NotNull(Panel(UIChangeName.c_name));
        Assert.Equal("", UIRank.s_stringName);
        // Closing the name screen clears `s_isFirstTime`, so the next Show goes to the board
        // instead.
        Click(name, "Close");
        Assert.False(UIRank.s_isFirstTime);
        Assert.Null(Panel(UIChangeName.c_name));

        UIRank.Show();
        // The board reports it cannot connect and keeps its List hidden; its ChangeName button
        // still opens the name screen.
        Assert.Equal("排行榜暂时无法连接", AlertTip());
        Assert.False(IsShown("UIRank", "List"));
        Click("UIRank", "ChangeName");
        Assert.NotNull(Panel(UIChangeName.c_name));
    }

    [Fact]
    public void TheToyExchangeShowsTheCardsHeldAndTheHelpShowsTheCarriersText()
    {
        // Item 201 is held 3 times and item 204 once; the first and fourth card counters show
        // those values and the others show 0.
        Hold(201, 3);
        Hold(204, 1);

        Transform toys = UIManager.instance.ShowPanel("ToyExchangePanel").transform;
        Assert.Equal(new[] { "3", "0", "0", "1", "0" }, new[] { "Card1", "Card2", "Card3", "Card4", "Coupon30" }.Select(p => TextOf(toys, p)));
        Assert.False(Shown(toys, "ExchangeLabel"));
        Assert.True(Shown(toys, "Exchange/Label"));
        Click(toys, "Exchange");
        Click(toys, "Close");
        Assert.Null(Panel("ToyExchangePanel"));

        UIHelp.Show();
        // A frame is run before the help text is read; the test expects it to be empty.
        Engine.Run(1);
        Assert.Equal("", TextOf(Panel("UIHelp"), "Help"));
        Click(Panel("UIHelp"), "Close");
        Assert.Null(UIManager.instance.GetPanel("UIHelp"));
    }

    [Fact]
    public void TheStrengthenOfferUnlocksWhatIsLeftAndThenOffersTheCurrentRolesUpgrade()
    {
        // Every item in this list is owned at level 1 but item 31 is not, so the offer starts by
        // unlocking 31 for 400.
        foreach (int id in new[] { 32, 100, 101, 102, 103, 501, 502, 851, 853, 1401, 1402 })
        {
            Hold(id, 1, 1);
        }
        Hold(2, 1000);

        UIStrenthen.Show();
        Transform page = Panel("UIStrenthen");
        Assert.Equal(new[] { "解 锁", "X400" }, new[] { TextOf(page, "UnlockButton/Label"), TextOf(page, "UnlockButton/Price") });
        Click(page, "UnlockButton");

        Assert.Equal(new[] { 1, 1 }, new[] { Items.GetItem(31).Count, Items.GetItem(31).Level });
        Assert.False(Shown(page, "UnlockButton"));
        Assert.Equal("X200", TextOf(page, "UpgradeButton/Price"));
        Click(page, "UpgradeButton");
        // After the unlock (1000 → 600), the offer moves to upgrading item 100 for 200 (600 → 400,
        // level 1 → 2).
        Assert.Equal(new[] { 400, 2 }, new[] { Items.GetItem(2).Count, Items.GetItem(100).Level });
    }

    [Fact]
    public void TheShipScreenUpgradesTheDefaultBoatWithCoins()
    {
        Hold(2, 600);

        // The ship screen is opened from the config found for item 1300, which starts without an
        // unlock button.
        UIShipUpgrade.Show(ShipManager.instance.getShipConfigByItemID(1300));
        Transform page = Panel("UIShipUpgrade");
        Assert.Equal(new[] { "小木船", "X500" }, new[] { TextOf(page, "Name"), TextOf(page, "UpgradeButton/Price") });
        Assert.False(Shown(page, "UnlockButton"));
        Click(page, "UpgradeButton");
        Click(page, "QuickUpgradeButton");

        // The upgrade takes 500 (600 → 100) and raises item 1300 to level 2; the unpaid quick
        // upgrade adds nothing.
        Assert.Equal(new[] { 100, 2 }, new[] { Items.GetItem(2).Count, Items.GetItem(1300).Level });
        Assert.Equal(2, page.Find("Stars").GetComponent<UILevelStar>().GetBloodNumber());
        Assert.True(Shown(page, "Next0"));
    }
}
