using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A test of a running level: the program started as in a new process (the managers that start-up
/// sets up made anew), frames run until the menu scene is up; the role is at level 1.
/// </summary>
public abstract class RunTest : GameTest
{
    protected RunTest()
    {
        foreach (Type type in new[] { typeof(LevelManager), typeof(PlayerManager), typeof(VIPManagerY), typeof(ImageShareManager), typeof(GiftManager) })
        {
            type.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        GameModelHelper.getDictionary().Clear();
        Program.RegisterScenes();
        Engine.LoadScene(0);
        RunUntil(() => Engine.LoadedSceneIndex == 1, 200);
        Engine.Frame();
        Items.UpgradeItemTo(100, 1);
    }

    protected static PlayerControl Player
    {
        get { return PlayerControl.Instance; }
    }

    protected static ItemManager Items
    {
        get { return ItemManager.instance; }
    }

    protected static bool IsShown(string panel)
    {
        GameObject go = UIManager.instance.GetPanel(panel);
        return go != null && go.activeSelf;
    }

    /// <summary>The level's page and its start button, then frames until the run goes.</summary>
    protected static void StartLevel(int level)
    {
        PlayerPrefs.SetInt("IsTutorial" + level, 0);
        LevelInfoPage.Show(level);
        UIManager.instance.GetPanel(LevelInfoPage.PanelName).transform.Find("Info/Start").GetComponent<Button>().onClick.Invoke();
        Assert.True(RunUntil(() => Master.GameState == GameState.Running && !IsShown("LoadGameScenePanel"), 100));
    }

    /// <summary>Runs frames until the condition holds, asking it once a frame; false when it never did.</summary>
    protected static bool RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; !condition(); i++)
        {
            if (i == maxFrames)
            {
                return false;
            }
            Engine.Frame();
        }
        return true;
    }
}
