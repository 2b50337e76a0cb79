// Stand-in of the Unity engine: the device and its surroundings. Application, Screen, SystemInfo, Input and
// Touch (set by the host), Handheld (recorded), PlayerPrefs (kept in a file under persistentDataPath),
// SceneManager and Scene. The default device is one that the game's device data lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying => true;
        /// <summary>
        /// The host may set this and systemLanguage to pose as another device; in Unity both are
        /// read-only and come from the device.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The tablet is on Wi-Fi.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get; set; } = "";
        /// <summary>The game's StreamingAssets folder (src/StreamingAssets); the host sets it.</summary>
        public static string streamingAssetsPath { get; set; } = "";

        /// <summary>
        /// Only adds a line to Engine.log and opens nothing, whereas Unity hands the URL to the
        /// device's browser or app.
        /// </summary>
        public static void OpenURL(string url) => Engine.log.Add("url " + url);
    }

    public static class Handheld
    {
        /// <summary>
        /// Plays nothing: the path goes to Engine.log and the call returns true at once, whereas
        /// Unity plays the movie full screen.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Engine.log.Add("movie " + path);
            return true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable by the host; in Unity width and height are read-only and report the real
        /// screen.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1200;
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "samsung SM-T580";
        public static string deviceName { get; set; } = "Galaxy Tab A";
        public static string operatingSystem { get; set; } = "Android OS 8.1.0 / API-27";
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static List<Touch> current = new List<Touch>();
        private static int nextFinger;

        public static bool touchSupported => true;
        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => false; // a tablet has no keyboard

        /// <summary>Host: fingers now on the screen. New fingers begin, kept ones move or stay, missing ones end.</summary>
        public static void SetTouches(IList<Vector2> points)
        {
            var next = new List<Touch>();
            var free = current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).ToList();
            foreach (Vector2 p in points)
            {
                Touch old = free.OrderBy(t => Vector2.Distance(t.position, p)).FirstOrDefault();
                bool kept = free.Count > 0 && Vector2.Distance(old.position, p) < 1f;
                if (kept) free.Remove(old);
                next.Add(new Touch { fingerId = kept ? old.fingerId : nextFinger++, position = p, phase = kept ? TouchPhase.Stationary : TouchPhase.Began });
            }
            foreach (Touch t in free) next.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended });
            current = next;
        }

        /// <summary>Host: a finger on the screen slides to a new point.</summary>
        public static void MoveTouch(int fingerId, Vector2 to) =>
            current = current.Select(t => t.fingerId == fingerId ? new Touch { fingerId = fingerId, position = to, phase = TouchPhase.Moved } : t).ToList();

        /// <summary>End of frame: new touches become stationary, ended ones leave.</summary>
        internal static void advance()
        {
            current = current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToList();
        }

        internal static void reset()
        {
            current.Clear();
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        private static string file => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void load()
        {
            values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        private static void set(string key, string value)
        {
            values[key] = value;
            // Every Set, DeleteKey and DeleteAll writes the whole file at once, whereas Unity
            // keeps changes in memory until Save is called or the application quits.
            Save();
        }

        private static string get(string key, char type) => values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void SetInt(string key, int value) => set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => get(key, 's') ?? defaultValue;

        /// <summary>Host: every key with its type and value, as stored.</summary>
        public static IEnumerable<KeyValuePair<string, string>> all => values.OrderBy(p => p.Key);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void raiseSceneChanged(Scene previous, Scene next) => activeSceneChanged?.Invoke(previous, next);
    }
}
