// The start: does the Unity player's part. Registers the scenes' root objects, loads scene 0 and runs
// the number of frames given as the first argument.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>Where the model loaders download the model bundles they lack.</summary>
    private const string AssetServer = "http://center.example/u3d/models/";

    /// <summary>The project's own layers, as its settings name them.</summary>
    static Program()
    {
        Engine.SetUserLayers("Ground", "Obstacle", "Enemy", "Item");
    }

    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        RegisterScenes();
        Engine.LoadScene(0);
        Engine.Run(frames);
        Console.WriteLine("Ran " + frames + " frames");
        return 0;
    }

    /// <summary>
    /// The scenes of the build, by index: loading, menu, run.
    /// </summary>
    public static void RegisterScenes()
    {
        Engine.RegisterScene(0, "Loading", BuildLoadingScene);
        Engine.RegisterScene(1, "Game", BuildGameScene);
        Engine.RegisterScene(2, RowingModelLevelInterface.GameSceneName, BuildRunScene);
    }

    /// <summary>
    /// The loading scene: the project control, kept across loads, holding the level mode's manager
    /// and the UI root with the loading screen; the config updater; the quality setting; the random
    /// missions; one model loader per model id range (roles, pets, guns).
    /// </summary>
    public static void BuildLoadingScene()
    {
        GameObject project = Root("ProjectControl");
        project.AddComponent<ProjectControl>();
        Child("ModelLevelManager", project).AddComponent<ModelLevelManager>();
        UIManager ui = BuildUIRoot();
        ui.transform.SetParent(project.transform, false);
        GameObject loading = GameObject.Instantiate(Resources.Load("UI/LoadingGameUI") as GameObject, ui.transform);
        loading.name = "LoadingGameUI";

        new GameObject("ConfigUpdateManager").AddComponent<ConfigUpdateManager>();
        new GameObject("QualityManager").AddComponent<QualityManager>();
        new GameObject("RandomMissionManager").AddComponent<RandomMissionManager>();

        GameObject roles = ModelLoader("RoleModels", ItemIDCustom.Role1, "Players/Model/{0}", "role{0}");
        roles.GetComponent<GameModelHelper>().prefabPathName = "Players/Prefab/PlayerPrefab";
        GameObject pets = ModelLoader("PetModels", ItemIDCustom.Pet1, "Pets/Model/{0}", "pet{0}");
        pets.GetComponent<GameModelHelper>().prefabPathName = "Pets/Prefab/PetPrefab";
        GameObject guns = ModelLoader("GunModels", ItemIDCustom.WeaponStart, "Gun/Prop_gun{0}", "gun{0}");

        foreach (GameObject root in new[] { project, roles, pets, guns })
        {
            root.SetActive(true);
        }
    }

    /// <summary>
    /// A model loader: its id range, where its models lie in the resources and its model bundles on
    /// the asset server.
    /// </summary>
    private static GameObject ModelLoader(string name, ItemIDCustom start, string modelPath, string bundle)
    {
        GameObject go = Root(name);
        GameModelHelper helper = go.AddComponent<GameModelHelper>();
        helper.m_itemIDStart = start;
        helper.modelPath = modelPath;
        helper.assetBundleFileName = AssetServer + bundle + ".unity3d";
        return go;
    }

    /// <summary>
    /// The menu scene: its screens open under the UI root kept from the loading scene, so it
    /// holds no root of its own.
    /// </summary>
    public static void BuildGameScene()
    {
    }

    /// <summary>
    /// The run scene: the game control, in level mode unless the player chose the endless mode, with
    /// the level's managers (on the endless level unless a level is set up), the managers of the road
    /// (the levels' and the tutorial's layouts from their view), of the pools, of the enemies' curves,
    /// the bosses' attacks (from their view) and the bullets, the player with its movement states,
    /// and the camera rig. Each root gets its inspector values before it wakes.
    /// </summary>
    public static void BuildRunScene()
    {
        GameObject control = Root("Control");
        control.AddComponent<GameControl>().isLevelMode = LevelManager.instance.LevelMode != GameModel.无尽模式;
        control.AddComponent<LevelModelManager>().levelID = RowingModelLevelInterface.EndlessLevelID;
        control.AddComponent<TutorialManager>().isSkip = false;
        AssetManager assets = control.AddComponent<AssetManager>();
        control.AddComponent<CharacterEventReceiver>();
        control.AddComponent<BackgroundWorker>();
        control.AddComponent<FixedPointContainer>();

        GameObject managers = Root("Managers");
        Child("SpawnManager", managers).AddComponent<SpawnManager>();
        Child("LTPool", managers).AddComponent<LTPoolManager>();
        GameObject ground = GameObject.Instantiate(Resources.Load("Prefab/Scene/关卡模式/GroundManager") as GameObject, managers.transform);
        ground.name = "GroundManager";
        assets.tutorialMapRandom = ground.transform.Find("Tutorial").GetComponent<MapRandom>();
        Child("BezierCurveManager", managers).AddComponent<BezierCurveManager>();
        GameObject bossData = GameObject.Instantiate(Resources.Load("Prefab/Scene/关卡模式/BossDataManager") as GameObject, managers.transform);
        bossData.name = "BossDataManager";
        Child("BulletManager", managers).AddComponent<BulletManager>();

        GameObject player = Root("Player");
        player.tag = "Player";
        player.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        player.AddComponent<Character>();
        player.AddComponent<Healthy>();
        player.AddComponent<Running>().shiftCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        player.AddComponent<SplineRun>();
        player.AddComponent<PathRun>();
        player.AddComponent<ShipsControl>().PlayerContainer = Child("PlayerContainer", player);
        player.AddComponent<SkillControl>().ShieldPrefab = Resources.Load("Prefab/Effect/Shield") as GameObject;
        player.AddComponent<PlayerFlags>();
        player.AddComponent<PlayerControl>().deathGonEffectPrefab = Resources.Load("Prefab/Effect/Resurrection") as GameObject;
        GameObject cameraTarget = Child("CameraTarget", player);

        GameObject cameraBox = Root("CameraBox");
        GameObject anim = Child("Anim", cameraBox);
        GameObject mainCamera = Child("Main Camera", anim);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        CameraFollow follow = cameraBox.AddComponent<CameraFollow>();
        follow.target = cameraTarget.transform;
        follow.animTrans = anim.transform;

        foreach (GameObject root in new[] { control, managers, player, cameraBox })
        {
            root.SetActive(true);
        }
    }

    private static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>The scene's canvas: the UI root that panels open under.</summary>
    public static UIManager BuildUIRoot()
    {
        GameObject root = new GameObject("UIRoot", typeof(RectTransform));
        ((RectTransform)root.transform).sizeDelta = new Vector2(1280f, 720f);
        return root.AddComponent<UIManager>();
    }
}
