// Stand-in for UnityEngine's runtime services: Time, Application, PlayerPrefs, Screen, Input, Debug, SystemInfo, LayerMask.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Frame time from the clock (RunFrame advances it); captureFramerate &gt; 0 gives a fixed step.</summary>
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static float lastReal;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        const float maximumDeltaTime = 0.3333333f;
        public static int captureFramerate { get; set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Advance()
        {
            float now = realtimeSinceStartup;
            float step = captureFramerate > 0 ? 1f / captureFramerate : frameCount == 0 ? 0f : Math.Min(now - lastReal, maximumDeltaTime);
            lastReal = now;
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    /// <summary>Paths live under the working folder: Data/, Data/StreamingAssets/, Persistent/, Cache/.</summary>
    public static class Application
    {
        static string Dir(string p) { Directory.CreateDirectory(p); return p.Replace('\\', '/'); }
        public static string dataPath => Path.Combine(Environment.CurrentDirectory, "Data").Replace('\\', '/');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath => Dir(Path.Combine(Environment.CurrentDirectory, "Persistent"));
        public static string temporaryCachePath => Dir(Path.Combine(Environment.CurrentDirectory, "Cache"));
        /// <summary>The player setting PLAYER_PLATFORM (Android, IPhonePlayer) when given, else LinuxPlayer.</summary>
        public static RuntimePlatform platform => Enum.TryParse(Environment.GetEnvironmentVariable("PLAYER_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This always reports a local area network here, whatever the connection. Unity reports
        /// the device's actual reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The URL is only logged here. Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        /// <summary>Ends the frame loop: the host sees EngineLoop.QuitRequested.</summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    /// <summary>Key/value store kept in Persistent/PlayerPrefs.txt (one "key\ttype\tvalue" line each, written on every change).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string k = Unescape(p[0]), v = Unescape(p[2]);
                        values[k] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                    }
                }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                b.Append(Escape(kv.Key)).Append('\t').Append(t).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
        }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// This is a fixed value here, as are width and height until SetResolution. Unity reports
        /// the real display.
        /// </summary>
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Mouse and keys as the host sets them (SetMouseButton/SetKey); Down/Up hold for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<int> now = new HashSet<int>(), before = new HashSet<int>();
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }

        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetKey(KeyCode key, bool down) { if (down) now.Add((int)key); else now.Remove((int)key); }
        internal static void EndFrame() { before.Clear(); before.UnionWith(now); }

        public static bool GetKey(KeyCode key) => now.Contains((int)key);
        public static bool GetKeyDown(KeyCode key) => now.Contains((int)key) && !before.Contains((int)key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains((int)key) && before.Contains((int)key);
        /// <summary>
        /// Names are parsed as KeyCode member names, ignoring case, and an unknown name gives
        /// false. Unity uses its own key names such as "left shift" and throws on an unknown one.
        /// </summary>
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        /// <summary>
        /// Every axis reads 0 here, and unknown axis names are accepted. Unity returns the
        /// configured axis value and throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
    }

    /// <summary>Writes to EngineLoop.Log.</summary>
    public static class Debug
    {
        static void Write(string kind, object message)
        {
            var w = EngineLoop.Log;
            if (w != null) lock (w) w.WriteLine(kind + (message ?? "Null"));
        }
        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context object is ignored here. Unity uses it to point at the object the message
        /// came from.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
        public static DeviceType deviceType => DeviceType.Desktop;
        /// <summary>
        /// The model, memory size and graphics device are fixed values here. Unity reports the
        /// machine's real ones.
        /// </summary>
        public static int systemMemorySize => 4096;
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "None";
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Only the built-in layer names are known here. Unity also finds the layers named in the
        /// project settings.
        /// </summary>
        public static int NameToLayer(string name) => Array.IndexOf(builtIn, name);
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
    }
}
