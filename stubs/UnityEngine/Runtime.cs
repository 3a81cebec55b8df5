// Stand-in for the Unity engine's runtime services: Time (simulated: a fixed 1/30 s a frame), Input (what the host
// pressed this frame), Screen and SystemInfo (the device), Application (level loads, quit), Debug, PlayerPrefs
// (kept in the file the setting UNITY_PREFS names), and the yield instructions coroutines wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Host;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime => Player.FrameTime * timeScale;
        public static float unscaledDeltaTime => Player.FrameTime;
        public static float realtimeSinceStartup { get; private set; }
        public static float unscaledTime => realtimeSinceStartup;
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; private set; }
        public static float timeScale = 1;
        internal static void Advance() { frameCount++; time += deltaTime; realtimeSinceStartup += Player.FrameTime; }
        internal static void Reset() { time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public partial struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static int touches;
        /// <summary>Host: a key goes down for the next frame (and up the frame after).</summary>
        public static void Press(KeyCode key) { down.Add(key); held.Add(key); }
        /// <summary>Host: a screen touch during the next frame.</summary>
        public static void Touch() => touches = 1;
        internal static void EndFrame()
        {
            up.Clear();
            foreach (KeyCode k in held) if (!down.Contains(k)) up.Add(k);
            foreach (KeyCode k in up) held.Remove(k);
            down.Clear();
            touches = 0;
        }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static bool anyKey => held.Count > 0;
        public static int touchCount => touches;
        /// <summary>
        /// The index is ignored and every touch is a new one at the screen centre, whereas Unity
        /// throws for an index outside touchCount.
        /// </summary>
        public static Touch GetTouch(int i) => new Touch { phase = TouchPhase.Began, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        public static bool GetMouseButtonDown(int b) => b == 0 && touches > 0;
        public static bool GetMouseButton(int b) => b == 0 && touches > 0;
        /// <summary>
        /// Always false here, while Unity gives true in the frame the button is released.
        /// </summary>
        public static bool GetMouseButtonUp(int b) => false;
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f);
        /// <summary>
        /// Every axis reads 0, even a name the project does not define, for which Unity throws an
        /// ArgumentException.
        /// </summary>
        public static float GetAxis(string name) => 0;
    }

    /// <summary>The device's screen: UNITY_SCREEN (width x height) sets it, else 1920x1080.</summary>
    public static partial class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int sleepTimeout;
        internal static void Load()
        {
            string[] s = (Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? "1920x1080").Split('x');
            width = int.Parse(s[0]); height = int.Parse(s[1]);
        }
    }

    /// <summary>The device: UNITY_GYROSCOPE=0 makes one without a gyroscope.</summary>
    public static partial class SystemInfo
    {
        public static bool supportsGyroscope => Environment.GetEnvironmentVariable("UNITY_GYROSCOPE") != "0";
        public static string deviceUniqueIdentifier => "device";
        public static string deviceModel => "stand-in";
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public static partial class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static int targetFrameRate = 30;
        public static bool runInBackground;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>The device's network: mobile data when the setting UNITY_NETWORK is "carrier", else Wi-Fi.</summary>
        public static NetworkReachability internetReachability => Environment.GetEnvironmentVariable("UNITY_NETWORK") == "carrier"
            ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "unity-cache");
        public static string streamingAssetsPath => "jar:file:///android_asset";
        public static string dataPath => AppContext.BaseDirectory;

        public static void LoadLevel(string name) => Player.RequestLevel(name);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Player.RequestLevel(name);
            var op = new AsyncOperation();
            Player.After(0, () => op.isDone = true);
            return op;
        }
        public static void Quit() { Player.Print("application: quit"); Player.QuitRequested = true; PlayerPrefs.Save(); }
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true };
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
        public static void OpenURL(string url) => Player.Print("open url: " + url);
    }

    public static partial class Debug
    {
        /// <summary>The log goes to standard error, where Unity's player log would be.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
        public static void LogException(Exception e) => Player.Report(null, "LogException", e);
    }

    /// <summary>Kept in the JSON file the setting UNITY_PREFS names, written on each change; in memory when unset.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string File => Environment.GetEnvironmentVariable("UNITY_PREFS");
        internal static void Load()
        {
            values = new Dictionary<string, JsonElement>();
            if (!string.IsNullOrEmpty(File) && System.IO.File.Exists(File))
                values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File));
        }
        public static void Save()
        {
            if (!string.IsNullOrEmpty(File)) System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }
        /// <summary>
        /// Unity keeps changes in memory until Save or quit, while here each set, delete and clear
        /// writes the whole file at once.
        /// </summary>
        static void Set(string key, object v) { values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        /// <summary>
        /// Any stored number is accepted, so a value from SetFloat comes back truncated, as 2.7
        /// gives 2, whereas Unity keeps the stored type and gives the default for a float key.
        /// </summary>
        public static int GetInt(string key, int d = 0) => values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : d;
        public static float GetFloat(string key, float d = 0) => values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : d;
        public static string GetString(string key, string d = "") => values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public partial class YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class Coroutine : YieldInstruction { internal Routine routine; }
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0;
        /// <summary>
        /// This flag is never read and progress is only 0 or 1, whereas Unity stops a load at 0.9
        /// progress while the flag is false.
        /// </summary>
        public bool allowSceneActivation = true;
    }
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type a, Type b) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string t) { } }
}
