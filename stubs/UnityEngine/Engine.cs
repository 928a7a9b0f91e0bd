// Stand-in for the Unity engine (UnityEngine): the frame loop, messages, coroutines, scenes, time and input,
// driven by the host through the Engine class (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();   // live objects, creation order
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
        internal static Touch[] s_Touches = new Touch[0];

        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Type[] s_NoArgs = new Type[0];
        static readonly Type[] s_BoolArg = { typeof(bool) };
        static Touch[] s_NextTouches = new Touch[0];
        static string s_PendingScene;
        static double s_FixedAccumulator;
        static bool s_InEndOfFrame;

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        /// <summary>
        /// Every Frame advances time by exactly this step, so Time.deltaTime is always 1/60 s
        /// outside FixedUpdate. In Unity it is the measured length of the last frame.
        /// </summary>
        const float frameTime = 1f / 60f;
        public static string currentScene { get; private set; }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_Prefabs[path] = build; }
        public static void SetTouches(params Touch[] touches) { s_NextTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

        public static void LoadScene(string name)
        {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build))
                throw new ArgumentException("Scene '" + name + "' is not registered (Engine.RegisterScene).");
            foreach (GameObject go in Snapshot(true))
                if (!go.m_DontDestroy && !go.m_Destroyed && !go.m_Dying) DestroyGameObject(go);
            currentScene = name;
            build();
            ProcessDestroys();   // objects destroyed while the scene was built go before any Start
        }

        public static IEnumerable<GameObject> roots { get { return Snapshot(true); } }

        public static IEnumerable<GameObject> allObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject root in Snapshot(true)) CollectTree(root, list);
                return list;
            }
        }

        public static void Frame()
        {
            float dt = frameTime;
            Time.s_FrameCount++;
            Time.s_Time += dt;
            Time.s_DeltaTime = dt;
            s_Touches = s_NextTouches;
            s_NextTouches = new Touch[0];

            StartPass();
            s_FixedAccumulator += dt;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-7 && Time.fixedDeltaTime > 0f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.s_InFixedUpdate = true;
                try { Pass("FixedUpdate"); }
                finally { Time.s_InFixedUpdate = false; }
            }
            Pass("Update");
            RunCoroutines(false);
            RunInvokes();
            Pass("LateUpdate");
            s_InEndOfFrame = true;
            try { RunCoroutines(true); }
            finally { s_InEndOfFrame = false; }
            ProcessDestroys();
            ProcessSceneLoad();
            s_Touches = new Touch[0];
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in Snapshot(false))
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && c.m_Awoken && !c.m_Destroyed && go.activeInHierarchy)
                        Call(c, "OnApplicationPause", s_BoolArg, new object[] { paused });
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            Resources.s_Cache.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_PendingScene = null;
            s_Touches = new Touch[0];
            s_NextTouches = new Touch[0];
            s_FixedAccumulator = 0;
            currentScene = null;
            Time.s_Time = 0;
            Time.s_DeltaTime = 0f;
            Time.s_FrameCount = 0;
            Time.fixedDeltaTime = 0.02f;
            Application.isQuitRequested = false;
            Application.lastOpenedUrl = null;
        }

        // ---- object lists ----

        static List<GameObject> Snapshot(bool rootsOnly)
        {
            List<GameObject> list = new List<GameObject>(s_Objects.Count);
            foreach (GameObject go in s_Objects)
                if (!go.m_Destroyed && (!rootsOnly || go.m_Transform.m_Parent is null)) list.Add(go);
            return list;
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, list);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            var key = (type, name, args.Length);
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                m = t.GetMethod(name, flags, null, args, null);
            s_Methods[key] = m;
            return m;
        }

        static bool Call(Component c, string name, Type[] signature, object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, signature);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + c.GetType().Name + "." + name + ")");
            }
            return true;
        }

        static void Send(Component c, string message) { Call(c, message, s_NoArgs, null); }

        static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        // Awake (once) then OnEnable, for a component of an object that is active in the hierarchy.
        internal static void Wake(Component c)
        {
            GameObject go = c.m_GameObject;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            if (!c.m_Destroyed && !c.m_Dying && !c.m_OnEnabled && IsEnabled(c) && go.activeInHierarchy)
            {
                c.m_OnEnabled = true;
                Send(c, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (c.m_OnEnabled)
            {
                c.m_OnEnabled = false;
                Send(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed || b.m_Dying || !b.m_Awoken || b.m_GameObject is null || !b.m_GameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Disable(b);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || go.m_Dying) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.m_Destroyed) Wake(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.activeInHierarchy) Activate(child.m_GameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Deactivate(child.m_GameObject);
        }

        static bool Runs(Component c)
        {
            return !c.m_Destroyed && c.m_Started && IsEnabled(c) && c.m_GameObject.activeInHierarchy;
        }

        static void StartPass()
        {
            foreach (GameObject go in Snapshot(false))
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    Component c = go.m_Components[i];
                    if (c.m_Started || !c.m_Awoken || c.m_Destroyed || !IsEnabled(c) || !go.activeInHierarchy) continue;
                    c.m_Started = true;
                    Send(c, "Start");
                }
        }

        static void Pass(string message)
        {
            foreach (GameObject go in Snapshot(false))
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    Component c = go.m_Components[i];
                    if (FindMethod(c.GetType(), message, s_NoArgs) != null && Runs(c)) Send(c, message);
                }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null.");
                return null;
            }
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + " (in a coroutine of " + co.m_Owner.GetType().Name + ")");
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                // Any yielded value other than a nested IEnumerator or WaitForEndOfFrame only
                // waits one frame, including a Coroutine or an AsyncOperation. Unity instead waits
                // for that coroutine to finish or that operation to complete.
                co.m_ResumeFrame = Time.s_FrameCount + 1;
                co.m_EndOfFrame = false;
                if (y is WaitForEndOfFrame)
                {
                    co.m_EndOfFrame = true;
                    co.m_ResumeFrame = s_InEndOfFrame ? Time.s_FrameCount + 1 : Time.s_FrameCount;
                }
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (co.m_EndOfFrame != endOfFrame || co.m_ResumeFrame > Time.s_FrameCount) continue;
                Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, due = Time.s_Time + Math.Max(0f, delay) });
        }

        internal static void CancelInvokes(MonoBehaviour owner) { s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner)); }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.due > Time.s_Time + 1e-9 || !s_Invokes.Remove(inv) || inv.owner.m_Destroyed) continue;
                if (!Call(inv.owner, inv.method, s_NoArgs, null))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- destruction and scenes ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, delay)));
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                List<Object> due = new List<Object>();
                s_PendingDestroys.RemoveAll(p =>
                {
                    if (p.Value > Time.s_Time + 1e-9) return false;
                    due.Add(p.Key);
                    return true;
                });
                if (due.Count == 0) return;
                foreach (Object obj in due) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj) || obj.m_Dying) return;
            if (obj is GameObject go)
            {
                if (go.m_TemplatePath != null) Debug.LogWarning("Destroying assets is not permitted: '" + go.name + "' is kept.");
                else DestroyGameObject(go);
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Can't destroy the Transform component of '" + c.name + "'. Destroy the game object instead.");
                return;
            }
            c.m_Dying = true;
            Disable(c);
            if (c.m_Awoken) Send(c, "OnDestroy");
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvokes(mb);
            }
            if (c.m_GameObject is not null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree) go.m_Dying = true;
            foreach (GameObject go in tree)
                foreach (Component c in go.m_Components.ToArray())
                {
                    c.m_Dying = true;
                    Disable(c);
                    if (c is MonoBehaviour mb) StopCoroutines(mb);
                }
            foreach (GameObject go in tree)
                foreach (Component c in go.m_Components.ToArray())
                    if (c.m_Awoken) Send(c, "OnDestroy");
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) CancelInvokes(mb);
                }
                go.m_Destroyed = true;
            }
            Transform parent = root.m_Transform.m_Parent;
            if (parent is not null) parent.m_Children.Remove(root.m_Transform);
            s_Objects.RemoveAll(o => o.m_Destroyed);
        }

        internal static AsyncOperation RequestScene(string name)
        {
            s_PendingScene = name;
            return new AsyncOperation();
        }

        static void ProcessSceneLoad()
        {
            if (s_PendingScene == null) return;
            string name = s_PendingScene;
            s_PendingScene = null;
            try
            {
                LoadScene(name);
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (loading scene '" + name + "')");
            }
        }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedUpdate;

        /// <summary>
        /// Returns the same clock inside FixedUpdate. Unity's Time.time there returns
        /// Time.fixedTime, the start of the current fixed step.
        /// </summary>
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>
        /// Touches given to Engine.SetTouches last for the next frame only, so a held finger must
        /// be set again each frame. Unity reports a held finger on every frame until it lifts.
        /// </summary>
        public static int touchCount { get { return Engine.s_Touches.Length; } }
        public static Touch GetTouch(int index) { return Engine.s_Touches[index]; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, and fixed at these defaults unless the host changes them. In Unity,
        /// Screen.width, height and dpi are read-only and report the actual display.
        /// </summary>
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 960;
        public static float dpi { get; set; } = 160f;
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done, m_EndOfFrame;
        internal int m_ResumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    /// <summary>
    /// Has no progress or isDone, unlike Unity's AsyncOperation. A scene requested through it loads
    /// all at once at the end of the current frame, not over several frames.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }
}
