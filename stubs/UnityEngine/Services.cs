// Plain stand-in for the engine's services: application, time, screen, input, saved preferences,
// resources, web downloads, immediate-mode drawing and the Android bridge. What a device would
// show, open or start is printed instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel;
        public static int targetFrameRate;
        /// <summary>
        /// Always Android here; Unity reports the platform the player really runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>The program's folder, which holds the Resources placeholders.</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.Broadcast("OnDisable");
            Engine.quit = true;
        }

        public static void OpenURL(string url) { Engine.Print("open URL: " + url); }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Engine.Print("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
        }

        public static void CaptureScreenshot(string filename) { Engine.Print("screenshot: " + filename); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 480 screen, where Unity gives the current resolution.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static int frameCount { get { return Engine.frameCount; } }
        public static float time { get { return Engine.frameCount * Engine.FrameTime; } }

        /// <summary>The device's clock is the game clock here: frames are not timed against the wall.</summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("" + message); }
    }

    /// <summary>The host sets the pointer and keys between frames; edges last one frame.</summary>
    public static class Input
    {
        static Vector3 s_pointer;
        static bool s_down, s_frameDown, s_prevDown;
        static HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_frameKeys = new HashSet<KeyCode>(), s_prevKeys = new HashSet<KeyCode>();

        public static void SetPointer(Vector3 position, bool down)
        {
            s_pointer = position;
            s_down = down;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                s_keys.Add(key);
            else
                s_keys.Remove(key);
        }

        internal static void NextFrame()
        {
            s_prevDown = s_frameDown;
            s_frameDown = s_down;
            s_prevKeys = s_frameKeys;
            s_frameKeys = new HashSet<KeyCode>(s_keys);
        }

        public static Vector3 mousePosition { get { return s_pointer; } }
        /// <summary>
        /// touchCount is always 0 and touches is always empty, so unlike a device, no touch input
        /// reaches scripts.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        /// <summary>
        /// The button number is ignored: every button reads the one pointer state, where Unity
        /// keeps buttons 0, 1 and 2 apart.
        /// </summary>
        public static bool GetMouseButton(int button) { return s_frameDown; }
        public static bool GetMouseButtonDown(int button) { return s_frameDown && !s_prevDown; }
        public static bool GetMouseButtonUp(int button) { return !s_frameDown && s_prevDown; }
        public static bool GetKeyUp(KeyCode key) { return s_prevKeys.Contains(key) && !s_frameKeys.Contains(key); }
    }

    /// <summary>
    /// Kept in memory and written by Save to PlayerPrefs.txt in the folder that PLAYERPREFS_DIR
    /// names (default: the working directory); read back on first use.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static string FilePath
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Directory.GetCurrentDirectory(), "PlayerPrefs.txt"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null)
                    return s_values;
                s_values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
                        s_values[key] = parts[0] == "int" ? (object)int.Parse(value) : value;
                    }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        /// <summary>
        /// Values reach the file only through Save; Unity also writes them when the application
        /// quits, which Quit here does not do.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
                lines.Add((kv.Value is int ? "int" : "string") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.ToString()));
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>
    /// Loads the blank placeholder under dataPath/Resources whose name, less its extension, is the
    /// path; the extension gives the type. Null when there is none.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (s_loaded.TryGetValue(path, out asset))
                return asset;
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*") : new string[0];
            if (files.Length == 0)
                return null;
            switch (Path.GetExtension(files[0]))
            {
                case ".wav": asset = new AudioClip(); break;
                case ".png": asset = new Texture2D(); break;
                case ".controller": asset = new RuntimeAnimatorController(); break;
                case ".prefab": asset = Engine.MakeAsset(new GameObject()); break;
                default: asset = new TextAsset { text = File.ReadAllText(files[0]) }; break;
            }
            asset.name = Path.GetFileName(path);
            s_loaded[path] = asset;
            return asset;
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds, resumeAt;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// A real HTTP GET; the http_proxy environment setting, when there is one, carries it. A
    /// coroutine that yields it resumes once the download has ended.
    /// </summary>
    public class WWW
    {
        readonly Task<string> m_task;

        public WWW(string url)
        {
            HttpClientHandler handler = new HttpClientHandler();
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (!string.IsNullOrEmpty(proxy))
                handler.Proxy = new WebProxy(proxy);
            HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            m_task = client.GetStringAsync(url);
        }

        internal void Wait()
        {
            try { m_task.Wait(); }
            catch (AggregateException) { }
        }

        public string text { get { return m_task.Status == TaskStatus.RanToCompletion ? m_task.Result : ""; } }
        public string error { get { return m_task.IsFaulted ? m_task.Exception.InnerException.Message : null; } }
    }

    /// <summary>Records the last colour drawn with; drawing itself shows nothing here.</summary>
    public static class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Draws nothing and prints nothing, unlike Unity, which lays out a label.
        /// </summary>
        public static void Label(string text) { }
    }

    /// <summary>
    /// Records the calls made on a Java object; a void call, such as starting an activity, is
    /// printed with the object it was handed and what was recorded on that object.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string m_description;
        readonly List<string> m_calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            m_description = className + (args.Length > 0 ? "(" + string.Join(", ", args) + ")" : "");
        }

        public T GetStatic<T>(string fieldName)
        {
            string value = m_description + "." + fieldName;
            return (T)(typeof(T) == typeof(string) ? (object)value : new AndroidJavaObject(value));
        }

        /// <summary>
        /// Records the call and returns this same object when it fits T, otherwise default; Unity
        /// would run the Java method and return its result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            m_calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return this is T ? (T)(object)this : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Engine.Print(m_description + "." + methodName + ": " + string.Join(", ", Array.ConvertAll(args, a => "" + a)));
        }

        public override string ToString() { return m_description + (m_calls.Count > 0 ? " " + string.Join(" ", m_calls) : ""); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
