/*
 * Plays levels 6 and 7 and the endless run through the engine and checks what the road and its
 * triggers do to the runner. The checks cover coin, magnet, box and buff pickups; obstacle hits
 * against invincibility, shield and health; the springboard and arc turn; and the deadly drop with
 * its free, paid or refused revive. They also cover the endless stage end and defence point, the
 * power-up buttons, the pet and the camera. Most tests read a value once Distance passes a mark,
 * run on and compare, capturing earlier values into locals before later steps change them. Runner
 * and Distance are shorthand for the player's character and its z position.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// What happens in a running level: the road's pickups, drops, buffs and obstacles, the
/// power-ups, the runner's death and revive, the special triggers, the pet and the camera.
/// Level 6 lays a piece of coins, a treasure box, a buff, a magnet with coins beside the runner's
/// lane after it and a camera trigger, then a piece with two obstacles in the middle lane; level 7
/// a piece with an arc turn and a springboard, one with a deadly drop, then one with an endless
/// stage's end and a defence point with its enemy.
/// </summary>
public class RunEventsTests : RunTest
{
    /// <summary>The items the power-up buttons and offers read start at none.</summary>
    public RunEventsTests()
    {
        // Diamonds (item 1), shield items (item 3) and items 800, 803 and 1000 are zeroed. Each
        // button then finds none and opens its offer, unless a test gives some.
        foreach (int id in new[] { 1, 3, 800, 803, 1000 })
        {
            Items.AddItemTo(id, 0);
        }
    }

    private static Character Runner
    {
        // This is the character of the player control, whose shield, bounce and invincibility
        // flags the tests read.
        get { return PlayerControl.Instance.character; }
    }

    /// <summary>How far the runner is along the level, from the start of its first piece.</summary>
    private static float Distance
    {
        // This is the raw z of the player transform, so marks such as 15 or 151 are world z values
        // on the level's road.
        get { return Player.trans.position.z; }
    }

    [Fact]
    public void RunningThroughTheCoinsOfTheRoadCountsThemAndTheirScore()
    {
        StartLevel(6);
        // No coins are counted before z 15, and three are counted by z 30, where the score has
        // also risen by more than 15.
        Assert.True(RunUntil(() => Distance > 15f, 300));
        float score = DynamicData.RunScore;
        int coins = LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemIDCustom.COIN);

        Assert.True(RunUntil(() => Distance > 30f, 100));

        Assert.Equal(0, coins);
        Assert.Equal(3, LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemIDCustom.COIN));
        Assert.True(DynamicData.RunScore - score > 15f);
    }

    [Fact]
    public void RunningIntoAMagnetPullsTheCoinsBesideTheRunnerToItForTheMagnetsTime()
    {
        StartLevel(6);
        // Up to z 55 no magnet is on. Picking the magnet up removes its PropSpawn, and by z 90
        // three coins beside the lane are counted without the runner crossing them. The magnet
        // flag then clears within a later RunUntil of 300.
        Assert.True(RunUntil(() => Distance > 55f, 600));
        int coins = LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemIDCustom.COIN);
        bool before = Player.flags.isMagnet;

        Assert.True(RunUntil(() => Player.flags.isMagnet, 100));
        PropSpawn magnet = UnityEngine.Object.FindObjectOfType<PropSpawn>();
        Assert.True(RunUntil(() => Distance > 90f, 100));
        int pulled = LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemIDCustom.COIN) - coins;

        Assert.False(before);
        Assert.Null(magnet);
        Assert.Equal(3, pulled);
        Assert.True(RunUntil(() => !Player.flags.isMagnet, 300));
    }

    [Fact]
    public void RunningIntoATreasureBoxCountsItScoresAndPlaysTheBoxAnimation()
    {
        StartLevel(6);
        // The box is found before the runner reaches it, between z 35 and 42. Afterwards the same
        // reference is inactive, the drop manager counts one box and the score has risen by more
        // than 100.
        Assert.True(RunUntil(() => Distance > 35f, 300));
        TresureBox box = UnityEngine.Object.FindObjectOfType<TresureBox>();
        float score = DynamicData.RunScore;

        Assert.True(RunUntil(() => Distance > 42f, 100));

        Assert.Equal(1, ItemDropMgr.BoxCount);
        Assert.True(DynamicData.RunScore - score > 100f);
        Assert.False(box.gameObject.activeSelf);
        Assert.True(GameRunUI.instance.m_objectBoxAni.activeSelf);
    }

    [Fact]
    public void TheBuffPropsOfALevelStandOnTheRoadWhereItsDataPutsThem()
    {
        StartLevel(6);
        // Two runs let the buff spawn. It sits at x 10, z 50 as a 护盾 type with a 3-unit trigger
        // box, with its reward model shown and its hide model not.
        Run(2);

        BaseBuffProp buff = UnityEngine.Object.FindObjectOfType<BaseBuffProp>();
        Assert.Equal(new Vector3(10f, 0f, 50f), buff.transform.position);
        Assert.Equal(BuffPropType.护盾, buff.type);
        Assert.Equal(new Vector3(3f, 3f, 3f), buff.GetComponent<BoxCollider>().size);
        Assert.True(buff.rewardItem.gameObject.activeSelf);
        Assert.False(buff.needhideModel.gameObject.activeSelf);
    }

    [Fact]
    public void TheRolesShieldTakesTheFirstObstacleAndTheNextCostsAHealthPoint()
    {
        StartLevel(6);
        // After one step the role's own shield is up with 3 health. The first obstacle, passed by
        // z 151, only takes the shield and leaves the runner invincible at 3 health. The second,
        // passed by z 191, costs a point and shakes the camera, and no obstacle is found
        // afterwards.
        Run(1);
        bool shielded = Runner.isShield;
        string health = GameRunUI.instance.m_textPlayerHP.text;
        Assert.True(RunUntil(() => Distance > 151f, 600));
        bool shieldAfterHit = Runner.isShield;
        bool invincible = Runner.isInvicinble;
        string healthAfterFirst = GameRunUI.instance.m_textPlayerHP.text;

        Assert.True(RunUntil(() => Distance > 191f, 300));
        Vector3 shake = CameraFollow.Instance.animTrans.localPosition;

        Assert.True(shielded);
        Assert.Equal("3", health);
        Assert.False(shieldAfterHit);
        Assert.True(invincible);
        Assert.Equal("3", healthAfterFirst);
        Assert.Equal("2", GameRunUI.instance.m_textPlayerHP.text);
        Assert.NotEqual(Vector3.zero, shake);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ObstacleComponent>());
    }

    /// <summary>An obstacle of the road's pool, ready, beside the runner's way.</summary>
    private static ObstacleComponent Obstacle()
    {
        // Spawning from the pool and moving 100 units to the right keeps the runner's own movement
        // from touching the obstacle. Init readies it like a road obstacle, so only Hit decides
        // when it is struck.
        GameObject go = LTPoolManager.Instance.Spawn("Obstacle", 1);
        go.transform.position = Player.trans.position + Vector3.right * 100f;
        ObstacleComponent obstacle = go.GetComponent<ObstacleComponent>();
        obstacle.Init();
        return obstacle;
    }

    /// <summary>The runner touches the obstacle: the engine tells the obstacle's trigger.</summary>
    private static void Hit(ObstacleComponent obstacle)
    {
        // SendMessage calls OnTriggerEnter on the obstacle's components with the runner's
        // CharacterController as the collider, as the engine would on contact.
        obstacle.SendMessage("OnTriggerEnter", Runner.characterController);
    }

    [Fact]
    public void AnObstacleIsTakenByInvincibilityFirstThenByTheShieldThenByTheHealth()
    {
        StartLevel(6);
        Run(1);
        // A shield of 5f and an invincibility of 1f are both on, so the hits that follow trace the
        // order: invincibility, then shield, then health.
        Player.skillControl.EquipItemShield(5f);
        Runner.healthy.SetInvincible(1f, false);
        float score = DynamicData.RunScore;

        // While the runner is invincible, the obstacle is knocked away: it is recycled, the shield
        // is kept and the knock scores at least 100.
        ObstacleComponent knocked = Obstacle();
        Hit(knocked);
        bool shieldedAfterKnock = Runner.isShield;
        float comboScore = DynamicData.RunScore - score;
        // After Run(31) the invincibility is over. The next obstacle only strips the shield and is
        // not recycled, which grants new invincibility; during it the following obstacle is
        // recycled with health still 3.
        Run(31);
        ObstacleComponent first = Obstacle();
        Hit(first);
        bool firstBroken = first.isRecycle;
        ObstacleComponent last = Obstacle();
        Hit(last);
        bool lastBroken = last.isRecycle;
        bool invincibleAfterShield = Runner.isInvicinble;
        string healthAfterShield = GameRunUI.instance.m_textPlayerHP.text;
        // With that invincibility over, a hit takes health to 2, and a second hit at once does
        // nothing while the runner blinks. Two more hits, each after Run(61), take health to 1 and
        // then 0, and the game state becomes Die.
        Run(46);
        Hit(Obstacle());
        string healthAfterHit = GameRunUI.instance.m_textPlayerHP.text;
        Hit(Obstacle());
        string healthWhileBlinking = GameRunUI.instance.m_textPlayerHP.text;
        Run(61);
        Hit(Obstacle());
        Run(61);
        Hit(Obstacle());

        Assert.True(shieldedAfterKnock);
        Assert.True(comboScore >= 100f);
        Assert.True(knocked.isRecycle);
        Assert.False(firstBroken);
        Assert.True(lastBroken);
        Assert.False(Runner.isShield);
        Assert.True(invincibleAfterShield);
        Assert.Equal("3", healthAfterShield);
        Assert.Equal("2", healthAfterHit);
        Assert.Equal("2", healthWhileBlinking);
        Assert.Equal("0", GameRunUI.instance.m_textPlayerHP.text);
        Assert.Equal(GameState.Die, Master.GameState);
    }

    [Fact]
    public void ASpringboardBouncesTheRunnerThroughTheAirToItsTarget()
    {
        StartLevel(7);
        // The springboard is met at z 59–61, and the highest y is tracked each step while
        // bouncing, rising above 5. The runner lands at z 89–91 on y 0 with no health lost.
        Assert.True(RunUntil(() => Runner.isBounce, 400));
        float takeOff = Distance;
        float top = 0f;

        Assert.True(RunUntil(() =>
        {
            top = Mathf.Max(top, Player.trans.position.y);
            return !Runner.isBounce;
        }, 100));

        Assert.InRange(takeOff, 59f, 61f);
        Assert.True(top > 5f);
        Assert.InRange(Distance, 89f, 91f);
        Assert.Equal(0f, Player.trans.position.y, 2);
        Assert.Equal("3", GameRunUI.instance.m_textPlayerHP.text);
    }

    [Fact]
    public void TheShieldButtonSpendsAShieldItemAndShieldsTheRunnerForItsTimeOrOffersItsPurchase()
    {
        Items.AddItemTo(3, 1);
        StartLevel(6);
        Run(1);
        Transform run = Panel(GameRunUI.c_name);
        // The role's shield is removed first, so any shield after the click can only come from the
        // button. The click uses the one shield item and gives one charge; the shield still holds
        // after Run(145) and is gone after Run(10) more. With no items left, the next click pauses
        // the run and opens the purchase offer.
        Player.skillControl.DestroyShield();

        Click(run, "Controls/Shield");
        bool shielded = Runner.isShield && Player.skillControl.IsHasShield();
        int charges = Runner.shieldItemCount;
        Run(145);
        bool shieldedBeforeItsEnd = Runner.isShield;
        Run(10);
        bool shieldedAfterItsEnd = Runner.isShield || Player.skillControl.IsHasShield();
        Click(run, "Controls/Shield");

        Assert.True(shielded);
        Assert.Equal(1, charges);
        Assert.True(shieldedBeforeItsEnd);
        Assert.False(shieldedAfterItsEnd);
        Assert.Equal(0, Items.GetItem(3).Count);
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.NotNull(Panel("YGameSkillBuyPanel"));
    }

    [Fact]
    public void TheDoubleAttackButtonDoublesTheDamageForItsTimeWithItsTipShown()
    {
        Items.AddItemTo(1000, 1);
        StartLevel(6);
        Run(1);

        // DoubleDamageTime reads 8 right after the click, and the tip and the pickup effect show.
        // The tip is still up after Run(235) and gone after Run(10) more, and the single item 1000
        // is used up.
        Click(Panel(GameRunUI.c_name), "Controls/DoubleAttack");
        float time = BulletCreateUtils.Instance.DoubleDamageTime;
        bool tip = GameRunUI.instance.m_objectDoubleAttackTip.activeSelf;
        Run(235);
        bool tipBeforeTheEnd = GameRunUI.instance.m_objectDoubleAttackTip.activeSelf;
        Run(10);

        Assert.Equal(8f, time);
        Assert.True(tip);
        Assert.True(GameRunUI.instance.m_objectGetPropEffect.activeSelf);
        Assert.True(tipBeforeTheEnd);
        Assert.False(GameRunUI.instance.m_objectDoubleAttackTip.activeSelf);
        Assert.Equal(0, Items.GetItem(1000).Count);
    }

    [Fact]
    public void TheRolesShieldHoldsAsManyChargesAsItsLevelGives()
    {
        // Item 100 at level 4 gives the role's shield two charges at the start of the run.
        Items.UpgradeItemTo(100, 4);
        StartLevel(6);
        Run(1);

        Assert.True(Runner.isShield);
        Assert.Equal(2, Runner.shieldRemainCount);
    }

    /// <summary>
    /// Runs level 7 into its deadly drop; the runner dies there.
    /// </summary>
    private static void RunIntoTheDrop()
    {
        // Level 7's second piece holds the drop, and the runner is expected to die there within
        // 900 steps.
        StartLevel(7);
        Assert.True(RunUntil(() => Master.GameState == GameState.Die, 900));
    }

    [Fact]
    public void AFreeReviveBringsTheRunnerBackAfterItFallsToItsDeath()
    {
        // Item 100 at level 5 gives a free revive. The runner falls at z 158–161 and stays dead
        // for Run(30), then runs again with 3 health and a revive count of 1, with no offer panel,
        // moving on past where it fell.
        Items.UpgradeItemTo(100, 5);
        RunIntoTheDrop();
        float fell = Distance;
        Run(30);
        bool stillDead = Master.GameState == GameState.Die;

        Assert.True(RunUntil(() => Master.GameState == GameState.Running, 30));
        Run(10);

        Assert.InRange(fell, 158f, 161f);
        Assert.True(stillDead);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.复活次数));
        Assert.Equal("3", GameRunUI.instance.m_textPlayerHP.text);
        Assert.Null(Panel("GameRevivePanel"));
        Assert.True(Distance > fell);
    }

    [Fact]
    public void WithNoFreeReviveTheReviveOfferOpensAndBillingRefusesThePaidRevive()
    {
        // Without a free revive the offer opens with a cost of 10 and a countdown of 10. The
        // constructor left no diamonds, so Revive is refused: the panel stays, the game stays
        // paused and the revive count is 0. After Run(30) the countdown reads 9, and GiveUp then
        // swaps the offer for the fail panel.
        RunIntoTheDrop();
        Assert.True(RunUntil(() => Panel("GameRevivePanel") != null, 60));
        Transform offer = Panel("GameRevivePanel");
        string cost = TextOf(offer, "Revive/Cost");
        string time = TextOf(offer, "Time");

        Click(offer, "Revive");
        Run(30);
        string timeLater = TextOf(offer, "Time");

        Assert.Equal("10", cost);
        Assert.Equal("10", time);
        Assert.NotNull(Panel("GameRevivePanel"));
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal("9", timeLater);
        Assert.Equal(0, GameDataManager.getVali(G_DataType.复活次数));

        Click(offer, "GiveUp");

        Assert.Null(Panel("GameRevivePanel"));
        Assert.NotNull(Panel("YFailPanel"));
    }

    [Fact]
    public void APaidReviveTakesTheDiamondsAndTheRunGoesOn()
    {
        // 15 diamonds cover the cost of 10, leaving 5, and the run goes on with the revive
        // counted.
        Items.AddItemTo(1, 15);
        RunIntoTheDrop();
        Assert.True(RunUntil(() => Panel("GameRevivePanel") != null, 60));

        Click(Panel("GameRevivePanel"), "Revive");
        Run(1);

        Assert.Equal(5, Items.GetItem(1).Count);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Null(Panel("GameRevivePanel"));
        Assert.Equal(1, GameDataManager.getVali(G_DataType.复活次数));
    }

    [Fact]
    public void AReviveOfferLeftToRunOutFailsTheLevel()
    {
        RunIntoTheDrop();
        Assert.True(RunUntil(() => Panel("GameRevivePanel") != null, 60));

        // Left alone, the countdown ends within 330 steps and the fail panel replaces the offer.
        // The stored revive time stays at 10.
        Assert.True(RunUntil(() => Panel("YFailPanel") != null, 330));

        Assert.Null(Panel("GameRevivePanel"));
        Assert.Equal(10, GameDataManager.getVali(G_DataType.GameReviveTime));
    }

    [Fact]
    public void TheFreeRevivesOfTheRoleAreUsedUpOneDeathEachThenTheOfferComes()
    {
        // With item 100 at level 5, the endless run revives free from its first death (count 1).
        // The second death brings the sales push instead, and the count stays at 1.
        Items.UpgradeItemTo(100, 5);
        StartEndless();
        Assert.True(RunUntil(() => Master.GameState == GameState.Die, 900));
        Assert.True(RunUntil(() => Master.GameState == GameState.Running, 60));
        int revives = GameDataManager.getVali(G_DataType.复活次数);

        Assert.True(RunUntil(() => Master.GameState == GameState.Die, 900));

        Assert.True(RunUntil(() => Panel("PushPanel") != null, 60));
        Assert.Equal(1, revives);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.复活次数));
    }

    /// <summary>
    /// The endless run, whose pieces start as level 7's, into its deadly drop, the run having been
    /// revived the given number of times.
    /// </summary>
    private static void RunEndlessIntoTheDrop(int revives)
    {
        StartEndless();
        // The revive count is set before the death so the test chooses which branch the death
        // takes: 0 leads to the sales push, 20 to the game-over screen.
        GameDataManager.setVal(G_DataType.复活次数, revives);
        Assert.True(RunUntil(() => Master.GameState == GameState.Die, 900));
    }

    [Fact]
    public void AnEndlessRunsDeathOpensTheSalesPushWhosePaidReviveBillingRefusesAndWhoseCloseShowsTheResult()
    {
        RunEndlessIntoTheDrop(0);
        Assert.True(RunUntil(() => Panel("PushPanel") != null, 60));
        Transform push = Panel("PushPanel");
        // The push offers a revive and an upgrade. Continue with no diamonds is refused: the push
        // stays, no revive panel opens and the game stays paused. Close then ends the run and
        // shows UIGameResult.
        string revive = TextOf(push, "Continue/Label");
        string upgrade = TextOf(push, "Buy/Label");

        Click(push, "Continue");
        Run(2);
        bool stillOffered = Panel("PushPanel") != null;
        GameState state = Master.GameState;
        Click(push, "Close");

        Assert.Equal("复活", revive);
        Assert.Equal("升级", upgrade);
        Assert.Null(Panel("GameRevivePanel"));
        Assert.True(stillOffered);
        Assert.Equal(GameState.Pause, state);
        Assert.Null(Panel("PushPanel"));
        Assert.Null(Panel(GameRunUI.c_name));
        Assert.NotNull(Panel("UIGameResult"));
    }

    [Fact]
    public void TheFishingActivityStartsTheEndlessRunWithTheCoinsItCosts()
    {
        // The 60 coins pay for the fishing start and are all spent. The run starts as the endless
        // level with ship 1300, noEndLess set to 1 and shootFishActivity set to -1, and is awaited
        // until it runs with the load panel gone.
        Items.AddItemTo(2, 60);

        UIActivity.Show();
        Click(Panel("UIActivity"), "Fish");
        Transform intro = Panel("UIActivityIntroduction");
        Assert.Equal("出海钓鱼，钓到的鱼可以拿到鱼市卖钱", TextOf(intro, "Introduction"));
        Click(intro, "Start");
        Assert.True(RunUntil(() => Master.GameState == GameState.Running && !IsShown("LoadGameScenePanel"), 100));

        Assert.Equal(0, Items.GetItem(2).Count);
        Assert.Equal(1300, ShipManager.instance.getCurrentShip());
        Assert.Equal(1, GameDataManager.getVali(G_DataType.noEndLess));
        Assert.Equal(-1, GameDataManager.getVali(G_DataType.shootFishActivity));
        Assert.Equal(RowingModelLevelInterface.EndlessLevelID, ModelLevelManager.instance.CurLevelID);
        Assert.True(IsShown(GameRunUI.c_name));
    }

    [Fact]
    public void AnEndlessRunRevivedTwentyTimesEndsInTheGameOverScreenWithoutAnOffer()
    {
        // With 20 revives already taken, the death goes straight to GameOverPanel, with no push
        // and the run UI removed.
        RunEndlessIntoTheDrop(20);

        Assert.True(RunUntil(() => Panel("GameOverPanel") != null, 60));

        Assert.Null(Panel("PushPanel"));
        Assert.Null(Panel(GameRunUI.c_name));
    }

    [Fact]
    public void TheArcTurnTriggerTurnsTheRunnerOverTheDistanceItGives()
    {
        StartLevel(7);
        Transform model = Player.characterModelCtrl.ParentTrans;
        // The arc turn begins past z 19. Two steps in, the model's yaw is between 0 and 30, and
        // after Run(40) it has reached 30, to one decimal.
        Assert.True(RunUntil(() => Distance > 19f, 300));
        Run(2);
        float turning = model.localEulerAngles.y;

        Run(40);

        Assert.True(turning > 0f && turning < 30f);
        Assert.Equal(30f, model.localEulerAngles.y, 1);
    }

    /// <summary>
    /// Level 7 with a free revive for its drop, run on into its third piece until the condition
    /// holds.
    /// </summary>
    private static void RunOnAfterTheDrop(Func<bool> condition)
    {
        // Item 100 at level 5 makes the drop's revive free so the run can reach the third piece;
        // up to 1200 steps are allowed for the condition.
        Items.UpgradeItemTo(100, 5);
        StartLevel(7);
        Assert.True(RunUntil(condition, 1200));
    }

    [Fact]
    public void TheDefenceTriggerHoldsTheRunnerUntilItsWaveOfEnemiesIsGone()
    {
        // At the defence point the runner is held at z 257–259 and is unmoved after Run(30),
        // facing one enemy. Hurting that enemy by 100 ends the wave, the hold is released within
        // 120 steps, and the runner moves on more than 1 past where it stood.
        RunOnAfterTheDrop(() => FixedPointContainer.Instance.IsStand);
        Run(2);
        float held = Distance;
        Run(30);
        float heldLater = Distance;
        int wave = EnemyManager.Instance.TotalList.Count;

        EnemyManager.Instance.TotalList[0].OnHurt(100, Vector3.forward);
        Assert.True(RunUntil(() => !FixedPointContainer.Instance.IsStand, 120));
        Run(10);

        Assert.InRange(held, 257f, 259f);
        Assert.Equal(held, heldLater);
        Assert.Equal(1, wave);
        Assert.True(Distance > held + 1f);
    }

    [Fact]
    public void AStageEndTriggerOfTheEndlessLevelSetsItsAirEnemies()
    {
        // The endless stage end lies between z 240 and 250. Before it the air enemy level is 0;
        // after it the level is 3 with 50 hit points. The free revive lets the run survive the
        // drop to get there.
        Items.UpgradeItemTo(100, 5);
        StartEndless();
        Assert.True(RunUntil(() => Distance > 240f, 1200));
        int level = LevelModelManager.Instance.airEnemyLevel;

        Assert.True(RunUntil(() => Distance > 250f, 60));

        Assert.Equal(0, level);
        Assert.Equal(3, LevelModelManager.Instance.airEnemyLevel);
        Assert.Equal(50, LevelModelManager.Instance.airEnemyHp);
    }

    [Fact]
    public void TheEquippedPetCalledInJoinsTheRunAheadOfTheRunnerFiresAndLeaves()
    {
        // Item 31 is owned, at level 1 and equipped, so SummonPet calls it in rather than offering
        // it. The summon panel pauses the game and is still up after Run(30); then the pet
        // controller appears and the game runs. After another Run(30) the pet's model shows 9
        // units ahead of the runner with bullets in play, and the pet leaves within 300 steps with
        // its object deactivated.
        Items.AddItemTo(31, 1);
        Items.UpgradeItemTo(31, 1);
        PetManagerY.instance.SetEquippedPet(31);
        StartLevel(6);
        Run(1);

        Click(Panel(GameRunUI.c_name), "Controls/SummonPet");
        Transform summon = Panel("YPetSummonPanel");
        GameState during = Master.GameState;
        Run(30);
        bool stillSummoning = Panel("YPetSummonPanel") != null;
        Assert.True(RunUntil(() => PetController.Instance != null, 40));
        PetController pet = PetController.Instance;
        Run(30);
        bool shown = pet.transform.Find("model").gameObject.activeSelf;
        float ahead = pet.transform.position.z - Distance;
        bool firing = UnityEngine.Object.FindObjectsOfType<Bullet>().Length > 0;

        Assert.Equal(GameState.Pause, during);
        Assert.True(stillSummoning);
        Assert.Null(Panel("YPetSummonPanel"));
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.True(shown);
        Assert.Equal(9f, ahead, 0);
        Assert.True(firing);
        Assert.True(RunUntil(() => PetController.Instance == null, 300));
        Assert.False(pet.gameObject.activeSelf);
    }

    [Fact]
    public void TheRunsCameraTakesItsLevelsSetupThenTheSetupOfACameraTriggerItPasses()
    {
        StartLevel(6);
        // The level's camera setup is read at the start: distance 12 and field of view 60. The
        // trigger near z 78 moves it to distance 15, height 8 and view 50. The view is still
        // easing one step after the trigger and reaches 50 after Run(120), with the target at
        // local (0, 2, 0).
        CameraFollow follow = CameraFollow.Instance;
        float distance = follow.distance;
        float fieldOfView = follow.cam.fieldOfView;
        Assert.True(RunUntil(() => Distance > 78f, 300));
        Run(1);
        float easing = follow.cam.fieldOfView;

        Run(120);

        Assert.Equal(12f, distance);
        Assert.Equal(60f, fieldOfView);
        Assert.Equal(15f, follow.distance);
        Assert.Equal(8f, follow.height);
        Assert.NotEqual(50f, easing);
        Assert.Equal(50f, follow.cam.fieldOfView);
        Assert.Equal(new Vector3(0f, 2f, 0f), follow.target.localPosition);
    }
}
