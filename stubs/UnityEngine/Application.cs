// Stand-in for UnityEngine's Application, RuntimePlatform, Debug, PlayerPrefs and SystemInfo: an Android device whose
// saved data live in UnityHost.Engine.DataPath (PlayerPrefs in its prefs.txt); logs go to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath => UnityHost.Engine.DataPath;
        public static void Quit() => UnityHost.Engine.RequestQuit();
        /// <summary>
        /// Only prints the address; Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// One fixed string on every run, unlike Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => "device-stand-in";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    /// <summary>Typed key/value pairs in prefs.txt, one "type key value" line each (tab-separated, escaped);
    /// read when first used or when persistentDataPath changes, written on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        static string File_ => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                string file = File_;
                if (file == loadedFrom) return values;
                loadedFrom = file;
                values.Clear();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Unescape(p[2]);
                        values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static void Put(string key, object value) { Values[key] = value; Write(); }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "i" : "s";
                string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        /// <summary>
        /// Only ints and strings are kept; Unity's PlayerPrefs also has SetFloat, GetFloat,
        /// DeleteKey and DeleteAll.
        /// </summary>
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        /// <summary>
        /// Does nothing here, since every set has already rewritten prefs.txt; Unity writes pending
        /// changes to disk on Save.
        /// </summary>
        public static void Save() { }
    }
}
