using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A test of a running level: the program started as in a new process (the managers that start-up
/// sets up made anew), frames run until the menu scene is up; the role is at level 1.
/// </summary>
public abstract class RunTest : GameTest
{
    private static readonly List<Collider> s_touching = new List<Collider>();

    protected RunTest()
    {
        s_touching.Clear();
        NewProcess();
        StartProgram();
        Items.UpgradeItemTo(100, 1);
    }

    protected static PlayerControl Player
    {
        get { return PlayerControl.Instance; }
    }

    protected static bool IsShown(string panel)
    {
        return Panel(panel) != null;
    }

    /// <summary>
    /// The level's page and its start button, the levels before it cleared and the stamina full,
    /// then frames until the run goes; the load screen's bar is read each frame it shows.
    /// </summary>
    protected static List<float> StartLevel(int level, bool tutorialDone = true)
    {
        PlayerPrefs.SetInt("IsTutorial" + level, tutorialDone ? 0 : 1);
        Items.AddItemTo((int)ItemIDCustom.MODEL_LEVEL, level - 1);
        Items.AddItemTo((int)ItemIDCustom.PHYSICAL, 100);
        LevelInfoPage.Show(level);
        Click(LevelInfoPage.PanelName, "Info/Start");
        List<float> bar = new List<float>();
        Assert.True(RunUntil(() =>
        {
            if (IsShown("LoadGameScenePanel"))
            {
                bar.Add(UIManager.instance.GetPanel("LoadGameScenePanel").GetComponentInChildren<Slider>().value);
            }
            return Master.GameState == GameState.Running && !IsShown("LoadGameScenePanel");
        }, 100));
        return bar;
    }

    /// <summary>
    /// The endless mode's button on the role screen and the pre-match screen's start, its tutorial
    /// done, then frames until the run goes.
    /// </summary>
    protected static void StartEndless()
    {
        PlayerPrefs.SetInt("IsTutorial" + RowingModelLevelInterface.EndlessLevelID, 0);
        Click(SelectModelUI.c_name, "Start");
        Click(UIMain.c_name, "RolePanel/Unlimited");
        Click("YPrepareStartPanel", "Start");
        Assert.True(RunUntil(() => Master.GameState == GameState.Running && !IsShown("LoadGameScenePanel"), 100));
    }

    /// <summary>
    /// A frame, then the trigger messages the engine's physics would send for the runner's moves: each
    /// trigger collider that the runner's controller now overlaps and did not before, and the runner, get
    /// OnTriggerEnter with the other.
    /// </summary>
    protected static void Frame()
    {
        Engine.Frame();
        GameObject runner = GameObject.Find("Player");
        CharacterController controller = runner != null ? runner.GetComponent<CharacterController>() : null;
        List<Collider> touching = new List<Collider>();
        if (controller != null)
        {
            Bounds own = controller.bounds;
            foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                if (c.enabled && c.isTrigger && !c.transform.IsChildOf(runner.transform) && b.max.x >= own.min.x && b.min.x <= own.max.x
                    && b.max.y >= own.min.y && b.min.y <= own.max.y && b.max.z >= own.min.z && b.min.z <= own.max.z)
                {
                    touching.Add(c);
                }
            }
        }
        foreach (Collider c in touching)
        {
            if (!s_touching.Contains(c) && c && controller)
            {
                c.SendMessage("OnTriggerEnter", controller, SendMessageOptions.DontRequireReceiver);
                controller.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
            }
        }
        s_touching.Clear();
        s_touching.AddRange(touching);
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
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
            Frame();
        }
        return true;
    }
}
