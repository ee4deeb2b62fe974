// Stand-in for the Unity engine (not a rebuild): Input touches (set by the host), Application (platform and
// language set by the host; Quit and OpenURL recorded in Engine) and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }
    public enum SystemLanguage { English, French, German, Italian, Portuguese, Russian, Spanish, Turkish, Unknown }

    public static class Application
    {
        /// <summary>
        /// Settable here so the host can pick a platform; in Unity this property is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Only raises a flag for the host, while Unity shuts the player down.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file = "game.prefs";
        static bool loaded;

        // One line per key: type letter, key and value, the key and a string value escaped.
        internal static void Load(string path)
        {
            file = path; loaded = true; values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Uri.UnescapeDataString(p[1]);
                if (p[0] == "i") values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
                else if (p[0] == "f") values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
                else values[key] = Uri.UnescapeDataString(p[2]);
            }
        }
        static void Write()
        {
            var lines = new List<string>();
            foreach (var kv in values)
                lines.Add((kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
                    + (kv.Value is string s ? Uri.EscapeDataString(s) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(file, lines);
        }
        static T Get<T>(string key, T def) { if (!loaded) Load(file); return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        static void Set(string key, object value) { if (!loaded) Load(file); values[key] = value; Write(); }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { if (!loaded) Load(file); return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (!loaded) Load(file); values.Remove(key); Write(); }
        /// <summary>
        /// Every Set and DeleteKey already rewrites the file, so this stub's Save has nothing left
        /// to do; Unity keeps changes in memory until Save or quit writes them.
        /// </summary>
        public static void Save() { }
    }
}
