/*
 * Tests for the pay helpers and the VIP purchase paths: buying and upgrading with item 2, item 1
 * or fragments, VIP tier deals, the VIP purchase prompt, daily tier rules and the confirm dialog.
 * Each test starts a fresh process and program, sets item counts and levels with `Hold`, calls a
 * helper or clicks a panel, and checks counts, levels, callbacks and alerts. Money paths grant
 * nothing until `AnswerPaidForTest(true)` is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PayTests : GameTest
{
    private readonly UIManager m_ui;

    public PayTests()
    {
        NewProcess();
        StartProgram();
        m_ui = UIManager.instance;
    }

    /// <summary>
    /// A negative level, which is the default, leaves the item's level untouched; only a level of 0
    /// or more is set.
    /// </summary>
    private static void Hold(int itemId, int count, int level = -1)
    {
        Items.AddItemTo(itemId, count);
        if (level >= 0)
        {
            Items.UpgradeItemTo(itemId, level);
        }
    }

    [Fact]
    public void BuyingWithCoinsTakesThePriceAndCallsBackForTheCallerToGrant()
    {
        Hold(2, 150);
        List<bool> results = new List<bool>();

        // The price of 100 is taken (150 → 50) and the callback reports true. The helper grants no
        // item itself.
        PayTools.BuyItem(1100, 1, 1, PayPosCustom.武器界面, results.Add);

        Assert.Equal(50, Items.GetItem(2).Count);
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void TooFewCoinsOfferTheShortfallForMoneyWhichBuysOnlyWhenPaid()
    {
        Hold(2, 30);
        List<bool> results = new List<bool>();

        PayTools.BuyItem(1100, 1, 1, PayPosCustom.武器界面, results.Add);

        // With too little held, the unpaid offer leaves item 2 at 30 and does not call back.
        Assert.Equal(30, Items.GetItem(2).Count);
        Assert.Empty(results);

        PaymentManager.instance.AnswerPaidForTest(true);
        PayTools.BuyItem(1100, 1, 1, PayPosCustom.武器界面, results.Add);

        // Once paid, the item 2 count ends at 130 after the 100 price is taken, and the callback
        // runs once with true.
        Assert.Equal(130, Items.GetItem(2).Count);
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void FragmentsPayForTheItemOrTellThePlayerTheyAreShort()
    {
        Hold(1041, 3);
        Hold(31, 0);

        List<bool> results = new List<bool>();

        PayTools.BuyItem(31, 4, 1, PayPosCustom.宠物界面, results.Add);

        // Three fragments are not enough for the price of 4, so an alert is raised and there is no
        // callback.
        Assert.Equal("碎片不足!", AlertTip());
        Assert.Empty(results);
        Items.AddItem(1041, 2);
        PayTools.BuyItem(31, 4, 1, PayPosCustom.宠物界面, results.Add);
        Assert.Equal(0, Items.GetItem(1041).Count);
        Assert.Equal(new[] { true }, results);
        Engine.Run(70);
        // After 70 frames the alert is gone.
        Assert.Null(AlertTip());
    }

    [Fact]
    public void UpgradingWithDiamondsRaisesTheLevelAndMoneyUpgradesWaitForPayment()
    {
        Hold(1, 15);
        Hold(1101, 1, 1);
        Hold(101, 1, 1);
        List<bool> upgraded = new List<bool>();
        List<int> paidOnce = new List<int>();

        PayTools.UpgradeItem(1101, 2, 2, PayPosCustom.升级界面, upgraded.Add);
        PayTools.UpgradeItem(101, 3, 2, PayPosCustom.升级界面, upgraded.Add);
        PayTools.UpgradeOneTime(101, 3, PayPosCustom.升级界面, (ok, id, level) => paidOnce.Add(id));

        // Item 1 goes 15 → 5 while item 1101 rises to level 2. Item 101, priced for money, stays
        // at level 1, and neither its upgrade callback nor `UpgradeOneTime`'s is called.
        Assert.Equal(5, Items.GetItem(1).Count);
        Assert.Equal(2, Items.GetItem(1101).Level);
        Assert.Equal(1, Items.GetItem(101).Level);
        Assert.Equal(new[] { true }, upgraded);
        Assert.Empty(paidOnce);
    }

    [Fact]
    public void DealPayUnlocksWithCoinsAndGrantsNothingWhenTheyAreShort()
    {
        VipMessage tier = VIPManager.getMessage(1);
        Hold(2, 50);
        Hold(100, 1, 0);
        int done = 0;

        tier.dealPay(DealReason.Unlock, PayPosCustom.VIP界面, 1, 1, () => done++);

        // With 50 of item 2 the unlock fails: nothing is taken and item 100 stays at level 0.
        Assert.Equal(0, done);
        Assert.Equal(50, Items.GetItem(2).Count);
        Assert.Equal(0, Items.GetItem(100).Level);

        Items.AddItem(2, 100);
        tier.dealPay(DealReason.Unlock, PayPosCustom.VIP界面, 1, 1, () => done++);

        Assert.Equal(1, done);
        // With 150, the unlock takes 100, raises item 100 to level 1, runs the callback once and
        // announces the tier.
        Assert.Equal(50, Items.GetItem(2).Count);
        Assert.Equal(1, Items.GetItem(100).Level);
        Assert.StartsWith("恭喜您已经升级为：白银VIP", AlertTip());
    }

    [Fact]
    public void TheVipPromptsBuyButtonUpgradesOnlyWhenTheTierIsPaid()
    {
        Hold(803, 0);
        Hold(100, 1, 0);

        VIPPurchaseUI.Show("黄金VIP");
        GameObject panel = m_ui.GetPanel(VIPPurchaseUI.Name);
        Button buy = panel.transform.Find("Purchase").GetComponent<Button>();
        // Unpaid, the prompt stays open and neither the VIP level nor item 100 changes.
        buy.onClick.Invoke();

        Assert.Equal("黄金VIP", panel.transform.Find("VipName").GetComponent<Text>().text);
        Assert.True(panel.activeSelf);
        Assert.Equal(0, VIPManager.getVipLevel());
        Assert.Equal(0, Items.GetItem(100).Level);

        PaymentManager.instance.AnswerPaidForTest(true);
        buy.onClick.Invoke();

        // Once paid, the prompt hides itself and both the VIP level and item 100's level become 1.
        Assert.False(panel.activeSelf);
        Assert.Equal(1, VIPManager.getVipLevel());
        Assert.Equal(1, Items.GetItem(100).Level);
    }

    [Fact]
    public void VipTiersComeFromTheVipItemAndItsDailyRulesCountPerDay()
    {
        Hold(803, 0);
        // With no item 803 held, the tier message is still tier one's, and resurrection is not
        // allowed.
        Assert.Equal(1, VIPManager.getMessage().level);
        Assert.False(VIPManager.canResurrect());

        // Holding 3 of item 803 at level 2 selects the third tier, whose rewards are 80 and 2000.
        Hold(803, 3, 2);
        Assert.Equal("钻石VIP", VIPManager.getMessage().vipName);
        Assert.Equal(new[] { 80, 2000 }, VIPManager.getMessage().getRewards().ConvertAll(i => i.Count));

        Assert.False(VIPManager.isTodayHasCollected(3));
        VIPManager.setTodayHasCollected(3, true);
        Assert.True(VIPManager.isTodayHasCollected(3));

        Assert.True(VIPManager.canResurrect());
        // That tier allows two resurrections a day; after the second, `canResurrect` is false.
        VIPManager.AddResurrectd();
        Assert.True(VIPManager.canResurrect());
        VIPManager.AddResurrectd();
        Assert.False(VIPManager.canResurrect());
    }

    [Fact]
    public void TheConfirmDialogCallsBackTrueOnOkAndFalseOnClose()
    {
        List<bool> answers = new List<bool>();

        UIUniversalView.Show("提示", "确定花费?", "", "确定", "取消", answers.Add);
        GameObject view = m_ui.GetPanel("UIUniversalView");
        // OK calls back true and Cancel calls back false.
        view.transform.Find("OK").GetComponent<Button>().onClick.Invoke();
        view.transform.Find("Cancel").GetComponent<Button>().onClick.Invoke();

        Assert.Equal(new[] { true, false }, answers);
        Assert.Equal("提示", view.transform.Find("Title/Text").GetComponent<Text>().text);
        Assert.Equal("确定花费?", view.transform.Find("Info/Text").GetComponent<Text>().text);
        Assert.False(view.transform.Find("ItemInfo").gameObject.activeSelf);

        // An empty title hides the Title, an empty cancel text hides Cancel, and an icon name
        // shows ItemInfo with the info text.
        UIUniversalView.Show("", "金币", "icon_coin", "知道了", "", answers.Add);
        Assert.False(view.transform.Find("Title").gameObject.activeSelf);
        Assert.False(view.transform.Find("Cancel").gameObject.activeSelf);
        Assert.Equal("金币", view.transform.Find("ItemInfo/Text").GetComponent<Text>().text);
        // Hide deactivates the panel instead of removing it.
        UIUniversalView.Hide();
        Assert.False(view.activeSelf);
    }
}
