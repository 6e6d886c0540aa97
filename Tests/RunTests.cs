/*
 * Drives whole runs of a level: each test starts a level, advances frames with Run or RunUntil,
 * feeds gestures through the runner's own drag handlers, and then checks the runner's position,
 * the game state, the HUD and which panels are open. Readings taken mid-run go into locals first,
 * because later frames change them, and the assertions come together at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RunTests : RunTest
{
    /// <summary>
    /// Vector3 is a struct, so each read is a snapshot that later frames do not change.
    /// </summary>
    private static Vector3 Position
    {
        get { return PlayerControl.Instance.trans.position; }
    }

    /// <summary>A drag across the screen, as the event system hands it to the runner.</summary>
    private static void Swipe(SwipeDir dir)
    {
        Vector2 from = new Vector2(640f, 360f);
        // Any direction other than Left, Right or Up falls through to Down; the drag always covers
        // 200 units from the fixed start point.
        Vector2 to = from + (dir == SwipeDir.Left ? Vector2.left : dir == SwipeDir.Right ? Vector2.right : dir == SwipeDir.Up ? Vector2.up : Vector2.down) * 200f;
        Player.OnBeginDrag(new PointerEventData(null) { position = from });
        // The three calls come in the event system's order, with a halfway point between the begin
        // and the end.
        Player.OnDrag(new PointerEventData(null) { position = Vector2.Lerp(from, to, 0.5f) });
        Player.OnEndDrag(new PointerEventData(null) { position = to });
    }

    [Fact]
    public void StartingALevelShowsTheLoadProgressLaysTheRoadAndSetsTheRunnerGoing()
    {
        List<float> bar = StartLevel(3);

        Ground first = GroundManager.instance.curGround;
        // Contains compares exactly, so at least one frame of the load screen must have read the
        // bar as exactly 0.7.
        Assert.Contains(0.7f, bar);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.True(IsShown(GameRunUI.c_name));
        // The road is a chain linked by nextGround; level 3 starts with three pieces, and the
        // third is marked as the end.
        Assert.Equal(new[] { "Road_1_1", "Road_1_1", "Road_1_2" }, new[] { first.name, first.nextGround.name, first.nextGround.nextGround.name });
        Assert.True(first.nextGround.nextGround.isEndGround);
        Assert.True(LTPoolManager.Instance.poolDict.ContainsKey("Build"));
        Assert.Equal(first.trackNode[0].position, Position);
        Assert.Equal("PlayerContainer", Player.characterModelCtrl.transform.parent.name);
    }

    [Fact]
    public void TheRunnerRunsAlongTheGroundAndItsTimeDistanceAndScoreGrow()
    {
        StartLevel(3);
        Vector3 start = Position;

        Run(95);

        Assert.True(Position.z > start.z + 20f);
        Assert.Equal(0f, Position.y, 3);
        Assert.Equal("00:03", LTUIInterface.instance.GetPlayerRunTime());
        Assert.True(DynamicData.RunDistance > 20f);
        Assert.True(LTUIInterface.instance.GetPlayerRunScore() > 20);
    }

    [Fact]
    public void SwipesChangeLaneJumpAndRoll()
    {
        StartLevel(3);
        Run(30);

        // Frames run after each gesture before anything is read, so the move has finished: after
        // one right swipe the runner is on track 1 at x 10.
        Swipe(SwipeDir.Right);
        Run(30);
        float lane = Position.x;
        Swipe(SwipeDir.Up);
        Run(5);
        float jump = Position.y;
        bool jumping = Player.character.isJump;
        // The height is sampled five frames into the jump, and then up to 90 frames are allowed
        // for the landing.
        Assert.True(RunUntil(() => !Player.character.isJump, 90));
        float landed = Position.y;
        Swipe(SwipeDir.Down);
        Run(1);
        bool rolling = Player.character.isRoll;
        Run(30);

        Assert.Equal(1, Player.character.trackId);
        Assert.Equal(10f, lane, 2);
        Assert.True(jumping);
        Assert.True(jump > 2f);
        Assert.Equal(0f, landed, 3);
        Assert.True(rolling);
        Assert.False(Player.character.isRoll);
    }

    [Fact]
    public void TheSecondLevelsCompanionButtonsUseASkillThatCoolsDownAndOfferTheUpgrade()
    {
        Items.AddItemTo(1401, 1);
        Items.AddItemTo(1402, 0);
        StartLevel(2);
        Run(30);
        Transform hud = Panel(GameRunUI.c_name);

        // The first press uses the skill; one frame later the cooldown reads 5 with the dial half
        // full, and a press during the cooldown instead pauses the run and opens the upgrade
        // panel.
        Click(hud, "Skill/Skill1");
        string used = AlertTip();
        Run(1);
        string countdown = TextOf(hud, "Skill/Skill1/CDText");
        float fill = hud.Find("Skill/Skill1/CD").GetComponent<Image>().fillAmount;
        Click(hud, "Skill/Skill1");
        bool offered = Panel("UICompanionUpgrade") != null && Master.GameState == GameState.Pause;
        Click("UICompanionUpgrade", "Close");
        // Once the panel is closed, up to 150 frames are allowed for the countdown text to empty
        // before the skill is pressed again.
        bool cooled = RunUntil(() => string.IsNullOrEmpty(TextOf(hud, "Skill/Skill1/CDText")), 150);
        Click(hud, "Skill/Skill1");
        Run(1);
        string again = TextOf(hud, "Skill/Skill1/CDText");
        Click(hud, "Skill/Skill2");

        Assert.Equal("技能使用成功!", used);
        Assert.Equal("5", countdown);
        Assert.Equal(0.5f, fill, 2);
        Assert.True(offered);
        Assert.True(cooled);
        Assert.Equal("5", again);
        Assert.NotNull(Panel("UICompanionUpgrade"));
        Assert.Equal(GameState.Pause, Master.GameState);
    }

    [Fact]
    public void TheRunPausesAndResumesThroughTheUIBridge()
    {
        StartLevel(3);
        Run(30);

        // Position and run time must stay the same over 30 paused frames; the save-and-pause pair
        // below is checked the same way, through IsGameRunState.
        bool paused = LTUIInterface.instance.PauseGame();
        Vector3 held = Position;
        float time = DynamicData.RunTime;
        Run(30);
        Vector3 afterPause = Position;
        float timeAfterPause = DynamicData.RunTime;
        LTUIInterface.instance.ResumeGame();
        Run(30);
        float resumed = Position.z;
        LTUIInterface.instance.SaveGameStateAndPause();
        Run(30);
        bool heldAgain = LTUIInterface.instance.IsGameRunState();
        LTUIInterface.instance.ReverseGameState();

        Assert.True(paused);
        Assert.Equal(held, afterPause);
        Assert.Equal(time, timeAfterPause);
        Assert.True(resumed > held.z + 10f);
        Assert.False(heldAgain);
        Assert.True(LTUIInterface.instance.IsGameRunState());
    }

    [Fact]
    public void TheFirstLevelsTutorialWaitsForEachGestureItAsksForAndEnds()
    {
        // Passing false stores IsTutorial1 as 1, so the first level opens with its tutorial.
        StartLevel(1, false);
        TutorialManager tutorial = TutorialManager.instance;
        bool started = tutorial.isTutorial;
        List<Gesture> asked = new List<Gesture>();

        Assert.True(RunUntil(() => tutorial.isEnableInput, 300));
        Run(60);
        float waitingSpeed = Player.speed;
        // While the tutorial waits for input, a left swipe leaves the runner in lane 0; the
        // prompts that follow start with Right.
        Swipe(SwipeDir.Left);
        Run(1);
        int laneAfterWrongSwipe = Player.character.trackId;
        foreach (SwipeDir dir in new[] { SwipeDir.Right, SwipeDir.Left, SwipeDir.Up, SwipeDir.Down })
        {
            Assert.True(RunUntil(() => tutorial.isEnableInput, 300));
            asked.Add(tutorial.curGesture);
            Swipe(dir);
            Run(1);
        }
        Assert.True(RunUntil(() => !tutorial.isTutorial, 300));

        Assert.True(started);
        Assert.True(waitingSpeed < 1f);
        Assert.Equal(0, laneAfterWrongSwipe);
        Assert.Equal(new[] { Gesture.Right, Gesture.Left, Gesture.Up, Gesture.Down }, asked);
        // GetInt's default of 1 means this fails unless the tutorial wrote 0 back to the key.
        Assert.Equal(0, PlayerPrefs.GetInt("IsTutorial1", 1));
        Assert.Equal(0, GameDataManager.getVali(G_DataType.TutorialState));
        Assert.True(Player.currentSpeed > 10f);
    }

    [Fact]
    public void ReachingTheEndWithTheLevelsTargetsMetOpensTheWinScreen()
    {
        StartLevel(3);

        Assert.True(RunUntil(() => Master.GameState == GameState.LevelComplete, 600));
        // The mission-complete marker is read as soon as the state turns, before up to 200 more
        // frames bring up the win panel.
        bool missionComplete = GameRunUI.instance.m_objectMissionComplete.activeSelf;
        Assert.True(RunUntil(() => IsShown("YWinPanel"), 200));

        Assert.True(missionComplete);
        Assert.False(IsShown("YFailPanel"));
        Assert.Equal(0f, Player.speed);
    }

    [Fact]
    public void ReachingTheEndOfTheCarrotBossesLevelWithoutBeatingItOpensTheFailScreen()
    {
        StartLevel(5);

        Assert.True(RunUntil(() => IsShown("YFailPanel"), 900));

        Assert.False(IsShown("YWinPanel"));
    }

    [Fact]
    public void TheRunnerKeepsToTheThreeLanes()
    {
        StartLevel(3);

        // Three right swipes from the middle lane stop at track 1, and three left swipes then stop
        // at track -1, so the lanes sit at x -10, 0 and 10.
        foreach (SwipeDir dir in new[] { SwipeDir.Right, SwipeDir.Right, SwipeDir.Right })
        {
            Swipe(dir);
            Run(1);
        }
        Run(30);
        int rightmost = Player.character.trackId;
        float rightX = Position.x;
        foreach (SwipeDir dir in new[] { SwipeDir.Left, SwipeDir.Left, SwipeDir.Left })
        {
            Swipe(dir);
            Run(1);
        }
        Run(60);

        Assert.Equal(1, rightmost);
        Assert.Equal(10f, rightX, 2);
        Assert.Equal(-1, Player.character.trackId);
        Assert.Equal(-10f, Position.x, 2);
        Assert.Equal(20f, Player.characterState.shiftSpeed);
    }

    [Fact]
    public void APieceTwoPiecesBehindTheRunnerGoesBackToItsPool()
    {
        StartLevel(3);
        Ground first = GroundManager.instance.curGround;
        Ground last = first.nextGround.nextGround;

        // When the third piece is current, the first piece is two behind: it must be back in the
        // pool under its name, parked at y 1000, and unlinked from the chain.
        Assert.True(RunUntil(() => GroundManager.instance.curGround == last, 600));

        Assert.Contains(first.gameObject, AssetManager.instance.dicArrys[0]["Road_1_1"]);
        Assert.Equal(1000f, first.transform.position.y);
        Assert.Null(last.preGround.preGround);
    }
}
