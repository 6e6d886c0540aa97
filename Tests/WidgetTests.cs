using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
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
    public void ARewardWithoutASpriteHidesItsIconAndCanShowTheExtraMark()
    {
        RewardItemUI reward = Open<RewardItemUI>();

        reward.init(new Item { spriteName = "" }, "{0}", true, Resources.Load<Sprite>("Sprite/double"));

        Assert.False(reward.m_icon.enabled);
        Assert.True(reward.m_other.activeSelf);
        Assert.Equal("double", reward.m_image.sprite.name);
    }
}
