// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (not a rebuild): hands every value on to
// PlayerPrefs unobscured; bools are kept as ints, longs as strings.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value) { UnityEngine.PlayerPrefs.SetInt(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return UnityEngine.PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetFloat(string key, float value) { UnityEngine.PlayerPrefs.SetFloat(key, value); }
        public static float GetFloat(string key, float defaultValue = 0) { return UnityEngine.PlayerPrefs.GetFloat(key, defaultValue); }
        public static void SetString(string key, string value) { UnityEngine.PlayerPrefs.SetString(key, value); }
        public static string GetString(string key, string defaultValue = "") { return UnityEngine.PlayerPrefs.GetString(key, defaultValue); }
        public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue = false) { return GetInt(key, defaultValue ? 1 : 0) != 0; }
        public static void SetLong(string key, long value) { SetString(key, value.ToString()); }
        public static long GetLong(string key, long defaultValue = 0)
        {
            long value;
            return long.TryParse(GetString(key), out value) ? value : defaultValue;
        }
        public static bool HasKey(string key) { return UnityEngine.PlayerPrefs.HasKey(key); }
        public static void DeleteKey(string key) { UnityEngine.PlayerPrefs.DeleteKey(key); }
    }
}
