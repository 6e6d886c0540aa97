using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Resets the engine stand-in and points the saved data at a fresh temp folder before each test; reads
/// and presses the screens the way the player does.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string m_dir;

    protected GameTest()
    {
        m_dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_dir);
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        NewItems();
    }

    /// <summary>
    /// The live items, which the item manager and the managers holding them keep across tests, start
    /// over with the item table's start values, as a new player's do.
    /// </summary>
    private static void NewItems()
    {
        Dictionary<int, Item> items = (Dictionary<int, Item>)typeof(ItemManager)
            .GetField("m_items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ItemManager.instance);
        foreach (Item item in items.Values)
        {
            item.Count = item.startCount;
            item.Level = item.startLevel;
        }
    }

    public void Dispose()
    {
        PaymentManager.instance.AnswerPaidForTest(false);
        Engine.Reset();
        DropListenersOfDestroyedObjects();
        if (Directory.Exists(m_dir))
        {
            Directory.Delete(m_dir, true);
        }
    }

    /// <summary>
    /// The managers a process makes once are dropped, with the event listeners they hold, to be made
    /// anew, as in a new process; so are the model helpers it registered.
    /// </summary>
    protected static void NewProcess()
    {
        const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
        Dictionary<string, List<OnGameEvent>> listeners =
            (Dictionary<string, List<OnGameEvent>>)typeof(GameEventDispatcher).GetField("events", statics).GetValue(null);
        foreach (Type type in new[] { typeof(LevelManager), typeof(PlayerManager), typeof(VIPManagerY), typeof(ImageShareManager),
            typeof(GiftManager), typeof(RoleManager), typeof(GunManager), typeof(PetManagerY), typeof(ModelLevelCompleteManager), typeof(PhysicalSystem) })
        {
            FieldInfo field = type.GetField("m_instance", statics) ?? type.GetField("_instance", statics);
            object old = field.GetValue(null);
            foreach (List<OnGameEvent> list in listeners.Values)
            {
                list.RemoveAll(listener => old != null && listener.Target == old);
            }
            field.SetValue(null, null);
        }
        GameModelHelper.getDictionary().Clear();
    }

    /// <summary>
    /// The program's start: its scenes registered, the loading scene loaded, and frames run until the
    /// menu scene is up.
    /// </summary>
    protected static void StartProgram()
    {
        Program.RegisterScenes();
        Engine.LoadScene(0);
        for (int i = 0; i < 200 && Engine.LoadedSceneIndex != 1; i++)
        {
            Engine.Frame();
        }
        Engine.Frame();
    }

    protected static ItemManager Items
    {
        get { return ItemManager.instance; }
    }

    /// <summary>The panel of that name while it is open, else null.</summary>
    protected static Transform Panel(string name)
    {
        GameObject panel = UIManager.instance.GetPanel(name);
        return panel != null && panel.activeSelf ? panel.transform : null;
    }

    protected static string TextOf(Transform root, string path)
    {
        return root.Find(path).GetComponent<Text>().text;
    }

    protected static string TextOf(string panel, string path)
    {
        return TextOf(UIManager.instance.GetPanel(panel).transform, path);
    }

    protected static bool IsShown(string panel, string path)
    {
        return UIManager.instance.GetPanel(panel).transform.Find(path).gameObject.activeInHierarchy;
    }

    protected static void Click(Transform root, string path)
    {
        root.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    protected static void Click(string panel, string path)
    {
        Click(UIManager.instance.GetPanel(panel).transform, path);
    }

    /// <summary>The text of the alert tip while it shows, else null.</summary>
    protected static string AlertTip()
    {
        Transform tip = Panel("AlertTip");
        return tip != null ? tip.GetComponentInChildren<Text>().text : null;
    }

    /// <summary>What the action wrote to standard output, where Debug.Log writes.</summary>
    protected static string CaptureOut(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return writer.ToString();
    }

    /// <summary>
    /// The objects of a test are gone with it, and so are the event listeners and manager callbacks
    /// they, and the level completion bookkeeping (which needs the level manager they held), left
    /// registered.
    /// </summary>
    private static void DropListenersOfDestroyedObjects()
    {
        Dictionary<string, List<OnGameEvent>> listeners = (Dictionary<string, List<OnGameEvent>>)typeof(GameEventDispatcher)
            .GetField("events", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        foreach (List<OnGameEvent> list in listeners.Values)
        {
            list.RemoveAll(listener => listener.Target is UnityEngine.Object || listener.Target is ModelLevelCompleteManager);
        }
        foreach (Type manager in new[] { typeof(VIPManagerY), typeof(PlayerManager), typeof(GunManager), typeof(PetManagerY),
            typeof(RoleManager), typeof(PushManagerY), typeof(GiftManager), typeof(FishManager) })
        {
            FieldInfo field = manager.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static)
                ?? manager.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)
                ?? manager.GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static);
            object instance = field.GetValue(null);
            if (instance == null)
            {
                continue;
            }
            foreach (FieldInfo callbacks in manager.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(callbacks.FieldType) && callbacks.GetValue(instance) is Delegate callback)
                {
                    Delegate kept = null;
                    foreach (Delegate call in callback.GetInvocationList())
                    {
                        kept = call.Target is UnityEngine.Object ? kept : Delegate.Combine(kept, call);
                    }
                    callbacks.SetValue(instance, kept);
                }
            }
        }
    }
}
