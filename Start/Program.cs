// The start: does the Unity player's part. Registers the scenes' root objects, loads scene 0 and runs
// frames until the game quits or the frame count given as the first argument is reached.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        Engine.RegisterScene(0, "Loading", BuildLoadingScene);
        Engine.RegisterScene(1, "Game", BuildGameScene);
        Engine.LoadScene(0);
        int run = Engine.Run(frames);
        Console.WriteLine("Ran " + run + " frames");
        return 0;
    }

    private static void BuildLoadingScene()
    {
        new GameObject("ConfigUpdateManager").AddComponent<ConfigUpdateManager>();
        BuildUIRoot();
    }

    private static void BuildGameScene()
    {
        BuildUIRoot();
        new GameObject("ModelLevelManager").AddComponent<ModelLevelManager>();
    }

    /// <summary>The scene's canvas: the UI root that panels open under.</summary>
    public static UIManager BuildUIRoot()
    {
        GameObject root = new GameObject("UIRoot", typeof(RectTransform));
        ((RectTransform)root.transform).sizeDelta = new Vector2(1280f, 720f);
        return root.AddComponent<UIManager>();
    }
}
