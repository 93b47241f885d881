// Stands in for the Unity engine: Debug, Application, Screen, Input, PlayerPrefs and the Android bridge (no Java here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        void Log(string tag, object message);

        void LogError(string tag, object message);
    }

    internal sealed class ConsoleLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(string tag, object message)
        {
            Debug.Write(LogType.Log, tag + ": " + message);
        }

        public void LogError(string tag, object message)
        {
            Debug.Write(LogType.Error, tag + ": " + message);
        }
    }

    /// <summary>Writes to the console; Debug.Enabled switches it off (errors still go to standard error).</summary>
    public static class Debug
    {
        private static readonly ConsoleLogger logger = new ConsoleLogger();

        /// <summary>Host switch: false keeps Log and LogWarning off the console.</summary>
        public static bool Enabled { get; set; } = true;

        public static ILogger unityLogger
        {
            get { return logger; }
        }

        internal static void Write(LogType type, string text)
        {
            if (!logger.logEnabled)
            {
                return;
            }
            if (type == LogType.Log || type == LogType.Warning)
            {
                if (Enabled)
                {
                    Console.WriteLine((type == LogType.Warning ? "[warning] " : "") + text);
                }
            }
            else
            {
                Console.Error.WriteLine("[" + type.ToString().ToLowerInvariant() + "] " + text);
            }
        }

        public static void Log(object message) { Write(LogType.Log, Text(message)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message)); }
        /// <summary>
        /// The context object is ignored in this stub, while in the Unity editor clicking the
        /// message selects that object.
        /// </summary>
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, Text(message)); }
        public static void LogError(object message) { Write(LogType.Error, Text(message)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    public enum RuntimePlatform
    {
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        English = 10,
        Persian = 41
    }

    public static class Application
    {
        private static string dataPath;
        private static readonly List<string> openedUrls = new List<string>();

        /// <summary>
        /// Android is always reported, whatever machine runs this stub, while Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get; private set; } = RuntimePlatform.Android;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version { get; private set; } = "1.0";

        public static string identifier { get; private set; } = "com.example.cooking";

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        /// <summary>What the device's network answers; the host and tests set it (default: reachable over Wi-Fi).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>A folder for saved data; a fresh temporary folder unless the host sets one with SetPersistentDataPath.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Path.GetTempPath(), "engine-data-" + Guid.NewGuid().ToString("N"));
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }

        /// <summary>The URLs that OpenURL was asked to open, oldest first.</summary>
        public static IReadOnlyList<string> OpenedURLs
        {
            get { return openedUrls; }
        }

        /// <summary>Host: where PlayerPrefs and the game's save files go. PlayerPrefs reload from there on next use.</summary>
        public static void SetPersistentDataPath(string path)
        {
            dataPath = path;
            PlayerPrefs.Unload();
        }

        /// <summary>Host: the app's version string (default "1.0") and identifier.</summary>
        public static void SetVersion(string appVersion)
        {
            version = appVersion;
        }

        public static void OpenURL(string url)
        {
            // Nothing is opened in this stub: the URL is only recorded and logged, while Unity
            // hands it to the system to open, for example in a browser.
            openedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour and saves PlayerPrefs; the loop can still be stepped.</summary>
        public static void Quit()
        {
            EngineLoop.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        internal static void Reset()
        {
            dataPath = null;
            openedUrls.Clear();
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            version = "1.0";
            identifier = "com.example.cooking";
            platform = RuntimePlatform.Android;
            targetFrameRate = -1;
            runInBackground = false;
            systemLanguage = SystemLanguage.English;
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size stays at 1080 by 1920 in this stub, because only Reset writes these properties,
        /// while Unity reports the device's real resolution.
        /// </summary>
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static Rect safeArea
        {
            // This stub always gives the whole screen from the origin, while Unity's safeArea on a
            // device can be smaller and leave out notches and rounded corners.
            get { return new Rect(0f, 0f, width, height); }
        }

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
            orientation = ScreenOrientation.Portrait;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Escape = 27
    }

    // Keys are pressed only by the host or a test (PressKey).
    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Host and tests: presses a key; GetKeyDown answers true for it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
        }
    }

    /// <summary>Kept in memory and written to a JSON file under Application.persistentDataPath on every change.</summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = new Store();
                    if (File.Exists(FilePath))
                    {
                        try
                        {
                            store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
                        }
                        catch (Exception e)
                        {
                            Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
                        }
                    }
                }
                return store;
            }
        }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            // This stub writes the file on every set, while Unity's PlayerPrefs keeps changes in
            // memory and writes them to disk only on Save or when the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value ?? "";
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void Save()
        {
            if (store == null)
            {
                return;
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        // Forgets what is in memory; the next use reads the file again.
        internal static void Unload()
        {
            store = null;
        }

        internal static void Reset()
        {
            store = null;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// The class name and arguments are ignored and no Java object is created, while Unity's
        /// constructor creates that Java object through JNI and throws when the class cannot be
        /// found.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        // No Java here: calls do nothing; an object answer is an empty object, any other answer its default.
        private static T Answer<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("");
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>();
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
