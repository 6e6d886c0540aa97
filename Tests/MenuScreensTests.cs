/*
 * Drives the game's menu screens end to end through a fresh program start: each test sets item
 * counts, levels, rank experience or the payment answer, opens a panel, presses its buttons by
 * child path, and then checks item counts, levels, equipped ids, panel texts and alert tips. The
 * constructor resets the inventory to a fixed baseline before every test. OpenArmouryOn and
 * OpenPetPageOn page through the gun and pet screens until the wanted entry is current. Paid
 * offers are pressed once while billing still refuses, which must change nothing, and again after
 * PaymentManager is told to answer paid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuScreensTests : GameTest
{
    /// <summary>
    /// Panel names passed to Panel, Click, TextOf and IsShown; the other panels use local constants
    /// in their tests.
    /// </summary>
    private const string GunPage = "YGunMainPage";
    private const string PetPage = "YPetMainPanel";

    /// <summary>
    /// Taken once in the constructor after StartProgram, so it refers to the UI manager of this
    /// test's own process.
    /// </summary>
    private readonly UIManager m_ui;

    /// <summary>
    /// The menu as a new start of the program has it, and a player holding only the first gun (1100):
    /// no coins, diamonds, pets, gifts, VIP or rank; the guns, pet and roles at their first level.
    /// </summary>
    public MenuScreensTests()
    {
        // A new process and program start come before any item change, so the resets below act on
        // a freshly loaded inventory and not on state left by an earlier test.
        NewProcess();
        StartProgram();
        m_ui = UIManager.instance;
        // These ids get count 0 and level 0, so every test begins with none of them. Tests that
        // need one raise it themselves, for example item 2 set to 200 before a 150 purchase.
        foreach (int id in new[] { 1, 2, 3, 4, 40, 120, 121, 803, 1140, 3100 })
        {
            Items.AddItemTo(id, 0);
            Items.UpgradeItemTo(id, 0);
        }
        // These ids get level 1, and only 1100 is owned (count 1). That makes 1100 the one
        // starting gun, which is why later tests see it as the equipped main weapon and as the old
        // gun swapped back in.
        foreach (int id in new[] { 31, 101, 102, 103, 1100, 1101, 1102 })
        {
            Items.AddItemTo(id, id == 1100 ? 1 : 0);
            Items.UpgradeItemTo(id, 1);
        }
    }

    /// <summary>
    /// The armoury (closed first if open) as the menu's gun button opens it for a slot (0 main,
    /// 1 side), then its next button pressed until the gun is on the page.
    /// </summary>
    private void OpenArmouryOn(int slot, int gunItemId)
    {
        // Checks for the panel by name and hides it when found, so a second call in one test, as
        // in the equip test, reopens the page for the new slot.
        if (Panel(GunPage) != null)
        {
            GunMainPage.Hide();
        }
        // The slot is set on GunManager before Show, so the page opens already bound to main (0)
        // or side (1).
        GunManager.instance.SetGunPos(slot);
        GunMainPage.Show(slot);
        // The bound is GunCount + 1 presses, so every gun can come round at least once. A gun that
        // never shows up ends the loop and fails the assert below rather than looping forever.
        for (int i = 0; i <= GunManager.instance.GunCount && !IsGunOnPage(gunItemId); i++)
        {
            Click(GunPage, "Next");
        }
        // Fails when the gun was never reached, so a missing gun is reported here and not in a
        // later text check.
        Assert.True(IsGunOnPage(gunItemId));
    }

    /// <summary>
    /// Reads the current gun from GunManager rather than from the page's text. A null current gun
    /// counts as not on the page.
    /// </summary>
    private static bool IsGunOnPage(int gunItemId)
    {
        GunData gun = GunManager.instance.GetCurrentGunData();
        return gun != null && gun.m_itemID == gunItemId;
    }

    /// <summary>
    /// The pet page as the menu's pet button opens it, then its next button pressed until the slot
    /// (a pet's row in the pet table, or the gift slot after the last) is on the page.
    /// </summary>
    private void OpenPetPageOn(int slot)
    {
        PetMainPage.Show();
        // Same bounded paging as the armoury, with PetCount + 1 presses. Slot numbers are
        // zero-based pet rows, so the gift slot after the last row is PetCount itself.
        for (int i = 0; i <= PetManagerY.instance.PetCount && PetManagerY.instance.CurrentPetNum != slot; i++)
        {
            Click(PetPage, "Next");
        }
        Assert.Equal(slot, PetManagerY.instance.CurrentPetNum);
    }

    [Fact]
    public void TheArmouryBuysAGunWithCoinsAndEquipsItInTheSlotItWasOpenedFor()
    {
        // Item 2 is what the price is paid in. 200 less the shown price 150 leaves the 50 checked
        // after the purchase.
        Items.AddItemTo(2, 200);
        OpenArmouryOn(0, 1102);

        Assert.Equal("霰弹枪", TextOf(GunPage, "GunPanel/Info/Name"));
        Assert.Equal("X150", TextOf(GunPage, "GunPanel/Unlock/Price"));
        Click(GunPage, "GunPanel/Unlock");

        // The purchase takes the price, grants one of the gun, and equips it in slot 0, because
        // the armoury was opened for the main slot.
        Assert.Equal(50, Items.GetItem(2).Count);
        Assert.Equal(1, Items.GetItem(1102).Count);
        Assert.Equal(1102, GunManager.MainWeaponID);
        Assert.False(IsShown(GunPage, "GunPanel/Unlock"));
        Assert.Equal("已设为主武器", TextOf(GunPage, "GunPanel/Equipped/Text"));
        Assert.Equal("主", TextOf(GunPage, "GunPanel/Pos/Text"));
    }

    [Fact]
    public void TheArmouryUpgradesAGunStepByStepWhileTheRankAllowsAndJumpsToItsSpecifiedLevel()
    {
        // Item 2 covers the X50 step (120 → 70) and item 1 covers the X20 jump (20 → 0). Item 1102
        // is owned so that the upgrade buttons show instead of the unlock button.
        Items.AddItemTo(2, 120);
        Items.AddItemTo(1, 20);
        Items.AddItemTo(1102, 1);
        OpenArmouryOn(0, 1102);

        Assert.Equal("X50", TextOf(GunPage, "GunPanel/Upgrade/Price"));
        Assert.Equal("0/1", TextOf(GunPage, "GunPanel/Progress/Text"));
        // One step takes the gun from level 1 to 2, and the progress goes from 0/1 to 0/2. The
        // upgrade button then hides and the rank button shows a rank name, so further steps are
        // gated by the player's rank.
        Click(GunPage, "GunPanel/Upgrade");

        Assert.Equal(70, Items.GetItem(2).Count);
        Assert.Equal(2, Items.GetItem(1102).Level);
        Assert.Equal("等级2", TextOf(GunPage, "GunPanel/UpgradePanel/Level"));
        Assert.Equal("0/2", TextOf(GunPage, "GunPanel/Progress/Text"));
        Assert.False(IsShown(GunPage, "GunPanel/Upgrade"));
        Assert.Equal("中尉", TextOf(GunPage, "GunPanel/RankToUpgrade/Text"));

        // While step upgrades are rank-gated, the jump still works: 20 of item 1 takes the gun
        // straight to level 6.
        Assert.Equal("X20", TextOf(GunPage, "GunPanel/ToSpecifiedLevel/Pay/Price"));
        Click(GunPage, "GunPanel/ToSpecifiedLevel");
        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.Equal(6, Items.GetItem(1102).Level);

        // The money offer to max level is pressed without a paid billing answer, so the level
        // stays at 6.
        Assert.Equal("12元", TextOf(GunPage, "GunPanel/ToMaxLevel/Pay/Price"));
        Click(GunPage, "GunPanel/ToMaxLevel");
        Assert.Equal(6, Items.GetItem(1102).Level);
    }

    [Fact]
    public void TheArmouryEquipsAnOwnedGunAsSideOrMainWeaponOnceTheRankAllows()
    {
        // Two spare guns are owned so that one can go to each slot. 1102 goes to the side slot
        // first.
        Items.AddItemTo(1101, 1);
        Items.AddItemTo(1102, 1);
        OpenArmouryOn(1, 1102);
        Click(GunPage, "GunPanel/Equip");

        Assert.Equal(1102, GunManager.SideWeaponID);
        Assert.Equal("已设为副武器", TextOf(GunPage, "GunPanel/Equipped/Text"));
        Assert.Equal("副", TextOf(GunPage, "GunPanel/Pos/Text"));

        // 1101 on the main slot at the starting rank shows the rank requirement instead of an
        // equip button.
        OpenArmouryOn(0, 1101);
        Assert.False(IsShown(GunPage, "GunPanel/Equip"));
        Assert.Equal("中尉", TextOf(GunPage, "GunPanel/RankToEquip/Text"));

        // 100 experience is enough for the rank shown on the requirement button. Pressing equip
        // then sets 1101 as main weapon and hides that requirement.
        PlayerManager.instance.AddEXP(100);
        Click(GunPage, "GunPanel/Equip");

        Assert.Equal(1101, GunManager.MainWeaponID);
        Assert.Equal("已设为主武器", TextOf(GunPage, "GunPanel/Equipped/Text"));
        Assert.False(IsShown(GunPage, "GunPanel/RankToEquip"));
    }

    [Fact]
    public void TheGunComparisonSetsThePagedGunAsMainOrSideWeaponAndSwapsTheOldOneIn()
    {
        // 1102 is owned and at level 3, so the comparison shows different levels for the equipped
        // gun (Lv1) and the paged gun.
        Items.AddItemTo(1102, 1);
        Items.UpgradeItemTo(1102, 3);
        OpenArmouryOn(0, 1102);
        GunComparePanel.Show();
        const string panel = "YGunComparePanel";

        Assert.Equal("手枪", TextOf(panel, "Main/Name"));
        Assert.Equal("Lv1", TextOf(panel, "Main/Level"));
        Assert.Equal("霰弹枪", TextOf(panel, "Current/Name"));
        // The first number is the equipped main gun's value; the bracketed figure follows inside a
        // rich-text colour tag that the label renders.
        Assert.Equal("100<color=#7FFF00>+(200)</color>", TextOf(panel, "MainCompare/Damage/Text"));
        Assert.False(IsShown(panel, "Side/Name"));
        // Swapping makes 1102 the main weapon. The panel then shows it at Lv3 in the main column
        // and offers the old gun 1100 as the current one, ready to be equipped to the side slot.
        Click(panel, "ChangeMain");

        Assert.Equal(1102, GunManager.MainWeaponID);
        Assert.Equal("Lv3", TextOf(panel, "Main/Level"));
        Assert.Equal("手枪", TextOf(panel, "Current/Name"));
        Assert.True(IsShown(panel, "EquipSide"));

        // The side tab must be selected before EquipSide. Equipping there moves 1100 to the side
        // slot and closes the panel.
        Click(panel, "SideTabButton");
        Click(panel, "EquipSide");
        Assert.Equal(1100, GunManager.SideWeaponID);
        Assert.Null(Panel(panel));
    }

    [Fact]
    public void ARankThatEquipsANewGunRecommendsItAndTheOfferBuysItWithDiamonds()
    {
        // Item 1 starts at 5, too few for the offer, so the first Buy leaves 1101 unowned and the
        // panel open.
        Items.AddItemTo(1, 5);
        // 120 experience reaches the rank that the recommendation panel picks its gun for.
        PlayerManager.instance.AddEXP(120);
        GunRecommendPanel.Show();
        const string panel = "YGunRecommendPanel";

        Assert.Equal("冲锋枪", TextOf(panel, "Name"));
        Click(panel, "Buy");
        Assert.Equal(0, Items.GetItem(1101).Count);
        Assert.NotNull(Panel(panel));

        // After this top-up the purchase succeeds, takes all of item 1 (down to 0), grants 1101,
        // shows the tip and closes the panel.
        Items.AddItemTo(1, 10);
        Click(panel, "Buy");
        Assert.Equal(1, Items.GetItem(1101).Count);
        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.Equal("恭喜您获得冲锋枪", AlertTip());
        Assert.Null(Panel(panel));
    }

    [Fact]
    public void ThePetPageBuysALockedPetWithCoinsAndSendsItIntoBattle()
    {
        // 500 of item 2 against the X400 price leaves the 100 checked below.
        Items.AddItemTo(2, 500);
        // The slot is looked up from the pet's item id rather than hard-coded, so reordering the
        // pet table does not break the test.
        OpenPetPageOn(PetManagerY.instance.GetPetOrderByItemID(31));

        Assert.Equal("小狗", TextOf(PetPage, "PetPanel/Info/Name"));
        Assert.Equal("X400", TextOf(PetPage, "PetPanel/Unlock/Price"));
        Click(PetPage, "PetPanel/Unlock");

        // Unlocking both grants the pet and sends it into battle, and the page switches from the
        // unlock price to the X50 upgrade price.
        Assert.Equal(100, Items.GetItem(2).Count);
        Assert.Equal(1, Items.GetItem(31).Count);
        Assert.Equal(31, PetManagerY.EquippedPetItemID);
        Assert.True(IsShown(PetPage, "PetPanel/Equipped"));
        Assert.False(IsShown(PetPage, "PetPanel/Unlock"));
        Assert.Equal("X50", TextOf(PetPage, "PetPanel/Upgrade/Price"));
    }

    [Fact]
    public void ThePetPageUpgradesAPetStepByStepAndJumpsToItsEvolutionLevel()
    {
        // The pet is owned at level 1. Item 2 covers one X50 step (60 → 10) and item 1 covers the
        // X20 jump (20 → 0).
        Items.AddItemTo(31, 1);
        Items.AddItemTo(2, 60);
        Items.AddItemTo(1, 20);
        OpenPetPageOn(PetManagerY.instance.GetPetOrderByItemID(31));

        Assert.Equal("0/1", TextOf(PetPage, "PetPanel/Progress/Text"));
        Assert.Equal("100", TextOf(PetPage, "PetPanel/UpgradePanel/Damage/Text"));
        // The damage bar width is compared to 200/3 ≈ 66.667 within three decimals, a fraction of
        // the bar for damage 100.
        Assert.Equal(200f / 3, ((RectTransform)m_ui.GetPanel(PetPage).transform.Find("PetPanel/UpgradePanel/Damage/Bar")).sizeDelta.x, 3);
        Click(PetPage, "PetPanel/Upgrade");

        Assert.Equal(10, Items.GetItem(2).Count);
        Assert.Equal(2, Items.GetItem(31).Level);
        Assert.Equal("等级2", TextOf(PetPage, "PetPanel/UpgradePanel/Level"));
        Assert.Equal("0/2", TextOf(PetPage, "PetPanel/Progress/Text"));

        // The jump raises the pet to level 6 and leaves the evolution button hidden.
        Click(PetPage, "PetPanel/ToSpecifiedLevel");
        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.Equal(6, Items.GetItem(31).Level);
        Assert.False(IsShown(PetPage, "PetPanel/Evolution"));

        // Pressed without a paid billing answer, so the level stays at 6.
        Assert.Equal("12元", TextOf(PetPage, "PetPanel/ToMaxLevel/Price"));
        Click(PetPage, "PetPanel/ToMaxLevel");
        Assert.Equal(6, Items.GetItem(31).Level);
    }

    [Fact]
    public void ThePetPageSendsAnOwnedPetIntoBattle()
    {
        Items.AddItemTo(31, 1);
        OpenPetPageOn(PetManagerY.instance.GetPetOrderByItemID(31));

        // An owned pet that is not in battle shows the equip button; the label has a space between
        // its two characters.
        Assert.Equal("出 战", TextOf(PetPage, "PetPanel/Equip/Text"));
        Click(PetPage, "PetPanel/Equip");

        Assert.Equal(31, PetManagerY.EquippedPetItemID);
        Assert.False(IsShown(PetPage, "PetPanel/Equip"));
        Assert.True(IsShown(PetPage, "PetPanel/Equipped"));
    }

    [Fact]
    public void ThePetPagesGiftSlotSellsThePetGiftOnlyWhenBillingIsPaid()
    {
        // PetCount is the gift slot, one past the last zero-based pet row.
        OpenPetPageOn(PetManagerY.instance.PetCount);

        Assert.True(IsShown(PetPage, "GiftPanel"));
        Assert.Equal("20元", TextOf(PetPage, "GiftPanel/Buy/Price"));
        // The first press happens while billing refuses, so neither the gift item 40 nor the pet
        // 31 is granted.
        Click(PetPage, "GiftPanel/Buy");
        Assert.Equal(0, Items.GetItem(40).Count);
        Assert.Equal(0, Items.GetItem(31).Count);

        // From here payments succeed: the gift grants item 40 and the pet, sends the pet into
        // battle, and replaces the buy button with the bought text.
        PaymentManager.instance.AnswerPaidForTest(true);
        Click(PetPage, "GiftPanel/Buy");

        Assert.Equal(1, Items.GetItem(40).Count);
        Assert.Equal(1, Items.GetItem(31).Count);
        Assert.Equal(31, PetManagerY.EquippedPetItemID);
        Assert.Equal("已购买", TextOf(PetPage, "GiftPanel/Text"));
        Assert.False(IsShown(PetPage, "GiftPanel/Buy"));
        Assert.Equal("恭喜您，购买成功", AlertTip());
    }

    [Fact]
    public void TheSummonSceneShowsThePetBeingCalledIntoTheRun()
    {
        // Shown straight from the pet's item id, with no menu paging; IsInSummon is a static flag
        // the panel raises while it is showing.
        PetSummonPanel.Show(31);

        Assert.Equal("小狗", TextOf("YPetSummonPanel", "Name"));
        Assert.True(PetSummonPanel.IsInSummon);
    }

    [Fact]
    public void ExperienceFromAResultRaisesTheRankThatTheRankPanelShowsAndBuysToTheTop()
    {
        const string panel = "YPlayerRankPanel";
        // 120 experience puts the player at rank 1 with 20 of the 100 needed for the next rank.
        // The bar fill 20/100 = 0.2 is checked to three decimals.
        PlayerManager.instance.AddEXP(120);
        Assert.Equal(1, Items.GetItem(3100).Level);
        PlayerRankPanel.Show(PayPosCustom.kPayDefaultPos);

        Assert.Equal("中尉", TextOf(panel, "Level/RankName"));
        Assert.Equal("还差100军功升级到上尉", TextOf(panel, "Level/Need"));
        Assert.Equal("20/100", TextOf(panel, "Level/Exp"));
        Assert.Equal(0.2f, m_ui.GetPanel(panel).transform.Find("Level/Bar/Fill").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("当前军阶每日可领取: 200  ", TextOf(panel, "Level/DayReward"));
        Assert.Equal("下一军阶每日可领取： 300  ", TextOf(panel, "Level/NextDayReward"));
        Assert.Equal("18元", TextOf(panel, "Upgrade/Pay/Price"));
        // Pressed while billing refuses, so the rank stays 1.
        Click(panel, "Upgrade");
        Assert.Equal(1, PlayerManager.instance.CurrentRank);

        PaymentManager.instance.AnswerPaidForTest(true);
        // A paid purchase jumps to the top rank 8 with 800 total experience. The upgrade button
        // then shows a max-level text, and another press only gives the max-level tip.
        Click(panel, "Upgrade");

        Assert.Equal(8, PlayerManager.instance.CurrentRank);
        Assert.Equal(800, PlayerManager.instance.CurrentAllExp);
        Assert.Equal("恭喜你获得上将军阶", AlertTip());
        Assert.Equal("上将", TextOf(panel, "Level/RankName"));
        Assert.Equal("已满级", TextOf(panel, "Upgrade/Text"));
        Assert.False(IsShown(panel, "Upgrade/Pay"));
        Click(panel, "Upgrade");
        Assert.Equal("已升至满级", AlertTip());
        Click(panel, "Close");
    }

    [Fact]
    public void TheArmourysRankButtonOpensTheRankPanelWhosePurchaseEquipsTheGun()
    {
        Items.AddItemTo(1101, 1);
        OpenArmouryOn(0, 1101);
        // The rank button on an armoury page that cannot equip 1101 opens the rank panel over the
        // armoury.
        Click(GunPage, "GunPanel/RankToEquip");
        Assert.NotNull(Panel("YPlayerRankPanel"));

        PaymentManager.instance.AnswerPaidForTest(true);
        // The paid rank purchase also equips the paged gun as main weapon, as the armoury text
        // shows while both panels are open.
        Click("YPlayerRankPanel", "Upgrade");

        Assert.Equal(1101, GunManager.MainWeaponID);
        Assert.Equal("已设为主武器", TextOf(GunPage, "GunPanel/Equipped/Text"));
        Click("YPlayerRankPanel", "Close");
    }

    [Fact]
    public void TheVipPanelShowsTheBonusesAndSellsVipWithItsPresentOnlyWhenBillingIsPaid()
    {
        const string panel = "YVIPPanel";
        // Opened directly with the default pay position. The texts list the VIP bonuses and the
        // present's damage gain.
        VIPPanel.Show(PayPosCustom.kPayDefaultPos);

        Assert.Equal("军功获取+30%", TextOf(panel, "Exp"));
        Assert.Equal("金币获取+30%", TextOf(panel, "Coin"));
        Assert.Equal("免费死亡复活+3", TextOf(panel, "Revive"));
        Assert.Equal("0<color=#7FFF00>+(100)</color>", TextOf(panel, "Present/Damage/Text"));
        Assert.Equal("12元", TextOf(panel, "Buy/Price"));
        // The refused press grants nothing (item 803 stays 0) and the buy button stays visible.
        Click(panel, "Buy");
        Assert.Equal(0, Items.GetItem(803).Count);
        Assert.True(IsShown(panel, "Buy"));

        PaymentManager.instance.AnswerPaidForTest(true);
        // Once paid, the purchase grants item 803 and the gun 1101 from the present, and swaps the
        // buy button for the owned marker.
        Click(panel, "Buy");

        Assert.Equal(1, Items.GetItem(803).Count);
        Assert.Equal(1, Items.GetItem(1101).Count);
        Assert.Equal("恭喜你，购买成功", AlertTip());
        Assert.True(IsShown(panel, "Have"));
        Assert.False(IsShown(panel, "Buy"));
        Click(panel, "Close");
        Assert.Null(m_ui.GetPanel(panel));
    }

    [Fact]
    public void AVipRevivesForFreeThreeTimesADay()
    {
        // Before item 803 is held, no free revive is allowed.
        Assert.False(LTUIInterface.instance.CanFreeResurrect());
        Items.AddItemTo(803, 1);
        // Holding 803 gives 3 free revives. Each UseReviveFree spends one, and the loop checks
        // that a revive is still allowed before each of the three uses.
        Assert.Equal(3, VIPManagerY.instance.GetLeftReviveFreeTimes());

        for (int i = 0; i < 3; i++)
        {
            Assert.True(LTUIInterface.instance.CanFreeResurrect());
            VIPManagerY.instance.UseReviveFree();
        }

        Assert.False(LTUIInterface.instance.CanFreeResurrect());
        // The use count is stored under this preference key as "day_used", encoded with MD5Code.
        // After three uses today's entry reads as today's day of month followed by "_3".
        string saved = PlayerPrefs.GetString(VIPManagerY.m_reviveFreeTimesTag);
        Assert.Equal(DateTime.Now.Day + "_3", MD5Code.Decode(saved));
        // Writing the same count for day % 28 + 1, which is never today's day (day 28 gives 1, day
        // 31 gives 3), brings the free revives back to 3, so the stored count applies only to the
        // day saved with it.
        PlayerPrefs.SetString(VIPManagerY.m_reviveFreeTimesTag, MD5Code.Encode(DateTime.Now.Day % 28 + 1 + "_3"));
        Assert.Equal(3, VIPManagerY.instance.GetLeftReviveFreeTimes());
    }

    [Fact]
    public void TheRoleGiftUnlocksEveryRoleOnlyWhenBillingIsPaidAndIsNotSoldTwice()
    {
        const string panel = "YRoleGiftPanel";
        RoleGiftPanel.Show(PayPosCustom.kPayDefaultPos);

        // The first Buy happens before billing answers paid, so gift item 120 and role 101 stay at
        // 0.
        Assert.Equal("30元", TextOf(panel, "Buy/Price"));
        Click(panel, "Buy");
        Assert.Equal(0, Items.GetItem(120).Count);
        Assert.Equal(0, Items.GetItem(101).Count);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(panel, "Buy");

        Assert.Equal(1, Items.GetItem(120).Count);
        // The paid gift grants item 120, all three roles 101, 102 and 103, and the gun 1101.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 101, 102, 103 }.Select(id => Items.GetItem(id).Count));
        Assert.Equal(1, Items.GetItem(1101).Count);
        Assert.Equal("恭喜您成功购买人物大礼包", AlertTip());
        Assert.True(IsShown(panel, "Bought"));
        Assert.False(IsShown(panel, "Buy"));
        // A second press on the bought gift gives the already-owned tip rather than selling it
        // again.
        Click(panel, "Buy");
        Assert.Equal("已拥有人物大礼包", AlertTip());
        Click(panel, "Close");
    }

    [Fact]
    public void ThePetGiftUnlocksAndSendsOutItsPetsWhenPaid()
    {
        const string panel = "YPetGiftPanel";
        PetGiftPanel.Show(PayPosCustom.kPayDefaultPos);
        // Refused payment leaves gift item 40 unowned. After payment the pet is granted and sent
        // into battle.
        Click(panel, "Buy");
        Assert.Equal(0, Items.GetItem(40).Count);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(panel, "Buy");

        Assert.Equal(1, Items.GetItem(31).Count);
        Assert.Equal(31, PetManagerY.EquippedPetItemID);
        Assert.Equal("恭喜您成功购买宠物大礼包", AlertTip());
        Assert.True(IsShown(panel, "Bought"));
        Click(panel, "Close");
    }

    [Fact]
    public void TheGunGiftUnlocksItsGunsWhenPaid()
    {
        const string panel = "YGunGiftPanel";
        GunGiftPanel.Show(PayPosCustom.kPayDefaultPos);
        // Refused payment leaves gift item 1140 unowned. The paid gift grants 1140 and the gun
        // 1101.
        Click(panel, "Buy");
        Assert.Equal(0, Items.GetItem(1140).Count);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(panel, "Buy");

        Assert.Equal(1, Items.GetItem(1140).Count);
        Assert.Equal(1, Items.GetItem(1101).Count);
        Assert.Equal("恭喜您成功购买武器大礼包", AlertTip());
        Assert.True(IsShown(panel, "Bought"));
        Click(panel, "Close");
    }

    [Fact]
    public void ThePennyGiftGrantsItsCoinsAndDiamondsWhenPaid()
    {
        const string panel = "YPennyGiftPanel";
        // Item 2 starts at 5, so the paid gift's amount shows as 1005 − 5 = 1000. Item 1 goes from
        // 0 to 20.
        Items.AddItemTo(2, 5);
        PennyGiftPanel.Show(PayPosCustom.kPayDefaultPos);

        Assert.Equal("1元", TextOf(panel, "Buy/Price"));
        Click(panel, "Buy");
        Assert.Equal(5, Items.GetItem(2).Count);

        PaymentManager.instance.AnswerPaidForTest(true);
        Click(panel, "Buy");

        Assert.Equal(1005, Items.GetItem(2).Count);
        Assert.Equal(20, Items.GetItem(1).Count);
        Assert.Equal("恭喜您，购买成功！", AlertTip());
        Assert.True(IsShown(panel, "Bought"));
        Click(panel, "Close");
    }

    [Fact]
    public void OwningEveryGunOfTheGunGiftGrantsItFreeAndTheLuckyPickShowsAGiftStillForSale()
    {
        // Owning 1101 is enough for item 1140 to be granted on its own and for IsBuyGunGift to
        // turn true, with no purchase at all.
        Assert.False(GiftManager.instance.IsBuyGunGift);
        Items.AddItemTo(1101, 1);
        Assert.Equal(1, Items.GetItem(1140).Count);
        Assert.True(GiftManager.instance.IsBuyGunGift);

        // With the role gift 120 and pet gift 40 also owned, the random pick opens the penny gift
        // panel. Its first argument is passed as the place name text.
        Items.AddItemTo(120, 1);
        Items.AddItemTo(40, 1);
        GiftManager.instance.RandomGiftPanel("选人界面", PayPosCustom.kPayConsumeHallStore);

        Assert.NotNull(Panel("YPennyGiftPanel"));
        PennyGiftPanel.Hide();
    }

    [Fact]
    public void ThePushOfferSellsALockedGunAsSideWeaponAndThenItsNextStage()
    {
        const string panel = "YPushPanel";
        Items.AddItemTo(2, 200);
        Items.AddItemTo(1, 20);
        // Opened on the locked gun 1102 with the game-fail pay position. The unlock costs X150 of
        // item 2 (200 → 50) and equips the gun in the side slot.
        PushPanel.Show(1102, PayPosCustom.GameFailPanel);

        Assert.Equal("解锁霰弹枪，近距离一枪清屏！", TextOf(panel, "Gun/Message/Text"));
        Assert.Equal("X150", TextOf(panel, "Gun/Unlock/Price"));
        Click(panel, "Gun/Unlock");

        Assert.Equal(50, Items.GetItem(2).Count);
        Assert.Equal(1102, GunManager.SideWeaponID);
        Assert.False(IsShown(panel, "Gun/Unlock"));
        Assert.Equal("等级1", TextOf(panel, "Gun/UpgradePanel/Level"));
        Assert.Equal("等级6", TextOf(panel, "Gun/UpgradePanel/After/NextLevel"));
        Transform after = m_ui.GetPanel(panel).transform.Find("Gun/UpgradePanel/After/Damage");
        // The after-upgrade damage sliders read 1/3 for the upper and 1 for the lower, comparing
        // level 1 with the jump target level 6.
        Assert.Equal(new[] { 1f / 3, 1f }, new[] { after.Find("Up").GetComponent<Slider>().value, after.Find("Down").GetComponent<Slider>().value });
        // The jump takes 20 of item 1 (20 → 0) and raises 1102 to 6. The panel then offers the
        // money price to max level.
        Click(panel, "Gun/ToSpecifiedLevel");

        Assert.Equal(0, Items.GetItem(1).Count);
        Assert.Equal(6, Items.GetItem(1102).Level);
        Assert.Equal("升级成功", AlertTip());
        Assert.Equal("12元", TextOf(panel, "Gun/ToMaxLevel/Price"));
        Click(panel, "Close");
        Assert.Null(m_ui.GetPanel(panel));
    }

    [Fact]
    public void ThePushOfferSendsAnOwnedPetIntoBattleAndThenOffersItsUpgrade()
    {
        const string panel = "YPushPanel";
        Items.AddItemTo(31, 1);
        // For an owned pet the push panel shows an equip button. Pressing it sends 31 into battle,
        // hides the button and shows the X20 jump price.
        PushPanel.Show(31, PayPosCustom.GameFailPanel);
        Click(panel, "Pet/Equip");

        Assert.Equal(31, PetManagerY.EquippedPetItemID);
        Assert.Equal("装备成功", AlertTip());
        Assert.False(IsShown(panel, "Pet/Equip"));
        Assert.Equal("X20", TextOf(panel, "Pet/ToSpecifiedLevel/Price"));
        Click(panel, "Close");
    }

    [Fact]
    public void ThePushOfferUpgradesTheGuideRoleWithTheGuidesFingerOnItsButton()
    {
        const string panel = "YPushPanel";
        // Role 100 is owned at level 1, so the push panel shows its guide state: the shelter
        // overlay and a child named Finger as the third child of the upgrade button.
        Items.AddItemTo(100, 1);
        Items.UpgradeItemTo(100, 1);
        PushPanel.Show(100, PayPosCustom.GameFailPanel);

        Assert.True(IsShown(panel, "Role/Shelter"));
        Assert.Equal("Finger", m_ui.GetPanel(panel).transform.Find("Role/Upgrade").GetChild(2).name);
        // Before the upgrade the attribute label is empty; after it the label shows the level 2
        // bonus and the next-level text shows the level 3 bonus.
        Assert.Equal("", TextOf(panel, "Role/Attribute"));
        Click(panel, "Role/Upgrade");

        Assert.Equal(2, Items.GetItem(100).Level);
        Assert.Equal("升级成功", AlertTip());
        // The first role upgrade sets YIsFirstUpgrade to 1 and removes the shelter, ending the
        // guide step.
        Assert.Equal(1, PlayerUtils.GetInt("YIsFirstUpgrade", 0));
        Assert.False(IsShown(panel, "Role/Shelter"));
        Assert.Equal("金币加成：+5%", TextOf(panel, "Role/Attribute"));
        Assert.Equal("<color=#FFFFFF>金币加成</>+10%", TextOf(panel, "Role/After/NextAttribute"));
        // After reaching level 2, the first two of the three hearts use the full sprite and the
        // third the empty one.
        Assert.Equal(new[] { "heart_full", "heart_full", "heart_empty" }, new[] { 0, 1, 2 }.Select(i => HeartSprite(panel, i)));
        Click(panel, "Close");
    }

    /// <summary>
    /// Reads the sprite name of heart image Heart0, Heart1 or Heart2 under Role/Hearts of a shown
    /// panel.
    /// </summary>
    private string HeartSprite(string panel, int index)
    {
        return m_ui.GetPanel(panel).transform.Find("Role/Hearts/Heart" + index).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void TheLuckyRewardGrantsItsItemsAndExperienceOnce()
    {
        const string panel = "YRewardPanel";
        RewardPanel.Show();

        // The three reward labels list the counts that Get grants: one of role 102, 20 of item 1
        // and 50 experience.
        Assert.Equal(new[] { "X1", "X20", "X50" }, new[] { 0, 1, 2 }.Select(i => TextOf(panel, "Reward" + i)));
        Click(panel, "Get");

        Assert.Equal(1, Items.GetItem(102).Count);
        Assert.Equal(20, Items.GetItem(1).Count);
        Assert.Equal(50, PlayerManager.instance.CurrentAllExp);
        // The claim is counted in the LuckButtonRewardGetTimesYMY preference. The panel then hides
        // Get and shows the owned marker.
        Assert.Equal(1, PlayerUtils.GetInt("LuckButtonRewardGetTimesYMY", 0));
        Assert.Equal("恭喜您获得\n1突击手，20点券，50经验", AlertTip());
        Assert.False(IsShown(panel, "Get"));
        Assert.True(IsShown(panel, "Have"));
        Click(panel, "Close");
        Assert.Null(m_ui.GetPanel(panel));
    }

    [Fact]
    public void TheBalloonPackageGivesItsFreeRewardThenOffersTheDailyGiftWhichBillingRefuses()
    {
        const string panel = "BallonPackageUI";
        List<bool> closed = new List<bool>();
        // Each call of the close callback appends to this list, so the order of the outcomes can
        // be checked at the end.
        BallonPackageUI.Show(closed.Add);

        Assert.Equal("人物大礼包", TextOf(panel, "Title"));
        Assert.Equal("免费领取", TextOf(panel, "Get/Text"));
        Assert.Equal(new[] { "金币X1000", "护盾X2", "双倍金币X2" }, new[] { 0, 1, 2 }.Select(i => TextOf(panel, "Rewards/Reward" + i + "/Label")));
        Click(panel, "Get");

        // The free reward raises items 2, 3 and 4 to 1000, 2 and 2. The panel then turns into the
        // paid daily offer with a new title, button text and two rewards.
        Assert.Equal(new[] { 1000, 2, 2 }, new[] { 2, 3, 4 }.Select(id => Items.GetItem(id).Count));
        Assert.Equal("恭喜你获得金币X1000\n获得护盾X2\n获得双倍金币X2\n", AlertTip());
        Assert.Equal("秒抢礼包", TextOf(panel, "Get/Text"));
        Assert.Equal("小额礼包", TextOf(panel, "Title"));
        Assert.Equal(new[] { "点券X30", "护盾X5" }, new[] { 0, 1 }.Select(i => TextOf(panel, "Rewards/Reward" + i + "/Label")));
        // Running two engine steps lets the countdown label fill in its hh:mm:ss time.
        Engine.Run(2);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf(panel, "Time"));

        // The paid offer is pressed without a paid billing answer, so item 1 stays 0.
        Click(panel, "Get");
        Assert.Equal(0, Items.GetItem(1).Count);
        Click(panel, "Close");

        // The callback gets three values in the order of Get, Get and Close: true, true and false.
        // The panel is gone after Close.
        Assert.Equal(new[] { true, true, false }, closed);
        Assert.Null(Panel(panel));
    }

    [Fact]
    public void ANoticeAsksAndReportsTheAnswerOrClosesByItselfUnanswered()
    {
        List<bool> answers = new List<bool>();
        // Confirm reports true once through the callback and closes the notice.
        NoticeUI.Show("还未到场，是否通知?", answers.Add);

        Assert.Equal("还未到场，是否通知?", TextOf("NoticeUI", "Message"));
        Click("NoticeUI", "Confirm");
        Assert.Equal(new[] { true }, answers);
        Assert.Null(Panel("NoticeUI"));

        // The notice shown with 1.5 stays open through 40 engine steps and is gone after 10 more.
        // Closing on its own adds no answer, so the list still holds only the first true.
        NoticeUI.Show("该功能尚未开启，敬请期待！", answers.Add, 1.5f);
        Engine.Run(40);
        Assert.NotNull(Panel("NoticeUI"));
        Engine.Run(10);
        Assert.Null(Panel("NoticeUI"));
        Assert.Equal(new[] { true }, answers);
    }

    [Fact]
    public void ThePayConfirmDialogsNameWhatIsShortAndReportConfirmOrCancel()
    {
        PaymentAnswers answer = new PaymentAnswers();
        // Shown for diamonds and then for coins, the message names the missing item. Confirm
        // records "confirm" and Close records "cancel".
        PayConfirmDialog.Show(ItemIDCustom.Diamond, 20, answer);
        Assert.Equal("钻石不足，是否立即购买?", TextOf("PayConfirmDialog", "Message"));
        Click("PayConfirmDialog", "Confirm");

        PayConfirmDialog.Show(ItemIDCustom.Coin, 200, answer);
        Assert.Equal("金币不足，是否立即购买?", TextOf("PayConfirmDialog", "Message"));
        Click("PayConfirmDialog", "Close");

        PayConfirmDialogV2.Show("是否花费6元购买?", answer);
        Assert.Equal("是否花费6元购买?", TextOf("PayConfirmDialogV2", "Message"));
        Click("PayConfirmDialogV2", "Close");

        // Both dialog kinds report to the same PaymentAnswers, in press order, and both close
        // after an answer.
        Assert.Equal(new[] { "confirm", "cancel", "cancel" }, answer.m_answers);
        Assert.Null(Panel("PayConfirmDialog"));
        Assert.Null(Panel("PayConfirmDialogV2"));
    }

    [Fact]
    public void TheCdKeyPanelRefusesAnEmptyCodeAndSendsACodeToTheChannel()
    {
        const string panel = "YCDKeyPanel";
        CDKeyPanel.Show();
        // An empty input is refused with a tip, and the panel stays open.
        Click(panel, "Confirm");

        Assert.Equal("请输入兑换码！", AlertTip());
        Assert.NotNull(Panel(panel));

        m_ui.GetPanel(panel).transform.Find("Input").GetComponent<InputField>().text = "ABCD1234";
        // Console output during the click is captured. The code is sent and the log shows the
        // request for ABCD1234 failing to reach the server, and the panel closes anyway.
        string log = CaptureOut(() => Click(panel, "Confirm"));

        Assert.Contains("getCDKeyData ABCD1234: server unreachable", log);
        Assert.Null(m_ui.GetPanel(panel));
    }
}
