// Stand-in for Unity's runtime statics: Debug (standard output + Application.logMessageReceived), Time,
// Application (settings the host gives), Screen (a 1280x738 window), Input (fed by the host), Cursor,
// QualitySettings, and their enums.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Debug
    {
        static readonly object s_lock = new object();

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace); }

        static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[warning] " : type == LogType.Error ? "[error] " : "[exception] ";
            lock (s_lock)
            {
                Console.Out.WriteLine(prefix + text);
                if (stack != null) Console.Out.WriteLine(stack);
                Console.Out.Flush();
            }
            LogCallback cb = Application.s_logCallback;
            if (cb == null) return;
            stack = stack ?? "";
            if (EngineHost.OnMainThread) EngineHost.Guard(() => cb(text, stack, type));
            else EngineHost.Post(() => cb(text, stack, type));
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_clock = new Stopwatch();
        static double s_lastReal;
        const float c_maximumDeltaTime = 1f / 3f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

        internal static void Reset()
        {
            s_clock.Restart();
            s_lastReal = 0;
        }

        internal static void BeginFrame()
        {
            if (!s_clock.IsRunning) s_clock.Start();
            double now = s_clock.Elapsed.TotalSeconds;
            deltaTime = (float)Math.Min(now - s_lastReal, c_maximumDeltaTime);
            s_lastReal = now;
            time += deltaTime;
        }

        internal static void EndFrame() { frameCount++; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        static string s_dataPath;
        internal static string s_persistentDataPath, s_persistentDataPathSet;
        internal static RuntimePlatform s_platform = RuntimePlatform.Android;
        internal static LogCallback s_logCallback;

        // The game's src/ folder: $PLAYER_SRC, else found above this assembly or the working folder, else
        // the checkout this assembly was built from.
        public static string dataPath
        {
            get
            {
                if (s_dataPath != null) return s_dataPath;
                string found = Environment.GetEnvironmentVariable("PLAYER_SRC");
                foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
                    for (string d = start; found == null && d != null; d = Path.GetDirectoryName(d))
                        if (File.Exists(Path.Combine(d, "src", "Game.csproj"))) found = Path.Combine(d, "src");
                if (found == null)
                    foreach (AssemblyMetadataAttribute a in typeof(Application).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
                        if (a.Key == "RepoRoot") found = Path.Combine(a.Value, "src");
                s_dataPath = Path.GetFullPath(found ?? "src").TrimEnd('/');
                return s_dataPath;
            }
        }
        // The host's folder, else $PLAYER_DATA, else ~/.fishing-player; created if missing.
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath != null) return s_persistentDataPath;
                string path = s_persistentDataPathSet ?? Environment.GetEnvironmentVariable("PLAYER_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fishing-player");
                Directory.CreateDirectory(path);
                s_persistentDataPath = Path.GetFullPath(path).TrimEnd('/');
                return s_persistentDataPath;
            }
        }
        public static RuntimePlatform platform { get { return s_platform; } }

        /// <summary>The build's version and package name (the host sets them from its settings).</summary>
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "";

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>
        /// Always reports a local-network connection, while Unity reports the device's actual
        /// reachability.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int loadedLevel { get { return SceneManager.s_active; } }

        public static event LogCallback logMessageReceived
        {
            add { s_logCallback += value; }
            remove { s_logCallback -= value; }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Only logs and sets EngineHost.QuitRequested, where Unity shuts the player down.
            EngineHost.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the address, while Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 738;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        /// <summary>
        /// Setting it only stores the value, while Unity rotates the screen on mobile.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static int sleepTimeout { get; set; }

        /// <summary>
        /// Just stores the size and ignores the fullscreen flag, where Unity also switches
        /// fullscreen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// An empty body ignores the level, whereas Unity switches to the given quality level.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Mouse and keys come from the host's typed commands; Down/Up states last one frame.
    public static class Input
    {
        static readonly bool[] s_held = new bool[3], s_down = new bool[3], s_up = new bool[3];
        static KeyCode s_keyDown;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Always zero, so scripts never see touches, unlike Unity on a touch device.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static bool GetMouseButton(int button) { return s_held[button]; }
        public static bool GetMouseButtonDown(int button) { return s_down[button]; }
        public static bool GetMouseButtonUp(int button) { return s_up[button]; }
        public static bool GetKeyDown(KeyCode key) { return s_keyDown == key && key != KeyCode.None; }

        /// <summary>Host: moves the mouse (screen pixels, origin bottom-left).</summary>
        public static void SetMousePosition(float x, float y) { mousePosition = new Vector3(x, y, 0f); }

        /// <summary>Host: presses or releases a mouse button for the next frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (s_held[button] == down) return;
            s_held[button] = down;
            if (down) s_down[button] = true;
            else s_up[button] = true;
        }

        /// <summary>Host: the key counts as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_keyDown = key; }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) s_down[i] = s_up[i] = false;
            s_keyDown = KeyCode.None;
        }
    }
}
