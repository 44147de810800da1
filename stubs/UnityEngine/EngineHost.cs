// Stand-in for Unity's player loop: the host (player/) calls Init once and RunFrame once per frame.
// Keeps the scene's root objects, sends the lifecycle messages (found by name through reflection, private
// too, most derived class first), runs coroutines, Invoke, trigger checks and deferred Destroy, and offers
// a thread-safe queue of actions run on the main thread at the start of the next frame (Post).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Component> s_live = new List<Component>();      // OnEnable delivered, in order
        static readonly List<Component> s_toStart = new List<Component>();
        static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
        static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
        static Thread s_mainThread;
        static float s_fixedAccum;

        /// <summary>Set by Application.Quit (or the host); the host ends its frame loop.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Called by the host on its main thread before the first scene loads. persistentDataPath
        /// null: $PLAYER_DATA, else ~/.fishing-player.</summary>
        public static void Init(string persistentDataPath, RuntimePlatform platform)
        {
            s_mainThread = Thread.CurrentThread;
            Application.s_persistentDataPath = null;
            Application.s_persistentDataPathSet = persistentDataPath;
            Application.s_platform = platform;
            Time.Reset();
        }

        internal static bool OnMainThread { get { return s_mainThread == null || Thread.CurrentThread == s_mainThread; } }

        /// <summary>Thread-safe: runs the action on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) { s_posted.Enqueue(action); }

        /// <summary>Runs one frame: posted actions, Start, FixedUpdate + triggers, Update, coroutines, Invoke,
        /// scene loading, LateUpdate, OnGUI, end-of-frame coroutines, Destroy; then clears one-frame input.</summary>
        public static void RunFrame()
        {
            Time.BeginFrame();
            Action a;
            int n = s_posted.Count;
            while (n-- > 0 && s_posted.TryDequeue(out a)) Guard(a);
            RunStarts();
            s_fixedAccum += Time.deltaTime;
            for (int i = 0; s_fixedAccum >= Time.fixedDeltaTime && i < 10; i++)
            {
                s_fixedAccum -= Time.fixedDeltaTime;
                SendToLive("FixedUpdate");
                Physics.Step();
            }
            if (s_fixedAccum > Time.fixedDeltaTime) s_fixedAccum = 0f;
            RunStarts();
            SendToLive("Update");
            InvokeItem.Tick();
            Coroutine.Tick(false);
            SceneManager.Tick();
            SendToLive("LateUpdate");
            SendToLive("OnGUI");
            Coroutine.Tick(true);
            RunDestroys();
            Input.EndFrame();
            Time.EndFrame();
        }

        /// <summary>Sends OnApplicationPause(paused) to every live component.</summary>
        public static void SendApplicationPause(bool paused) { SendToLive("OnApplicationPause", paused); }

        /// <summary>Sends OnApplicationQuit to every live component (the host calls it when it ends).</summary>
        public static void SendApplicationQuit() { SendToLive("OnApplicationQuit"); }

        // ---- roots and trees ----
        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

        /// <summary>The scene's root objects (all, active or not), in order of creation.</summary>
        public static List<GameObject> Roots() { s_roots.RemoveAll(r => r.m_destroyed); return new List<GameObject>(s_roots); }

        // The object and its descendants, depth first; activeOnly skips inactive descendants' subtrees.
        internal static List<GameObject> Tree(GameObject go, bool activeOnly)
        {
            List<GameObject> list = new List<GameObject> { go };
            AddChildren(go, activeOnly, list);
            return list;
        }

        static void AddChildren(GameObject go, bool activeOnly, List<GameObject> list)
        {
            foreach (Transform c in go.m_transform.m_children.ToArray())
                if (!activeOnly || c.m_go.m_activeSelf)
                {
                    list.Add(c.m_go);
                    AddChildren(c.m_go, activeOnly, list);
                }
        }

        /// <summary>Host: the object's components (Transform first), without the art rule's additions.</summary>
        public static IList<Component> ComponentsOf(GameObject go) { return go.m_components.AsReadOnly(); }

        internal static List<GameObject> AllObjects(bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in Roots())
                if (!activeOnly || r.m_activeSelf)
                {
                    list.Add(r);
                    AddChildren(r, activeOnly, list);
                }
            return list;
        }

        // ---- lifecycle ----
        static int s_suspend;

        // While suspended, AddComponent doesn't run Awake/OnEnable (object descriptions add all first).
        internal static void Suspend(bool on) { s_suspend += on ? 1 : -1; }

        internal static void Activate(Component c)
        {
            if (s_suspend > 0 || !c.m_go.activeInHierarchy) return;
            Wake(c);
        }

        // Awake (once), then OnEnable when enabled; the object must be active.
        internal static void Wake(Component c)
        {
            if (c.m_destroyed) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                SendMessage(c, "Awake");
            }
            if (!c.m_destroyed && c.IsEnabled && c.m_go.activeInHierarchy) SendEnable(c);
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (GameObject o in Tree(go, true))
                foreach (Component c in o.m_components.ToArray())
                    if (o.activeInHierarchy) Wake(c);
        }

        internal static void SendEnable(Component c)
        {
            if (c.m_onEnabled || c is Transform) return;
            c.m_onEnabled = true;
            if (!s_live.Contains(c)) s_live.Add(c);
            if (!c.m_started) s_toStart.Add(c);
            SendMessage(c, "OnEnable");
        }

        internal static void SendDisable(Component c)
        {
            if (!c.m_onEnabled) return;
            c.m_onEnabled = false;
            s_live.Remove(c);
            SendMessage(c, "OnDisable");
        }

        internal static void SendDisableTree(GameObject go)
        {
            foreach (GameObject o in Tree(go, true))
                foreach (Component c in o.m_components.ToArray())
                {
                    SendDisable(c);
                    if (c is MonoBehaviour mb) Coroutine.Stop(mb, r => true);
                }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || s_suspend > 0) return;
            if (now) WakeTree(go);
            else SendDisableTree(go);
        }

        internal static void ForgetBehaviour(Component c)
        {
            s_live.Remove(c);
            s_toStart.Remove(c);
            if (c is MonoBehaviour mb)
            {
                Coroutine.Stop(mb, r => true);
                InvokeItem.Cancel(mb, null);
            }
        }

        static void RunStarts()
        {
            while (s_toStart.Count > 0)
            {
                Component[] batch = s_toStart.ToArray();
                s_toStart.Clear();
                foreach (Component c in batch)
                {
                    if (c.m_started || !c.m_onEnabled || c.m_destroyed) continue;
                    c.m_started = true;
                    object r = SendMessage(c, "Start");
                    if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            }
        }

        static void SendToLive(string message, params object[] args)
        {
            foreach (Component c in s_live.ToArray())
                if (c.m_onEnabled && !c.m_destroyed && (c.m_started || message != "Update" && message != "LateUpdate" && message != "FixedUpdate"))
                    SendMessage(c, message, args);
        }

        // Sends a standard message if the component's class has it; exceptions are logged as Unity does.
        internal static object SendMessage(Component c, string message, params object[] args)
        {
            MethodInfo m = MessageTable.Find(c.GetType(), message, args);
            if (m == null) return null;
            object result = null;
            Guard(() => result = m.Invoke(c, MessageTable.Args(m, args)));
            return result;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            List<Object> due = new List<Object>();
            s_toDestroy.RemoveAll(p =>
            {
                if (p.Value > Time.time) return false;
                due.Add(p.Key);
                return true;
            });
            foreach (Object o in due) Guard(o.DestroyNow);
        }

        // Scene switch: every root not marked DontDestroyOnLoad goes.
        internal static void DestroySceneRoots()
        {
            foreach (GameObject r in Roots())
                if (!r.m_dontDestroy) Guard(r.DestroyNow);
        }
    }

    // Finds methods by name for messages, Invoke, StartCoroutine(string) and SendMessage.
    internal static class MessageTable
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived class first; private methods included; parameters beyond the arguments given
        // must be optional.
        internal static MethodInfo Find(Type type, string name, object[] args)
        {
            int n = args == null ? 0 : args.Length;
            (Type, string, int) key = (type, name, n);
            MethodInfo found;
            lock (s_cache)
                if (s_cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length < n) continue;
                    bool ok = true;
                    for (int i = n; i < ps.Length; i++) ok &= ps[i].IsOptional;
                    if (!ok) continue;
                    found = m;
                    break;
                }
                if (found != null) break;
            }
            lock (s_cache) s_cache[key] = found;
            return found;
        }

        internal static object[] Args(MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] all = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                all[i] = args != null && i < args.Length ? args[i] : ps[i].DefaultValue;
            return all;
        }

        // Calls by name; throws the method's own exception. Logs when there is no such method.
        internal static object Call(object target, string name, object[] args, Type returnType)
        {
            MethodInfo m = Find(target.GetType(), name, args);
            if (m == null || returnType != null && !returnType.IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            try { return m.Invoke(target, Args(m, args)); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
