using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UILib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests : GameTest
{
    private readonly UIManager m_ui = Program.BuildUIRoot();

    /// <summary>A widget as the screen holding it has it: a copy of its view.</summary>
    private static T Open<T>() where T : Component
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Widgets/" + typeof(T).Name)).GetComponent<T>();
    }

    private static string[] Sprites(IEnumerable<Image> images)
    {
        return images.Where(i => i.gameObject.activeSelf).Select(i => i.enabled ? i.sprite.name : null).ToArray();
    }

    private static float[] Xs(IEnumerable<Image> images)
    {
        return images.Where(i => i.gameObject.activeSelf).Select(i => i.transform.localPosition.x).ToArray();
    }

    private static float Width(Image image)
    {
        return image.rectTransform.sizeDelta.x;
    }

    private static void Swipe(GameObject panel, float fromX, float toX)
    {
        TouchListener touch = panel.GetComponent<TouchListener>();
        touch.OnBeginDrag(new PointerEventData(null) { position = new Vector2(fromX, 300f) });
        touch.OnEndDrag(new PointerEventData(null) { position = new Vector2(toX, 320f) });
    }

    /// <summary>The role models' helper with the inspector values of the scene that holds it.</summary>
    private static GameModelHelper RoleModels(string bundleUrl)
    {
        GameObject go = new GameObject("RoleModels");
        go.SetActive(false);
        GameModelHelper helper = go.AddComponent<GameModelHelper>();
        helper.m_itemIDStart = ItemIDCustom.Role1;
        helper.prefabPathName = "Players/Prefab/PlayerPrefab";
        helper.modelPath = "Players/Model/{0}";
        helper.assetBundleFileName = bundleUrl;
        GameModelHelper.getDictionary().Clear();
        go.SetActive(true);
        Engine.Frame();
        return helper;
    }

    [Fact]
    public void ARoleModelLoadsByItsItemIdInsideItsHolder()
    {
        RoleModels("http://cdn.example/role{0}.unity3d");

        ModelInfoItem info = GameModelHelper.getGameModelHelperByItemIDStart(ItemIDCustom.Role1).loadModle(100);

        Assert.Equal("PlayerPrefab(Clone)", info.modelObj.name);
        Assert.Same(info.modelObj.transform, info.model.transform.parent);
        Assert.Equal("PlayerModel", info.model.name);
        Assert.Equal(Vector3.zero, info.model.transform.localPosition);
        Assert.NotNull(info.modelAnim);
    }

    [Fact]
    public void AMissingModelLoadsEmptyAndOnlyADownloadThatArrivesTellsTheListeners()
    {
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "role2.unity3d"), new byte[] { 1 });
        GameModelHelper helper = RoleModels("http://cdn.example/role{0}.unity3d");
        List<int> loaded = new List<int>();
        helper.addListener(loaded.Add);

        Assert.Null(helper.loadModle(1).modelObj);
        Assert.False(helper.isAllLoaded());
        helper.DownloadAsset(101);
        Engine.Run(2);
        Assert.Empty(loaded);
        Assert.Equal(1, helper.getVersionByItemID(101));

        helper.assetBundleFileName = "file://" + Path.Combine(Application.persistentDataPath, "role{0}.unity3d");
        helper.DownloadAsset(101);
        Engine.Run(2);
        Assert.Equal(new[] { 101 }, loaded);
    }

    [Fact]
    public void TheBackStackGivesBackThePanelPushedLast()
    {
        GameObject prepare = new GameObject("PrepareGame");
        prepare.AddComponent<BaseUIStack>();
        int count = UIStackManager.instance.stack.Count;

        UIStackManager.instance.Push(prepare);

        GameObject top = (GameObject)UIStackManager.instance.stack.Peek();
        Assert.Equal(UIType.MapUI, top.GetComponent<BaseUIStack>().GetUItype());
        UIStackManager.instance.Pop();
        Assert.Equal(count, UIStackManager.instance.stack.Count);
    }

    [Fact]
    public void TheGuideShadesTheScreenAndPointsTheFingerAtTheStepsControl()
    {
        GuidManager guide = Open<GuidManager>();
        Transform start = guide.transform.Find("Buttons/Start");

        Assert.True(guide.ShowNextStep());

        Transform top = guide.transform.Find("Top");
        Assert.True(guide.isGuiding());
        Assert.Same(top, guide.m_objectShelter.transform.parent);
        Assert.Equal(-1000f, guide.m_objectShelter.transform.localPosition.z);
        Assert.Equal(new[] { guide.m_objectShelter.transform, start }, top.Cast<Transform>().ToArray());
        Assert.Same(start, guide.spFinger.transform.parent);
        Assert.Equal(new Vector3(0f, 40f, 0f), guide.spFinger.transform.localPosition);
        Assert.True(guide.isCurStep(1));
    }

    [Fact]
    public void AFinishedGuideHidesTheFingerWithTheShadeOrAloneWithoutOne()
    {
        GuidManager guide = Open<GuidManager>();
        guide.SetFingerPosWithoutSetAsLastSibling();
        Assert.Same(guide.transform.Find("Buttons/Start"), guide.spFinger.transform.parent);
        Assert.False(guide.isGuiding());

        Assert.True(guide.ShowNextStep());
        Assert.False(guide.ShowNextStep());

        Assert.Same(guide.m_objectShelter.transform, guide.spFinger.transform.parent);
        Assert.False(guide.isGuiding());
        Assert.False(guide.spFinger.gameObject.activeInHierarchy);
        GuidManager unshaded = Open<GuidManager>();
        unshaded.m_objectShelter = null;
        unshaded.ShowNextStep();
        unshaded.SetEnd();
        Assert.False(unshaded.spFinger.gameObject.activeSelf);
        Assert.False(unshaded.isGuiding());
    }

    [Fact]
    public void TheTimerCountsDownToItsEndTime()
    {
        UITimer timer = Open<UITimer>();

        timer.init(null, DateTime.Now.AddSeconds(3909.9));

        Assert.Equal("01:05:09", timer.m_textTime.text);
    }

    [Fact]
    public void TheTimerKeepsAnUnreachedEndCallsBackEverySecondPastItAndIgnoresInitWhileHidden()
    {
        UITimer timer = Open<UITimer>();
        int ends = 0;
        timer.init(() => ends++, DateTime.Now.AddSeconds(600.9), TypeTimer.Seconds);
        Assert.Equal("600", timer.m_textTime.text);

        timer.init(() => ends++, DateTime.Now.AddSeconds(-1), TypeTimer.Minuts_Seconds);
        Assert.Equal("10:00", timer.m_textTime.text);
        Assert.Equal(0, ends);

        timer.init(() => ends++, DateTime.Now.AddSeconds(-1), TypeTimer.Seconds, true);
        Assert.Equal(1, ends);
        Engine.Run(31);
        Assert.Equal(2, ends);

        timer.gameObject.SetActive(false);
        timer.init(null, DateTime.Now.AddSeconds(600.9), TypeTimer.Seconds, true);
        timer.gameObject.SetActive(true);
        timer.init(null, DateTime.Now.AddSeconds(100.9), TypeTimer.Seconds);
        Assert.Equal("100", timer.m_textTime.text);
    }

    [Fact]
    public void APooledPanelHidesByShrinkingAwayAndShowsAgainFullSize()
    {
        GameHelper.InitPanelNameList(EPanelType.Panel_UI, new List<string> { "YLevelInfoPanel" });
        GameHelper.SetPoolPanelType(EPanelType.Panel_UI);

        GameHelper.ShowPoolPanel("YLevelInfoPanel");
        GameObject panel = m_ui.GetPanel("YLevelInfoPanel");
        Assert.Equal(Vector3.one, panel.transform.localScale);
        Assert.Equal(0f, panel.transform.localPosition.z);
        Assert.Equal(new Vector2(1280f, 720f), ((RectTransform)panel.transform).sizeDelta);

        GameHelper.HidePoolPanel("YLevelInfoPanel");
        Assert.True(panel.activeSelf);
        Assert.Equal(Vector3.zero, panel.transform.localScale);
        Assert.Equal(-10000f, panel.transform.localPosition.z);
    }

    [Fact]
    public void SwitchingPoolTypesDropsOtherGroupsAndAPanelOutsideThePoolReallyHides()
    {
        GameHelper.InitPanelNameList(EPanelType.Panel_UI, new List<string> { "YLevelInfoPanel" });
        GameHelper.InitPanelNameList(EPanelType.Panel_Game, new List<string> { "YPlayerRankPanel" });
        GameHelper.SetPoolPanelType(EPanelType.Panel_UI);

        GameHelper.SetPoolPanelType(EPanelType.Panel_Game);

        Assert.Null(m_ui.GetPanel("YLevelInfoPanel"));
        Assert.Equal(Vector3.zero, m_ui.GetPanel("YPlayerRankPanel").transform.localScale);
        GameHelper.ShowPoolPanel("AlertTip");
        GameHelper.HidePoolPanel("AlertTip");
        Assert.False(m_ui.GetPanel("AlertTip").activeSelf);
        GameHelper.SetPoolPanelType(EPanelType.Panel_Constant);
        Assert.NotNull(m_ui.GetPanel("YLevelInfoPanel"));
    }

    [Fact]
    public void ASwipeAcrossAPanelTurnsItsPage()
    {
        GameObject backpack = new GameObject("Backpack");
        List<string> turns = new List<string>();

        GameHelper.addTouchListener(backpack, () => turns.Add("previous"), () => turns.Add("next"));
        Swipe(backpack, 200f, 400f);

        Assert.Equal(new[] { "next" }, turns);
    }

    [Fact]
    public void AShortDragTurnsNothingALeftSwipeGoesBackAndEachListenerHearsIt()
    {
        GameObject backpack = new GameObject("Backpack");
        List<string> turns = new List<string>();
        GameHelper.addTouchListener(backpack, () => turns.Add("previous"), () => turns.Add("next"));

        Swipe(backpack, 400f, 360f);
        GameHelper.addTouchListener(backpack, () => turns.Add("previous 2"), () => turns.Add("next 2"));
        Swipe(backpack, 400f, 200f);

        Assert.Equal(new[] { "previous", "previous 2" }, turns);
        Assert.Single(backpack.GetComponents<TouchListener>());
    }

    [Fact]
    public void TheRankBarFillsToTheOldValueShareOfTheNew()
    {
        BarCompare bar = Open<BarCompare>();

        bar.Init(30, 60);

        Assert.Equal(0.5f, bar.m_upBar.fillAmount);
    }

    [Fact]
    public void TheAttributeBarGrowsToItsRateAndShowsTheValue()
    {
        BarTextShow bar = Open<BarTextShow>();

        bar.Init(0.5f, 88);

        Assert.Equal(100f, Width(bar.m_bar));
        Assert.Equal("88", bar.m_attributeText.text);
    }

    [Fact]
    public void TheDataCompareShowsTheGainInGreenOverTheOldBar()
    {
        DataCompare compare = Open<DataCompare>();

        compare.Init(40, 55, 100f);

        Assert.Equal("40<color=#7FFF00>+(15)</color>", compare.m_dataCompareText.text);
        Assert.Equal(200f, Width(compare.m_upBar));
        Assert.Equal(275f, Width(compare.m_downBar));
    }

    [Fact]
    public void ALowerValueShowsOnlyTheNewValueAndCollapsesTheGainBar()
    {
        DataCompare compare = Open<DataCompare>();
        compare.m_isShowMinus = true;

        compare.Init(55, 40, 100f);

        Assert.Equal("40<color=#7FFF00>+(0)</color>", compare.m_dataCompareText.text);
        Assert.Equal(200f, Width(compare.m_upBar));
        Assert.Equal(0f, Width(compare.m_downBar));
    }

    [Fact]
    public void TheSliderCompareSetsBothSliders()
    {
        SliderCompare compare = Open<SliderCompare>();

        compare.Init(0.3f, 0.6f);

        Assert.Equal(0.3f, compare.m_upSlider.value);
        Assert.Equal(0.6f, compare.m_downSlider.value);
    }

    [Fact]
    public void TheUpgradeBarGrowsWithTheTimesDone()
    {
        UpgradeProgressBar bar = Open<UpgradeProgressBar>();

        bar.Init(3, 10);

        Assert.Equal(60f, Width(bar.m_upBar), 3);
        Assert.Equal("3/10", bar.m_progressText.text);
    }

    [Fact]
    public void TheProgressRowFillsWholeImagesCenteredOverItsSlots()
    {
        UIProgress progress = Open<UIProgress>();

        progress.init(7);

        Assert.Equal(new[] { -20f, -10f, 0f }, Xs(progress.m_listImageForeground));
        Assert.Equal(new[] { -20f, -10f, 0f, 10f, 20f }, Xs(progress.m_listImageBackground));
    }

    [Fact]
    public void ALowerProgressHidesTheImagesAboveIt()
    {
        UIProgress progress = Open<UIProgress>();
        progress.init(7);

        progress.init(2);

        Assert.Equal(new[] { -20f }, Xs(progress.m_listImageForeground));
        Assert.Equal(3, progress.m_listImageForeground.Count);
    }

    [Fact]
    public void TheStarsShowTheLevel()
    {
        UILevelStar stars = Open<UILevelStar>();

        stars.init(2);

        Assert.Equal(new[] { "star_full", "star_full", "star_empty" }, Sprites(stars.m_listBlood));
    }

    [Fact]
    public void ALostStarFallsAndWithoutAFullSpriteTheFirstStarsOwnIsUsed()
    {
        UILevelStar stars = Open<UILevelStar>();
        stars.m_stringBlood = null;
        stars.init(5);

        stars.init(1);

        Transform fallen = stars.m_listBlood[2].transform.Cast<Transform>().Single();
        Assert.True(fallen.gameObject.activeSelf);
        Assert.Equal(new[] { "star_full", "star_empty", "star_empty" }, Sprites(stars.m_listBlood));
    }

    [Fact]
    public void ThePositionPointsCenterARowAndFillTheCurrentOne()
    {
        UIPositionPoint points = Open<UIPositionPoint>();

        points.init(1, 3);

        Assert.Equal(new[] { -50f, 0f, 50f }, Xs(points.m_listNode));
        Assert.Equal(new[] { "point_empty", "point_fill", "point_empty" }, Sprites(points.m_listNode));
    }

    [Fact]
    public void FewerPointsHideTheSpareOnesAndAnIndexOutsideFillsNone()
    {
        UIPositionPoint points = Open<UIPositionPoint>();
        points.init(1, 3);

        points.init(2, 2);

        Assert.Equal(new[] { -25f, 25f }, Xs(points.m_listNode));
        Assert.Equal(new[] { "point_empty", "point_empty" }, Sprites(points.m_listNode));
    }

    [Fact]
    public void TheNumberShowsADigitSpritePerCharacter()
    {
        UINumber number = Open<UINumber>();

        number.init("305");

        Assert.Equal(new[] { "num_3", "num_0", "num_5" }, Sprites(number.m_listSprite));
    }

    [Fact]
    public void AShorterNumberHidesTheSpareDigits()
    {
        UINumber number = Open<UINumber>();
        number.init("305");

        number.init("7");

        Assert.Equal(new[] { "num_7" }, Sprites(number.m_listSprite));
    }

    [Fact]
    public void TheEnemyBloodBarShowsTheLevelAndShrinksToTheHealthLeft()
    {
        UISliderBlood blood = Open<UISliderBlood>();
        blood.init(5, 100, 100);
        Assert.Equal("Lv.5", blood.m_textLevel.text);
        Assert.Equal(1f, blood.m_transformScale.localScale.x);

        Assert.True(blood.hurtBlood(50));
        Engine.Run(20);

        Assert.Equal(0.5f, blood.m_transformScale.localScale.x);
    }

    [Fact]
    public void TheBloodBarEndsAtTheMinimumAndANewInitStopsItsTween()
    {
        UISliderBlood blood = Open<UISliderBlood>();
        blood.init(5, 100, 100);
        Assert.False(blood.hurtBlood(150));
        Engine.Run(20);
        Assert.Equal(0f, blood.m_transformScale.localScale.x);
        Assert.False(blood.hurtBlood(10));

        blood.init(5, 100, 100);
        blood.hurtBlood(50);
        Engine.Run(3);
        blood.init(6, 100, 100);
        Engine.Run(20);

        Assert.Equal(1f, blood.m_transformScale.localScale.x);
    }

    [Fact]
    public void ARewardShowsTheItemsIconAndCount()
    {
        RewardItemUI reward = Open<RewardItemUI>();

        reward.init(2, 50, "X{0}");

        Assert.Equal("icon_coin", reward.m_icon.sprite.name);
        Assert.Equal("X50", reward.m_labNum.text);
        Assert.False(reward.m_other.activeSelf);
        Assert.False(reward.m_image.enabled);
    }

    [Fact]
    public void ARewardWithoutASpriteHidesItsIconAndCanShowTheExtraMark()
    {
        RewardItemUI reward = Open<RewardItemUI>();

        reward.init(new Item { spriteName = "" }, "{0}", true, Resources.Load<Sprite>("Sprite/double"));

        Assert.False(reward.m_icon.enabled);
        Assert.True(reward.m_other.activeSelf);
        Assert.Equal("double", reward.m_image.sprite.name);
    }

    [Fact]
    public void TheCoinCountFollowsTheInventory()
    {
        ItemManager.instance.AddItemTo(2, 120);
        ItemListener coins = Open<ItemListener>();
        Assert.Equal("120", coins.m_labelNumber.text);

        ItemManager.instance.AddItem(2, 5);

        Assert.Equal("125", coins.m_labelNumber.text);
        Assert.Equal("icon_coin", coins.m_image.sprite.name);
    }

    [Fact]
    public void AHiddenCoinCountCatchesUpWhenShownAgain()
    {
        ItemManager.instance.AddItemTo(2, 120);
        ItemListener coins = Open<ItemListener>();

        coins.gameObject.SetActive(false);
        ItemManager.instance.AddItem(2, 5);
        Assert.Equal("120", coins.m_labelNumber.text);
        coins.gameObject.SetActive(true);

        Assert.Equal("125", coins.m_labelNumber.text);
    }
}
