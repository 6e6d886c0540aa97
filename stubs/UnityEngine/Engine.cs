// Engine stand-in's own API (not Unity's): the frame loop, the object registry and the scene registry
// that the start and the test helper call. The game's code never calls this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> s_awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<int, KeyValuePair<string, Action>> s_scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();
        private static int s_pendingScene = -1;
        private static bool s_inFrame;

        public static int LoadedSceneIndex { get; private set; } = -1;

        /// <summary>Names the project's own layers, 8 on, as the project's settings do; they outlast Reset.</summary>
        public static void SetUserLayers(params string[] names)
        {
            LayerMask.SetUserLayers(names);
        }

        /// <summary>Registers the code that makes the root objects of a scene.</summary>
        public static void RegisterScene(int index, string name, Action build)
        {
            s_scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        /// <summary>Runs the given number of frames, then saves the prefs.</summary>
        public static void Run(int frames)
        {
            for (int n = 0; n < frames; n++)
            {
                Frame();
            }
            PlayerPrefs.Flush();
        }

        /// <summary>Destroys every object and forgets all state, scenes and saved prefs in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                DestroyNow(go);
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_awoken.Clear();
            s_started.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            s_scenes.Clear();
            s_loads.Clear();
            Clips.Reset();
            s_pendingScene = -1;
            LoadedSceneIndex = -1;
            Time.Reset();
            PlayerPrefs.Reload();
        }

        public static void Frame()
        {
            s_inFrame = true;
            try
            {
                Time.BeginFrame();
                foreach (MonoBehaviour mb in Live())
                {
                    if (!s_started.Contains(mb))
                    {
                        s_started.Add(mb);
                        Messages.Call(mb, "Start", null);
                    }
                }
                foreach (MonoBehaviour mb in Live())
                {
                    // FixedUpdate runs exactly once per frame here, while Unity runs it zero or
                    // more times per frame on a fixed timestep.
                    Messages.Call(mb, "FixedUpdate", null);
                }
                foreach (MonoBehaviour mb in Live())
                {
                    Messages.Call(mb, "Update", null);
                }
                RunInvokes();
                StepCoroutines(false);
                Clips.Step(Time.deltaTime);
                foreach (MonoBehaviour mb in Live())
                {
                    Messages.Call(mb, "LateUpdate", null);
                }
                StepCoroutines(true);
                ProcessDestroys();
            }
            finally
            {
                s_inFrame = false;
            }
            if (s_pendingScene >= 0)
            {
                int index = s_pendingScene;
                s_pendingScene = -1;
                LoadSceneNow(index);
            }
            StepLoads();
            PlayerPrefs.Flush();
        }

        internal static AsyncOperation LoadSceneAsync(int index)
        {
            AsyncOperation op = new AsyncOperation(index);
            if (!s_scenes.ContainsKey(index))
            {
                Debug.LogError("Scene " + index + " is not registered");
                op.progress = 1f;
                op.isDone = true;
                return op;
            }
            s_loads.Add(op);
            return op;
        }

        private static void StepLoads()
        {
            foreach (AsyncOperation op in s_loads.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    // A load takes a fixed number of frames in this stub: it reaches 0.9 at the
                    // end of the first frame after the call and, if activation is allowed,
                    // finishes at the end of the next one, whereas Unity takes as many frames as
                    // the loading needs.
                    op.progress = 0.9f;
                }
                else if (op.allowSceneActivation)
                {
                    s_loads.Remove(op);
                    LoadSceneNow(op.m_sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        internal static int SceneIndexOf(string name)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> scene in s_scenes)
            {
                if (scene.Value.Key == name)
                {
                    return scene.Key;
                }
            }
            return -1;
        }

        /// <summary>Loads a scene: at the end of the current frame, or at once outside a frame.</summary>
        public static void LoadScene(int index)
        {
            if (!s_scenes.ContainsKey(index))
            {
                Debug.LogError("Scene " + index + " is not registered");
                return;
            }
            if (s_inFrame)
            {
                s_pendingScene = index;
            }
            else
            {
                LoadSceneNow(index);
            }
        }

        private static void LoadSceneNow(int index)
        {
            foreach (GameObject go in s_objects.Where(g => g.transform.parent == null && !g.m_keepOnLoad).ToArray())
            {
                DestroyNow(go);
            }
            LoadedSceneIndex = index;
            s_scenes[index].Value();
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return s_behaviours.ToArray().Where(mb => !mb.m_destroyed && mb.isActiveAndEnabled && s_awoken.Contains(mb));
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            return s_objects.Where(g => !g.m_destroyed).ToArray();
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static void Track(Component c)
        {
            Clips.Track(c);
            if (c is MonoBehaviour mb)
            {
                s_behaviours.Add(mb);
            }
        }

        /// <summary>Awake and OnEnable of every behaviour of a new tree whose object is active.</summary>
        internal static void Awaken(GameObject root)
        {
            foreach (MonoBehaviour mb in BehavioursUnder(root.transform))
            {
                if (mb.gameObject.activeInHierarchy && !mb.m_destroyed)
                {
                    Wake(mb);
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Clips.Track(c);
            if (c is MonoBehaviour mb)
            {
                s_behaviours.Add(mb);
                if (mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        /// <summary>Awake and OnEnable of a behaviour whose object is active, as Unity does on creation.</summary>
        private static void Wake(MonoBehaviour mb)
        {
            if (!s_awoken.Contains(mb))
            {
                s_awoken.Add(mb);
                Messages.Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                Messages.Call(mb, "OnEnable", null);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (go.m_asset)
            {
                return;
            }
            foreach (MonoBehaviour mb in BehavioursUnder(go.transform))
            {
                if (mb.m_destroyed || !ActiveBetween(mb.gameObject, go))
                {
                    continue;
                }
                if (active)
                {
                    Wake(mb);
                }
                else if (mb.enabled && s_awoken.Contains(mb))
                {
                    StopCoroutines(mb, c => true);
                    Messages.Call(mb, "OnDisable", null);
                }
            }
        }

        private static bool ActiveBetween(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != root.transform; t = t.parent)
            {
                if (!t.gameObject.m_activeSelf)
                {
                    return false;
                }
            }
            return true;
        }

        private static List<MonoBehaviour> BehavioursUnder(Transform root)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.AddRange(t.gameObject.m_components.OfType<MonoBehaviour>());
                for (int i = t.m_children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.m_children[i]);
                }
            }
            return list;
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour mb && !mb.gameObject.m_asset && mb.gameObject.activeInHierarchy)
            {
                if (enabled)
                {
                    Wake(mb);
                }
                else if (s_awoken.Contains(mb))
                {
                    Messages.Call(mb, "OnDisable", null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            if (!s_inFrame && delay <= 0f)
            {
                ProcessDestroys();
            }
        }

        private static void ProcessDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            foreach (KeyValuePair<Object, float> pair in due)
            {
                s_pendingDestroy.Remove(pair);
                if (pair.Key)
                {
                    DestroyNow(pair.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                bool active = go.activeInHierarchy;
                foreach (Component c in go.m_components.ToArray())
                {
                    DestroyComponent(c, active);
                }
                go.transform.DetachFromParent();
                go.m_destroyed = true;
                s_objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                if (s_awoken.Contains(mb))
                {
                    if (active && mb.enabled)
                    {
                        Messages.Call(mb, "OnDisable", null);
                    }
                    Messages.Call(mb, "OnDestroy", null);
                }
                s_behaviours.Remove(mb);
                s_awoken.Remove(mb);
                s_started.Remove(mb);
            }
            c.m_destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(owner, routine, methodName);
            // A routine started on an inactive or disabled behaviour comes back finished without a
            // log line, whereas Unity logs an error that the coroutine could not be started.
            if (routine == null || !owner.isActiveAndEnabled)
            {
                co.Done = true;
                return co;
            }
            s_coroutines.Add(co);
            co.Step(false);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in s_coroutines.Where(c => c.Owner == owner && match(c)).ToArray())
            {
                co.Done = true;
                s_coroutines.Remove(co);
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.Done && co.WaitsForEndOfFrame == endOfFrame && (endOfFrame || co.StartFrame < Time.frameCount))
                {
                    co.Step(endOfFrame);
                }
            }
            s_coroutines.RemoveAll(c => c.Done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { Owner = owner, MethodName = methodName, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            s_invokes.RemoveAll(i => i.Owner == owner && (methodName == null || i.MethodName == methodName));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(entry) || entry.Due > Time.time)
                {
                    continue;
                }
                if (entry.Repeat > 0f)
                {
                    entry.Due += entry.Repeat;
                }
                else
                {
                    s_invokes.Remove(entry);
                }
                if (entry.Owner && entry.Owner.isActiveAndEnabled)
                {
                    Messages.Call(entry.Owner, entry.MethodName, null);
                }
            }
        }

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Due;
            public float Repeat;
        }
    }

    /// <summary>Calls a behaviour's message method by name, private ones too, as Unity does.</summary>
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static MethodInfo Find(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static object Invoke(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value);
            if (m == null)
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && IsMessage(name))
                {
                    Engine.StartCoroutine(target, routine, name);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static bool IsMessage(string name)
        {
            return name == "Start";
        }

        internal static bool Call(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value);
            if (m == null)
            {
                return false;
            }
            Invoke(target, name, value);
            return true;
        }
    }
}
