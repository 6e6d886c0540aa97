/*
 * Plays levels 4, 5 and 8 frame by frame through the run-test harness, checking shooting, bullet
 * kinds, enemy behaviour, boss phases and level goals. Tests reach the game through its
 * singletons. Small helpers wrap the gun, the HUD, the first living enemy of a type, the first
 * active component of a type, and a shot the bullet manager keeps. Most tests wait with RunUntil
 * on a condition and a frame limit, keep readings taken mid-run in locals, and assert them at the
 * end. Gun state carries across calls within one test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shooting, enemies and bosses in a running level. Level 4 holds a ground, an air and a walking
/// enemy (its target: two of the air and walking kind), level 5 the carrot boss, level 8 the cat
/// boss and a parachute enemy that carries a gun. The stand-in has no physics: a ray hits nothing,
/// so a shot that a ray would have aimed at an enemy is made by the call the bullet manager makes
/// with the enemy the ray found, and the engine's trigger messages are sent as the engine would
/// send them.
/// </summary>
public class RunCombatTests : RunTest
{
    /// <summary>
    /// The gun's firing-rate wait, pending change and double-damage time are shared by every call
    /// made through this within a test.
    /// </summary>
    private static BulletCreateUtils Gun
    {
        get { return BulletCreateUtils.Instance; }
    }

    private static Transform HUD(string path)
    {
        return GameRunUI.instance.transform.Find(path);
    }

    /// <summary>
    /// Returns the first enemy of type T in the manager's list that is not dead, or null; RunUntil
    /// conditions poll this until one spawns.
    /// </summary>
    private static T Enemy<T>() where T : EnemyBase
    {
        return EnemyManager.Instance.TotalList.OfType<T>().FirstOrDefault(e => !e.CheckDead());
    }

    private static T Live<T>() where T : Component
    {
        // Only components whose object is active in the hierarchy count, so deactivated pooled
        // bullets and spent items are skipped.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// A shot at an enemy the tap's ray found: the gun's bullet, as the bullet manager makes and
    /// keeps it.
    /// </summary>
    private static Bullet ShootAt(EnemyBase enemy)
    {
        // CreateDefaultBullet returns null while the firing rate holds a shot back, so only a real
        // bullet goes to the manager. Callers that must land a shot retry inside RunUntil.
        Bullet bullet = Gun.CreateDefaultBullet(enemy, enemy.CenterPoint.position);
        if (bullet != null)
        {
            BulletManager.instance.AddBullet(bullet);
        }
        return bullet;
    }

    private static int RunCoins
    {
        get { return LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemIDCustom.COIN); }
    }

    [Fact]
    public void ATapFiresTheGunAtTheTappedPointAndTheSpentBulletGoesBackToItsPool()
    {
        StartLevel(4);
        // Thirty frames let the level start before the tap.
        Run(30);

        Player.OnPointerDown(new PointerEventData(null) { position = new Vector2(640f, 400f) });
        Bullet bullet = Live<CommBullet>();
        Vector3 start = bullet.transform.position;
        // Tap effects are children of Tips whose names start with "Click("; at least one must be
        // active right after the tap.
        bool clickShown = HUD("Tips").Cast<Transform>().Any(t => t.name.StartsWith("Click(") && t.gameObject.activeSelf);
        Run(10);
        float flown = Vector3.Distance(start, bullet.transform.position);
        // The ray from the tapped point gives the aim. A dot product above 0.9 keeps the bullet
        // within about 26 degrees of it.
        Ray ray = CameraFollow.Instance.cam.ScreenPointToRay(new Vector3(640f, 400f, 0f));

        // 100 is the starting gun's bullet damage, and the ChangeGun button is hidden with no side
        // weapon set.
        Assert.Equal(100, bullet.Damage);
        Assert.True(clickShown);
        Assert.False(HUD("Controls/ChangeGun").gameObject.activeSelf);
        Assert.True(flown > 30f);
        Assert.True(Vector3.Dot(bullet.Direction, ray.direction) > 0.9f);
        // The spent bullet is deactivated back into its pool within 120 frames.
        Assert.True(RunUntil(() => !bullet.gameObject.activeSelf, 120));
    }

    [Fact]
    public void TheChangeGunButtonSwitchesToTheSideGunOnceTheChangeAnimationSaysSoAndTheSideGunFiresItsBullets()
    {
        // Owning item 1101 at level 1 and setting it as side weapon makes the ChangeGun button
        // usable.
        Items.AddItemTo(1101, 1);
        Items.UpgradeItemTo(1101, 1);
        GunManager.instance.SetSideWeaponItemID(1101);
        StartLevel(4);
        Run(30);
        Button change = HUD("Controls/ChangeGun").GetComponent<Button>();
        Transform model = Player.characterModelCtrl.modelTrans;

        change.onClick.Invoke();
        // Right after the click the change is only pending (kind 2 waiting), and the tap shows
        // kind 1 still fires.
        int pending = Gun.WaitToChangeKind;
        int stillFiring = Gun.CurrentKind;
        Player.OnPointerDown(new PointerEventData(null) { position = new Vector2(640f, 400f) });
        bool oldGunFired = Live<CommBullet>() != null;
        // A second click while the change is pending does not reverse it. After 20 frames the
        // current kind is 2, Gun2 shows instead of Gun1, and a tap fires a lightning-chain bullet.
        change.onClick.Invoke();
        Run(20);
        Player.OnPointerDown(new PointerEventData(null) { position = new Vector2(640f, 400f) });

        Assert.Equal(2, pending);
        Assert.Equal(1, stillFiring);
        Assert.True(oldGunFired);
        Assert.Equal(2, Gun.CurrentKind);
        Assert.False(model.Find("Guns/Gun1").gameObject.activeSelf);
        Assert.True(model.Find("Guns/Gun2").gameObject.activeSelf);
        Assert.NotNull(Live<LightningChainBullet>());
    }

    /// <summary>
    /// The other kinds of bullet the guns and pets fire (2 lightning chain, 4 laser, 5 laser 2,
    /// 6 curve-tracing, 7 ejection) fly from the gun to the parachute enemy and hurt it; the
    /// ejection bullet is carried by the engine's physics, so the hit is the trigger message the
    /// engine sends when it reaches the enemy.
    /// </summary>
    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    public void EachKindOfBulletReachesTheEnemyItIsFiredAtAndHurtsIt(int kind)
    {
        StartLevel(4);
        // Waits up to 300 frames for a parachute enemy that can be hit.
        Assert.True(RunUntil(() => Enemy<AirEnemy>() != null && Enemy<AirEnemy>().CanShoot(), 300));
        AirEnemy air = Enemy<AirEnemy>();

        Bullet bullet = Gun.CreateBullet(kind, Gun.CurrentGunConfig.Point, air, air.CenterPoint.position);
        // Damage is fixed at 10 whatever the kind, so every kind must leave the same bar.
        bullet.Damage = 10;
        BulletManager.instance.AddBullet(bullet);
        if (bullet is EjectionBullet)
        {
            bullet.SendMessage("OnTriggerEnter", air.GetComponent<Collider>());
        }
        // The bar settling at exactly 1/3 with the enemy alive shows the hit was applied once, not
        // repeated each frame.
        Assert.True(RunUntil(() => air.blood.m_transformScale.localScale.x < 0.34f, 60));

        Assert.False(air.CheckDead());
        Assert.Equal(1f / 3f, air.blood.m_transformScale.localScale.x, 3);
    }

    [Fact]
    public void ShootingDownTheLevelsTargetEnemiesCountsThemStraightensTheRunAndWinsTheLevel()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<AirEnemy>() != null && Enemy<AirEnemy>().CanShoot(), 300));
        AirEnemy air = Enemy<AirEnemy>();
        // The air enemy dies from this single shot, and the HUD then reads 1/2 with the goal not
        // yet met.
        ShootAt(air);
        Assert.True(RunUntil(() => air.CheckDead(), 60));
        string afterOne = HUD("EnemyNum/Number").GetComponent<Text>().text;
        bool reachedAfterOne = LevelModelManager.Instance.isReachedTarget;
        Assert.True(RunUntil(() => Enemy<Walker>() != null, 100));
        Walker walker = Enemy<Walker>();
        // The walker may appear within the gun's firing wait, so the shot is retried until a
        // bullet is made.
        Assert.True(RunUntil(() => ShootAt(walker) != null, 30));
        Assert.True(RunUntil(() => !walker.gameObject.activeSelf, 60));

        Assert.True(HUD("EnemyNum").gameObject.activeSelf);
        Assert.False(HUD("Target/Tips").gameObject.activeSelf);
        Assert.Equal("1/2", afterOne);
        Assert.False(reachedAfterOne);
        Assert.Equal("2/2", HUD("EnemyNum/Number").GetComponent<Text>().text);
        Assert.True(LevelModelManager.Instance.isReachedTarget);
        Assert.Equal(2, LevelModelManager.Instance.TotalEnemy);
        // Meeting the goal sets the runner's speed to 30. The win panel follows within 600 frames,
        // and the fail panel is not shown.
        Assert.Equal(30f, Player.currentSpeed);
        Assert.True(RunUntil(() => IsShown("YWinPanel"), 600));
        Assert.False(IsShown("YFailPanel"));
        // Fifteen of item 1 are set before the retreat panel is shown; retreating leaves the
        // follow camera active.
        Items.AddItemTo(1, 15);
        GameRetreatPanel.Show();
        Click(GameRetreatPanel.Name, "Retreat");
        Assert.True(CameraFollow.Instance.cam.gameObject.activeSelf);
    }

    [Fact]
    public void AParachuteEnemyShotDownDropsItsItemWhichFliesToTheRunnerAndGivesItsPowerUp()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<AirEnemy>() != null && Enemy<AirEnemy>().CanShoot(), 300));
        AirEnemy air = Enemy<AirEnemy>();
        // Shield charges before the drop, compared after the pickup.
        int charges = Player.character.shieldItemCount;

        ShootAt(air);
        Assert.True(RunUntil(() => Live<FlyToHero>() != null, 60));
        FlyToHero item = Live<FlyToHero>();
        // Unity's overloaded equality makes the destroyed item compare equal to null, which marks
        // its arrival at the runner.
        Assert.True(RunUntil(() => item == null, 150));

        Assert.Equal(charges + 1, Player.character.shieldItemCount);
        Assert.True(Player.character.isShield);
    }

    /// <summary>
    /// Level 8's parachute enemy, shot down, drops the gun it carries, which flies to the runner and
    /// is lent for ten seconds: the shots at the cat boss are that gun's, then the gun held before
    /// comes back; the win offers the lent gun, bought for the diamonds of its price.
    /// </summary>
    [Fact]
    public void AGunDroppedByAShotDownEnemyIsLentForItsTimeAndTheWinOffersItForItsPrice()
    {
        // Ten of item 1 cover the X10 price offered at the win.
        Items.AddItemTo(1, 10);
        StartLevel(8);
        Assert.True(RunUntil(() => Enemy<AirEnemy>() != null && Enemy<AirEnemy>().CanShoot(), 300));
        ShootAt(Enemy<AirEnemy>());
        // The dropped gun switches the current kind to 2 within 120 frames; Time.time marks the
        // moment.
        Assert.True(RunUntil(() => Gun.CurrentKind == 2, 120));
        float lentAt = Time.time;
        CatBoss cat = Live<CatBoss>();
        Bullet lentShot = null;
        Assert.True(RunUntil(() =>
        {
            // Keeps the last bullet actually made, since frames inside the firing wait return
            // null.
            lentShot = ShootAt(cat) ?? lentShot;
            return cat.CheckDead();
        }, 120));
        // The earlier gun (kind 1) comes back. The 9.8 to 10.5 second window allows for frame
        // steps around the ten-second loan.
        Assert.True(RunUntil(() => Gun.CurrentKind == 1, 330));
        float lentFor = Time.time - lentAt;
        Assert.True(RunUntil(() => IsShown("YGameGunBuy"), 600));
        Transform offer = Panel("YGameGunBuy");
        string price = TextOf(offer, "Buy/Price");
        int diamonds = Items.GetItem(1).Count;
        // Buying grants one 1101 and takes exactly the 10 shown.
        Click(offer, "Buy");

        Assert.IsType<LightningChainBullet>(lentShot);
        Assert.InRange(lentFor, 9.8f, 10.5f);
        Assert.Equal("X10", price);
        Assert.Equal(1, Items.GetItem(1101).Count);
        Assert.Equal(diamonds - 10, Items.GetItem(1).Count);
    }

    [Fact]
    public void TheGroundEnemyComesOutWhenTheRunnerIsNearRunsAtItAndTakesItsShieldWhenTheyMeet()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<Enemy>() != null, 200));
        Enemy enemy = Enemy<Enemy>();
        // Distance ahead of the runner when the enemy comes out, expected between 55 and 62.
        float gap = enemy.transform.position.z - Player.trans.position.z;
        float from = enemy.transform.position.z;
        bool shielded = Player.character.isShield;

        Assert.True(RunUntil(() => !enemy.gameObject.activeSelf, 150));

        Assert.InRange(gap, 55f, 62f);
        // The enemy moves more than 10 units toward the runner and ends within 2 of the runner's
        // z. It takes the shield and leaves health at 3.
        Assert.True(enemy.transform.position.z < from - 10f);
        Assert.InRange(enemy.transform.position.z - Player.trans.position.z, -2f, 2f);
        Assert.True(shielded);
        Assert.False(Player.character.isShield);
        Assert.Equal(3, Healthy.instance.HealthyValue);
    }

    [Fact]
    public void TheParachuteEnemyFallsInNearTheRunnerAndOnItsAttackAnimationThrowsAnAxeThatHurtsIt()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<AirEnemy>() != null, 300));
        AirEnemy air = Enemy<AirEnemy>();
        // It starts above height 10 and is at height 0 by the time its Attack_Right animation
        // plays.
        float startHeight = air.transform.position.y;
        Assert.True(RunUntil(() => air.selfAnimation.IsPlaying("Attack_Right"), 120));
        float landedHeight = air.transform.position.y;
        int health = Healthy.instance.HealthyValue;

        Assert.True(RunUntil(() => Live<FlyWeapon>() != null, 30));
        FlyWeapon axe = Live<FlyWeapon>();
        // The thrown axe leaves the enemy's hand empty and costs one health before it deactivates.
        Assert.True(RunUntil(() => !axe.gameObject.activeSelf, 60));

        Assert.True(startHeight > 10f);
        Assert.Equal(0f, landedHeight, 3);
        Assert.False(air.weapon.weaponInHand.activeSelf);
        Assert.Equal(health - 1, Healthy.instance.HealthyValue);
    }

    [Fact]
    public void TheWalkingEnemyWalksToItsSpotThrowsAxesThereAndLeaves()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<Walker>() != null, 300));
        Walker walker = Enemy<Walker>();
        float start = walker.transform.position.z;
        // The walker first moves at least 19.5 units forward to its spot within 90 frames.
        Assert.True(RunUntil(() => walker.transform.position.z >= start + 19.5f, 90));
        int axes = 0;
        FlyWeapon last = null;

        // Counts distinct axes by watching for a new active FlyWeapon instance, so one axe seen
        // over many frames counts once.
        Assert.True(RunUntil(() =>
        {
            FlyWeapon axe = Live<FlyWeapon>();
            if (axe != null && axe != last)
            {
                axes++;
                last = axe;
            }
            return !walker.gameObject.activeSelf;
        }, 300));

        Assert.True(axes >= 2);
        // Leaving removes the walker from the manager's list, not only deactivates it.
        Assert.DoesNotContain(walker, EnemyManager.Instance.TotalList);
    }

    [Fact]
    public void TheCarrotBossIsAnnouncedFallsInThenThrowsAndCallsItsMinionsAndOffersItsWeakSpot()
    {
        StartLevel(5);
        // The HUD tip announces the boss before it exists; the boss appears within 90 frames
        // after.
        Assert.True(RunUntil(() => HUD("BossTurnUpTip").gameObject.activeSelf, 200));
        bool bossDuringTip = Live<CarrotBoss>() != null;
        Assert.True(RunUntil(() => Live<CarrotBoss>() != null, 90));
        CarrotBoss boss = Live<CarrotBoss>();
        float startHeight = boss.transform.position.y;
        bool armourShown = HUD("BossHP/Armor").gameObject.activeInHierarchy;
        // The Angry animation marks the landing: the boss starts above 15 and ends at height 2.
        Assert.True(RunUntil(() => boss.bossAni.IsPlaying("Angry"), 60));
        float landedHeight = boss.transform.position.y;

        Assert.True(RunUntil(() => Enemy<Enemy>() != null, 120));
        Enemy thrown = Enemy<Enemy>();
        Run(40);
        // After 40 frames the thrown minion stands in lane x = -10; the next one called stands at
        // x = 10.
        float thrownLane = thrown.transform.position.x;
        Assert.True(RunUntil(() => Enemy<Enemy>() != null && Enemy<Enemy>() != thrown, 200));
        Enemy called = Enemy<Enemy>();
        float calledLane = called.transform.position.x;
        // The Finger prompt and the boss's sight effect are shown, with the boss more than 30
        // units ahead of the runner.
        Assert.True(RunUntil(() => HUD("Finger").gameObject.activeSelf, 200));

        Assert.False(bossDuringTip);
        Assert.True(armourShown);
        Assert.Equal(1f, HUD("BossHP/Armor").GetComponent<Image>().fillAmount);
        Assert.True(startHeight > 15f);
        Assert.Equal(2f, landedHeight, 3);
        Assert.Equal(-10f, thrownLane, 1);
        Assert.Equal(10f, calledLane, 1);
        Assert.True(boss.sightEffect.activeSelf);
        Assert.True(boss.transform.position.z > Player.trans.position.z + 30f);
    }

    /// <summary>
    /// The starting gun's shot breaks the carrot boss's armour: it backs off and rests, and its
    /// armour comes back; broken again while it calls its minions, it rests and its armour comes
    /// back again; shot on, its armour breaks again, hits in its rest bring its life below
    /// half and it turns angry; then it dies, its death scene stopping the runner, and its chest
    /// gives the reward.
    /// </summary>
    [Fact]
    public void TheCarrotBossShotWithTheStartingGunRestsRefillsItsArmourTurnsAngryAndDiesLeavingItsChest()
    {
        StartLevel(5);
        Assert.True(RunUntil(() => Live<CarrotBoss>() != null && Live<CarrotBoss>().bossAni.IsPlaying("Angry"), 300));
        CarrotBoss boss = Live<CarrotBoss>();
        Image armour = HUD("BossHP/Armor").GetComponent<Image>();
        Image life = HUD("BossHP/HP").GetComponent<Image>();
        // Distance from runner to boss along z, read fresh on each call.
        Func<float> gap = () => boss.transform.position.z - Player.trans.position.z;
        float before = gap();
        int coins = Items.GetItem(2).Count;

        ShootAt(boss);
        Assert.True(RunUntil(() => armour.fillAmount == 0f, 60));
        // Broken armour makes the boss back off by more than 9 units. After its rest the armour is
        // full again, and the boss returns to the first distance to one decimal.
        Assert.True(RunUntil(() => gap() < before - 9f, 30));
        Assert.True(RunUntil(() => armour.gameObject.activeSelf && armour.fillAmount == 1f, 150));
        float backAfterRest = gap();
        // Waits for the called minion in the x = 10 lane, so the second break falls while minions
        // are being called.
        Assert.True(RunUntil(() => Enemy<Enemy>() != null && Enemy<Enemy>().transform.position.x > 9f, 200));
        ShootAt(boss);
        Assert.True(RunUntil(() => armour.fillAmount == 0f, 60));
        // CaptureOut keeps the log of the second rest, which must hold no exception text.
        string secondRest = CaptureOut(() => Assert.True(RunUntil(() => armour.gameObject.activeSelf && armour.fillAmount == 1f, 200)));
        Assert.DoesNotContain("Exception", secondRest);
        bool angryBefore = boss.bossAni.IsPlaying("Angry");
        // Shoots each frame until the boss turns angry; its life bar is then between 0.01 and
        // 0.49.
        Assert.True(RunUntil(() =>
        {
            ShootAt(boss);
            return boss.bossAni.IsPlaying("Angry");
        }, 60));
        float lifeAngry = life.fillAmount;
        // Shoots until the boss bar hides. At that moment the runner is stopped and the boss's own
        // camera replaces the follow camera.
        Assert.True(RunUntil(() =>
        {
            ShootAt(boss);
            return !HUD("BossHP").gameObject.activeSelf;
        }, 300));
        bool runnerStopped = Player.currentSpeed == 0f;
        bool deathCamera = boss.camera.activeSelf && !CameraFollow.Instance.cam.gameObject.activeSelf;
        // The boss is still present 30 frames into its death scene and gone within 40 more.
        Run(30);
        bool stillThere = boss.gameObject.activeSelf;
        Assert.True(RunUntil(() => !boss.gameObject.activeSelf, 40));
        BossTreasure chest = Live<BossTreasure>();
        float score = DynamicData.RunScore;
        // The chest gives 50 coins and at least 100 score before deactivating, and the run resumes
        // with the follow camera.
        Assert.True(RunUntil(() => !chest.gameObject.activeSelf, 200));

        Assert.Equal(before, backAfterRest, 1);
        Assert.False(angryBefore);
        Assert.InRange(lifeAngry, 0.01f, 0.49f);
        Assert.True(runnerStopped);
        Assert.True(deathCamera);
        Assert.True(stillThere);
        Assert.True(CameraFollow.Instance.cam.gameObject.activeSelf);
        Assert.False(BossDataManager.Instance.IsBossAppear);
        Assert.Equal(coins + 50, Items.GetItem(2).Count);
        Assert.True(DynamicData.RunScore >= score + 100);
        Assert.True(Player.currentSpeed > 0f);
    }

    [Fact]
    public void TheCatBossThrowsBombsThatTheRunnerKnocksBackIntoItAndBellsThatHurtTheRunner()
    {
        StartLevel(8);
        Assert.True(RunUntil(() => Live<CatBoss>() != null, 300));
        CatBoss cat = Live<CatBoss>();
        int health = Healthy.instance.HealthyValue;
        bool shielded = Player.character.isShield;
        Assert.True(RunUntil(() => Live<EnemyAttackBoss>() != null, 90));
        EnemyAttackBoss bomb = Live<EnemyAttackBoss>();
        // The first projectile is flagged as attacking the boss. It flies more than 15 units
        // toward the runner while still ahead of it, then comes back to within 5 units of the cat.
        bool isBomb = bomb.attackBoss;
        Assert.True(RunUntil(() => bomb.transform.position.z < cat.transform.position.z - 15f, 60));
        float ahead = bomb.transform.position.z - Player.trans.position.z;
        Assert.True(RunUntil(() => bomb.transform.position.z > cat.transform.position.z - 5f, 120));

        // The cat dies within 600 frames with no ShootAt call in this test.
        Assert.True(RunUntil(() => cat.CheckDead(), 600));
        Assert.True(RunUntil(() => !cat.gameObject.activeSelf, 120));

        Assert.True(isBomb);
        Assert.True(ahead > 0f);
        Assert.True(shielded);
        Assert.False(Player.character.isShield);
        // Meanwhile the runner's shield is used up and its health drops.
        Assert.True(Healthy.instance.HealthyValue < health);
    }

    [Fact]
    public void ShootingTheCatBossDownMeetsItsLevelsTargetAndWinsTheLevel()
    {
        StartLevel(8);
        Assert.True(RunUntil(() => Live<CatBoss>() != null, 300));
        CatBoss cat = Live<CatBoss>();

        Assert.True(RunUntil(() =>
        {
            // Shots are retried each frame; killing the cat alone fills the target to 1/1.
            ShootAt(cat);
            return cat.CheckDead();
        }, 120));

        Assert.Equal("1/1", HUD("EnemyNum/Number").GetComponent<Text>().text);
        Assert.True(LevelModelManager.Instance.isReachedTarget);
        Assert.True(RunUntil(() => IsShown("YWinPanel"), 600));
    }

    [Fact]
    public void TheGunHoldsBackAShotWithinItsFiringRateAndDoubleDamageTimeDoublesItsBullets()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<Enemy>() != null, 200));
        Enemy enemy = Enemy<Enemy>();

        Bullet first = Gun.CreateDefaultBullet(enemy, enemy.CenterPoint.position);
        // Fired in the same frame as the first, this shot is held back by the firing rate and
        // comes back null.
        Bullet tooSoon = Gun.CreateDefaultBullet(enemy, enemy.CenterPoint.position);
        Run(8);
        // Eight frames clear the firing wait. Half a second of double damage makes the next bullet
        // 200, and 16 frames later it is back to 100.
        Gun.DoubleDamageTime = 0.5f;
        Bullet doubled = Gun.CreateDefaultBullet(enemy, enemy.CenterPoint.position);
        Run(16);
        Bullet after = Gun.CreateDefaultBullet(enemy, enemy.CenterPoint.position);

        Assert.Equal(100, first.Damage);
        Assert.Null(tooSoon);
        Assert.Equal(200, doubled.Damage);
        Assert.Equal(100, after.Damage);
    }

    [Fact]
    public void AGroundEnemysHitsAreDoubledOnACritAndAtLeastOneAndItDropsTheCoinsOfItsLevel()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<Enemy>() != null && Enemy<Enemy>().CanShoot(), 200));
        Enemy enemy = Enemy<Enemy>();
        Transform bar = enemy.blood.m_transformScale;

        // A zero hit still takes one point; the bar at 29/30 gives this enemy 30 health.
        enemy.OnHurt(0, Vector3.forward);
        Run(10);
        float afterNothing = bar.localScale.x;
        // 14 doubled on a crit takes 28, leaving 1 of 30. The enemy is still alive, and a final
        // hit of 1 kills it and drops two coin pickups.
        enemy.OnHurt(14, Vector3.forward);
        Run(10);
        float afterCrit = bar.localScale.x;
        bool aliveOnOne = !enemy.CheckDead();
        enemy.OnHurt(1, Vector3.forward);
        int coins = UnityEngine.Object.FindObjectsOfType<PickupSpawn>().Count(c => c.gameObject.activeInHierarchy);

        Assert.Equal(29f / 30f, afterNothing, 3);
        Assert.Equal(1f / 30f, afterCrit, 3);
        Assert.True(aliveOnOne);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(2, coins);
    }

    [Fact]
    public void ARunnerWhoRunsIntoTheParachuteEnemyIsHurtButTheEnemyDiesAndCountsAsAKill()
    {
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<AirEnemy>() != null, 300));
        AirEnemy air = Enemy<AirEnemy>();
        // Dragging 200 pixels right moves the runner to lane x = 10, into the parachute enemy's
        // path.
        Player.OnBeginDrag(new PointerEventData(null) { position = new Vector2(640f, 360f) });
        Player.OnEndDrag(new PointerEventData(null) { position = new Vector2(840f, 360f) });
        int health = Healthy.instance.HealthyValue;

        // The collision costs one health but kills the enemy, which counts as one kill of two.
        Assert.True(RunUntil(() => air.CheckDead(), 150));

        Assert.Equal(10f, Player.trans.position.x, 1);
        Assert.Equal(health - 1, Healthy.instance.HealthyValue);
        Assert.Equal(1, LevelModelManager.Instance.TotalEnemy);
        Assert.Equal("1/2", HUD("EnemyNum/Number").GetComponent<Text>().text);
    }

    [Fact]
    public void AReviveKillsEveryEnemyAndGoesOnWhenAKillInItMeetsTheLevelsGoal()
    {
        Items.AddItemTo(1, 15);
        StartLevel(4);
        Assert.True(RunUntil(() => Enemy<AirEnemy>() != null, 300));
        Player.OnBeginDrag(new PointerEventData(null) { position = new Vector2(640f, 360f) });
        Player.OnEndDrag(new PointerEventData(null) { position = new Vector2(840f, 360f) });
        // Running into the air enemy gives the first kill before the revive.
        Assert.True(RunUntil(() => LevelModelManager.Instance.TotalEnemy == 1, 200));
        Assert.True(RunUntil(() => Enemy<Walker>() != null, 100));
        Walker walker = Enemy<Walker>();

        GameRevivePanel.Show();
        // Reviving spends 10 of the 15 of item 1, resumes running and counts one revive. It also
        // kills every enemy, the walker included, and that kill makes 2/2 and leads to the win.
        Click(Panel("GameRevivePanel"), "Revive");
        Run(1);

        Assert.Equal(5, Items.GetItem(1).Count);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.复活次数));
        Assert.DoesNotContain(walker, EnemyManager.Instance.TotalList);
        Assert.Equal("2/2", HUD("EnemyNum/Number").GetComponent<Text>().text);
        Assert.True(RunUntil(() => IsShown("YWinPanel"), 600));
    }

    [Fact]
    public void AMinionOfTheCarrotBossShotDeadCountsTowardNoGoalAndTheFightGoesOn()
    {
        StartLevel(5);
        Assert.True(RunUntil(() => Enemy<Enemy>() != null && Enemy<Enemy>().CanShoot(), 400));
        Enemy minion = Enemy<Enemy>();
        float speed = Player.currentSpeed;

        // A boss minion's death leaves the kill count at 0, the goal unmet, the speed unchanged
        // and the boss still active.
        ShootAt(minion);
        Assert.True(RunUntil(() => !minion.gameObject.activeSelf, 60));
        Run(1);

        Assert.Equal(0, LevelModelManager.Instance.TotalEnemy);
        Assert.False(LevelModelManager.Instance.isReachedTarget);
        Assert.Equal(speed, Player.currentSpeed);
        Assert.True(Live<CarrotBoss>() != null);
    }

    [Fact]
    public void TheCarrotBossesArmourTakesRawDamageAndOnlyWhileItRestsDoHitsReachItsLifeDoubled()
    {
        StartLevel(5);
        Assert.True(RunUntil(() => Live<CarrotBoss>() != null && Live<CarrotBoss>().bossAni.IsPlaying("Angry"), 300));
        CarrotBoss boss = Live<CarrotBoss>();
        Image armour = HUD("BossHP/Armor").GetComponent<Image>();
        Image life = HUD("BossHP/HP").GetComponent<Image>();

        // Armour takes damage raw: 32 leaves 0.6, so the armour holds 80, and 48 more breaks it to
        // exactly 0.
        boss.OnHurt(32, Vector3.forward);
        float armourAfterFirst = armour.fillAmount;
        boss.OnHurt(48, Vector3.forward);
        float armourBroken = armour.fillAmount;
        // In the rest, life takes damage doubled: 40 becomes 80 off 320, leaving 0.75, and the
        // armour bar is hidden.
        boss.OnHurt(40, Vector3.forward);
        float lifeInRest = life.fillAmount;
        bool armourShownInRest = armour.gameObject.activeSelf;
        Assert.True(RunUntil(() => armour.gameObject.activeSelf, 150));
        float armourAfterRest = armour.fillAmount;
        // Once the armour returns full, 80 breaks it again and the next 48 reaches life doubled.
        // That leaves 240 - 96 = 144 of 320, below half, so the boss turns angry but lives.
        boss.OnHurt(80, Vector3.forward);
        boss.OnHurt(48, Vector3.forward);

        Assert.Equal(0.6f, armourAfterFirst, 3);
        Assert.Equal(0f, armourBroken);
        Assert.Equal(0.75f, lifeInRest, 3);
        Assert.False(armourShownInRest);
        Assert.Equal(1f, armourAfterRest);
        Assert.Equal(144f / 320f, life.fillAmount, 3);
        Assert.True(boss.bossAni.IsPlaying("Angry"));
        Assert.False(boss.CheckDead());
    }

    [Fact]
    public void TheCarrotBossAngeredOnItsRestEntryRestsWhenItsArmourBreaksAndDoesNotTurnAngryAgain()
    {
        StartLevel(5);
        Assert.True(RunUntil(() => Live<CarrotBoss>() != null && Live<CarrotBoss>().bossAni.IsPlaying("Angry"), 300));
        CarrotBoss boss = Live<CarrotBoss>();
        Image armour = HUD("BossHP/Armor").GetComponent<Image>();
        // Waits up to 1200 frames for the boss's own rest.
        Assert.True(RunUntil(() => boss.CheckRest(), 1200));

        // Hits of 10 until the boss turns angry, capped at 20 so the loop ends even if it never
        // does.
        for (int hit = 0; hit < 20 && !boss.bossAni.IsPlaying("Angry"); hit++)
            boss.OnHurt(10, Vector3.forward);
        Assert.True(boss.bossAni.IsPlaying("Angry"));
        // After that anger, 80 breaks the armour and one more hit leaves the boss no longer angry;
        // the armour refills within 150 frames.
        boss.OnHurt(80, Vector3.forward);
        boss.OnHurt(10, Vector3.forward);

        Assert.False(boss.bossAni.IsPlaying("Angry"));
        Assert.True(RunUntil(() => armour.fillAmount == 1f, 150));
    }

    [Fact]
    public void EveryHitTakesOneFromTheCatBossWhateverItsDamageAndItGoesAWhileAfterItsLast()
    {
        StartLevel(8);
        Assert.True(RunUntil(() => Live<CatBoss>() != null, 300));
        CatBoss cat = Live<CatBoss>();

        // Two 500-damage hits leave the cat alive and a third hit of 1 kills it, so each hit
        // counts as one.
        cat.OnHurt(500, Vector3.forward);
        cat.OnHurt(500, Vector3.forward);
        bool aliveAfterTwo = !cat.CheckDead();
        cat.OnHurt(1, Vector3.forward);
        // The dead cat is still present after 60 frames and gone within 60 more.
        Run(60);
        bool stillThere = cat.gameObject.activeSelf;

        Assert.True(aliveAfterTwo);
        Assert.True(cat.CheckDead());
        Assert.True(stillThere);
        Assert.True(RunUntil(() => !cat.gameObject.activeSelf, 60));
    }
}
