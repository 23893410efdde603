// Stand-in for the Unity engine's player platform: PlayerPrefs (kept in a text file), Screen,
// SystemInfo, GUILayout, the Android Java bridge (no Android here: calls answer what the host set),
// the CrashLog crash-report plug-in (sends nothing) and the UnityEngine.UI namespace. Own
// code, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>Int, float and string values by key, read from the file at the first use and written
    /// only by Save (and Engine.Quit). The file: one "type TAB key TAB value" line per key, with
    /// backslash, tab and line breaks escaped.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> _values;

        /// <summary>The file: $PLAYERPREFS_PATH, else Stubs/&lt;program&gt;.playerprefs under the local application data folder.</summary>
        public static string Path
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                if (!string.IsNullOrEmpty(env)) return env;
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
                if (string.IsNullOrEmpty(dir)) dir = System.IO.Path.GetTempPath();
                string program = Assembly.GetEntryAssembly()?.GetName().Name ?? "player";
                return System.IO.Path.Combine(dir, "Stubs", program + ".playerprefs");
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) _values = Load();
                return _values;
            }
        }

        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            string path = Path;
            if (!File.Exists(path)) return d;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string key = Unescape(f[1]), v = Unescape(f[2]);
                int i; float x;
                if (f[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) d[key] = i;
                else if (f[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out x)) d[key] = x;
                else if (f[0] == "s") d[key] = v;
            }
            return d;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            if (_values == null) return;   // nothing read or changed since the last start
            var sb = new StringBuilder();
            foreach (var kv in _values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float x ? x.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            string path = Path;
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
            File.Move(tmp, path, true);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return key != null && Values.TryGetValue(key, out v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Values[key] = value;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (key != null) Values.Remove(key); }

        /// <summary>A restart: the values are read back from the file at the next use.</summary>
        static void ResetStatics() { _values = null; }
    }

    /// <summary>The screen in pixels; the host may set its size and dpi (0 when unknown).</summary>
    public sealed class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96f;
        static void ResetStatics() { width = 1280; height = 720; dpi = 96f; }
    }

    public sealed class SystemInfo
    {
        /// <summary>The device's model name; the host may set it (e.g. "iPhone10,3").</summary>
        public static string deviceModel { get; set; } = "PC";
        static void ResetStatics() { deviceModel = "PC"; }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn. A button reports a click once after the host's Click(text).</summary>
    public sealed class GUILayout
    {
        static readonly List<string> _clicks = new List<string>();

        public static void Click(string text) { _clicks.Add(text); }
        public static bool Button(string text) { return _clicks.Remove(text); }
        static void ResetStatics() { _clicks.Clear(); }
    }

    /// <summary>The Android Java bridge; there is no Java here, so calls do nothing and return what
    /// the host put in Answers for the field or method name (an Android device's values), else
    /// default values.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Host side: the Java side's answers by field or method name.</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(methodName); }
        public FieldType GetStatic<FieldType>(string fieldName) { return Answer<FieldType>(fieldName); }
        public void Dispose() { }

        static T Answer<T>(string name) { object v; return Answers.TryGetValue(name, out v) ? (T)v : default(T); }
        static void ResetStatics() { Answers.Clear(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.CrashLog
{
    /// <summary>The crash-report service: nothing is sent.</summary>
    public static class CrashReporting
    {
        public static void Init(string appId, string version, string userId) { }
    }
}

namespace UnityEngine.UI
{
    // QualityManager.cs imports this namespace but uses nothing from it; a namespace exists only
    // with a type in it, so this one stands there.
    internal static class Placeholder { }
}
