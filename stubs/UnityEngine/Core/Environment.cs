// Stand-in for Unity's Application, Screen, Cursor, QualitySettings, SystemInfo and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static class Application
    {
        static string s_Root;

        /// <summary>Host: folder under which dataPath ("Data"), streamingAssetsPath ("Data/StreamingAssets"), persistentDataPath ("Persistent") and PlayerPrefs live. Default: a "unity-host" folder in the temp folder.</summary>
        public static string HostRoot
        {
            get { return s_Root ?? (s_Root = Path.Combine(Path.GetTempPath(), "unity-host")); }
            set { s_Root = value; PlayerPrefs.Reload(); }
        }

        static string Dir(string sub)
        {
            string d = Path.Combine(HostRoot, sub);
            Directory.CreateDirectory(d);
            return d.Replace('\\', '/');
        }

        public static string dataPath { get { return Dir("Data"); } }
        public static string streamingAssetsPath { get { return Dir(Path.Combine("Data", "StreamingAssets")); } }
        public static string persistentDataPath { get { return Dir("Persistent"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return true; } }
        /// <summary>
        /// Fixed values: the stub always reports running in the Windows editor whatever the host OS
        /// is, while Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        /// <summary>
        /// Hands the quit to the host loop even though isEditor is true; in the Unity editor,
        /// Application.Quit is ignored.
        /// </summary>
        public static void Quit() { UnityHost.Quit(); }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    /// <summary>The window: width/height/fullScreen hold what is set (SetResolution); currentResolution is the display.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        /// <summary>The texture last set (null = system cursor).</summary>
        public static Texture2D current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }

    public static class QualitySettings
    {
        static int s_Level = 3;
        public static int GetQualityLevel() { return s_Level; }
        /// <summary>Levels 0..5 (Very Low .. Ultra), clamped.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, 5); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Machine name and user name joined as plain text, whereas Unity returns a hashed device
        /// identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    /// <summary>Preferences held in memory and written to HostRoot/PlayerPrefs.txt on Save() and on UnityHost.Quit(); Reload() reads the file again.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static readonly object s_Lock = new object();

        static string FilePath { get { return Path.Combine(Application.HostRoot, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Reload();
                return s_Values;
            }
        }

        /// <summary>Host: drops unsaved values and reads the saved file (as a new run would).</summary>
        public static void Reload()
        {
            lock (s_Lock)
            {
                var d = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Uri.UnescapeDataString(p[2]);
                        d[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                    }
                }
                s_Values = d;
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, object> kv in Values)
                {
                    string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                    sb.Append(t).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
                }
                Directory.CreateDirectory(Application.HostRoot);
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }

        static void Set(string key, object value) { lock (s_Lock) Values[key] = value; }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Lock) Values.Remove(key); }
        public static void DeleteAll() { lock (s_Lock) Values.Clear(); }
    }
}
