// Stand-in for the Unity engine: time, input, the console, the application, scenes, saved prefs, resources and the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realD;
        static float scale = 1, dt, udt;

        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get { return dt; } }
        public static float unscaledDeltaTime { get { return udt; } }
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

        internal static void Advance()
        {
            udt = Host.FrameTime;
            dt = udt * scale;
            timeD += dt;
            realD += udt;
        }

        internal static void Reset() { timeD = realD = 0; dt = udt = 0; scale = 1; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>The pointer in screen pixels; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// True only in the frame a key is queued, like GetKeyDown, whereas Unity's GetKey stays
        /// true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
        }

        internal static void Reset() { queued.Clear(); down.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 size, whereas Unity reports the real window or display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Application
    {
        /// <summary>Where PlayerPrefs are kept between runs.</summary>
        public static string persistentDataPath { get; internal set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SurgeryGame");

        /// <summary>
        /// Prints the address and records it on Host instead of opening a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
            Host.LastUrl = url;
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.QuitRequested = true;
        }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    /// <summary>Saved values, kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Load()
        {
            values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
        }

        static Dictionary<string, string> Values { get { if (values == null) Load(); return values; } }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        /// <summary>
        /// Line breaks become spaces so the value fits on one line of the file, whereas Unity
        /// stores the string unchanged.
        /// </summary>
        public static void SetString(string key, string value) { Set(key, "s" + value.Replace("\n", " ")); }

        public static int GetInt(string key)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && v.StartsWith("i") && int.TryParse(v.Substring(1), out i) ? i : 0;
        }

        public static string GetString(string key)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("s") ? v.Substring(1) : "";
        }
    }

    public static class Resources
    {
        /// <summary>A sprite from the Resources folder beside the build, or null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only Sprite loads, and only when a matching png exists beside the build; any other
            // type gives null, whereas Unity loads any asset type from its Resources folders.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return null;
            return (T)(Object)new Sprite { name = Path.GetFileName(path) };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(go => !go.destroyed && go.activeInHierarchy && go.tag == "MainCamera")
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / (rect.height * Screen.height); } }
        Vector3 ScreenCentre { get { return new Vector3((rect.x + rect.width / 2) * Screen.width, (rect.y + rect.height / 2) * Screen.height, 0); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 d = (p - ScreenCentre) * UnitsPerPixel;
            Vector3 c = transform.position;
            return new Vector3(c.x + d.x, c.y + d.y, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            Vector3 s = ScreenCentre + new Vector3(p.x - c.x, p.y - c.y, 0) / UnitsPerPixel;
            return new Vector3(s.x, s.y, p.z - c.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string name) { Engine.pendingScene = name; }

        public static void LoadScene(int buildIndex)
        {
            if (buildIndex >= 0 && buildIndex < Engine.buildOrder.Count) LoadScene(Engine.buildOrder[buildIndex]);
            else Debug.Log("Scene with build index " + buildIndex + " is not in the build.");
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
