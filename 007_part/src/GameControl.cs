/*
 * Scene bootstrap singleton. Awake may write the selected player id. Start caches the managers,
 * initialises the level and tutorial in level mode, and starts a callback chain: assets load, then
 * spawns and the pool initialise, then the ground and the player's ships, then StartCG. StartCG
 * enters the game, starts the music, hides the loading panel and reports the start step. Start
 * leaves the game in the Start state with speedMultiplier 0. StartGame, reached through that
 * chain, sets Running. ResetGame puts the player back on the current ground's end point and
 * resumes play. ShowGameUI shows the run UI and schedules the passive-skill call.
 */
using UnityEngine;
using ZPStudio;

public class GameControl : MonoBehaviour
{
    public static GameControl instance;

    [HideInInspector]
    public GroundManager groundManger;
    [HideInInspector]
    public PlayerFlags playerFlags;
    [HideInInspector]
    public AssetManager assetManager;
    [HideInInspector]
    public TutorialManager tutorialManager;
    [HideInInspector]
    public SpawnManager spawnManager;
    [HideInInspector]
    public SkillController skillManager;
    [HideInInspector]
    public PlayerControl playerControl;

    public bool isLevelMode;

    /// <summary>
    /// True when GameHelper.isGame is false.
    /// </summary>
    public bool isRunFromGame { get { return !GameHelper.isGame; } }
    public int playerId;
    public int levelId;
    void Awake()
    {
        instance = this;
        if (isRunFromGame)
        {
            // Stores 100 plus the Inspector playerId, so a playerId of 3 is saved as 103.
            GameDataManager.setVal(G_DataType.SELECT_PLAYER_ID, 100 + playerId);
        }
    }

    void Start()
    {
        if (LTUIInterface.instance != null)
            LTUIInterface.instance.SetUIInterface(new RowingUIGameInterface());
        tutorialManager = TutorialManager.instance;
        groundManger = GroundManager.instance;
        spawnManager = SpawnManager.Instance;
        assetManager = AssetManager.instance;
        skillManager = SkillController.Instance;
        playerFlags = PlayerFlags.instance;

        if (isLevelMode)
        {
            // The level is initialised before the ground, because the ground reads its levelID.
            LevelModelManager.Instance.Initialize();
            if (groundManger != null)
                groundManger.InitLevelModel(LevelModelManager.Instance.levelID);
            tutorialManager.Init();

        }

        if (UIManager.instance != null)
        {
            UIManager.instance.ShowPanel("TutorialPanel",0);
        }
        // Every later step (OnRoadLoaded, OnSpawnLoaded, OnPlayerCreated, StartCG) runs only as a
        // callback from this load.
        assetManager.LoadAsset(OnRoadLoaded);

        playerControl = PlayerControl.Instance;
        if (playerControl != null)
            playerControl.characterData.onStartGame();
        Master.GameState = GameState.Start;
        CharacterState.speedMultiplier = 0;
    }
    void OnRoadLoaded()
    {
        spawnManager.Init();

        // Spawns are handled in OnSpawnLoaded, only after the pool reports that it has finished
        // initialising.
        LTPoolManager.Instance.Initalize(OnSpawnLoaded);
    }
    void OnSpawnLoaded()
    {
        ZPStudio.Logger.Info("OnSpawnLoaded");
        if (groundManger != null)
            groundManger.Initialize(tutorialManager.IsTutorial);
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.shipsContrl.Init(OnPlayerCreated);
    }
    void OnPlayerCreated()
    {
        ZPStudio.Logger.Info("onPlayerCreateCallback.");
        StartCG();
    }
    void StartCG()
    {
        EnterGame();
        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayBGM1();
        }
        if (UIManager.instance != null)
        {
            UIManager.instance.HidePanel("LoadGameScenePanel");
        }
        DevieceLogManager.instance.SendStartGameStep();
    }
    
    void EnterGame()
    {
        StartGame();
        // The run animation plays unless the current level is a BossWar. It also plays when no
        // LevelModelManager exists.
        if (PlayerControl.Instance != null && (LevelModelManager.Instance == null || LevelModelManager.Instance.type != LevelType.BossWar))
            PlayerControl.Instance.characterModelCtrl.aniControl.playRun(PlayerControl.Instance.characterModelCtrl.GetRunType());
        SkillController.Instance.canUseSkill = true;
        ShowGameUI();
    }
    public void StartGame()
    {
		ZPStudio.Logger.Info("GameContrl__StartGame");
        Master.GameState = GameState.Running;
        if (playerFlags != null)
            playerFlags.Init();
        if (tutorialManager != null && !tutorialManager.isTutorial)
        {
            if (playerFlags != null)
                playerFlags.PlayGameNum++;
        }

        ItemDropMgr.LevelInit();
    }
    /// <summary>
    /// Uses groundManger and playerControl as cached by Start, so it must not run before Start.
    /// </summary>
    public void ResetGame()
    {
        groundManger.Reset();
        // The player is placed after groundManger.Reset, at the end point of the ground that is
        // current after the reset, on track 0.
        playerControl.trans.position = groundManger.curGround.EndPoint.position;
        playerControl.trans.rotation = groundManger.curGround.EndPoint.rotation;
        playerControl.character.trackId = 0;
        playerControl.character.healthy.gameObject.SetActive(true);
        playerControl.character.healthy.Resurrection();
        Master.GameState = GameState.Running;
        LevelModelManager.Instance.Initialize();

        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Run, 0));
        // Undoes the win-camera switch made at the end of a level and brings back the follow
        // camera.
        GroundManager.instance.winCamera.gameObject.SetActive(false);
        CameraFollow.Instance.cam.gameObject.SetActive(true);
    }
    public void ShowGameUI()
    {
        // Without a UIManager, none of the UI steps run, and PassiveSkill is not called either.
        if (UIManager.instance != null)
        {
            UIManager.instance.HidePanel("SkipCGPanel");
            if (tutorialManager.isTutorial)
            {
                UIManager.instance.ShowPanel("TutorialPanel", 0);
            }
            GameRunUI.Show();
            if (isLevelMode && !tutorialManager.isTutorial)
                Utils.ShowUITargetPanel(true);
            if (LTUIInterface.instance != null)
            {
                LTUIInterface.instance.UsePrivilege();
            }
            // In level mode, PassiveSkill is delayed by 2.5 s, except in BuffPropMatch levels or
            // when no LevelModelManager exists. Every other case calls it at once.
            if (isLevelMode && LevelModelManager.Instance && LevelModelManager.Instance.type != LevelType.BuffPropMatch)
            {
                Invoke("PassiveSkill", 2.5f);
            }
            else
            {
                PassiveSkill();
            }
        }
    }
    void OnDisable()
    {
        // Cancels any PassiveSkill call still waiting from ShowGameUI.
        CancelInvoke("PassiveSkill");
    }
    void PassiveSkill()
    {
    }
    public void OnModelLevelComplete(object obj, GameEvent evt)
    {
    }
}
