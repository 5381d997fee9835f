// Stands in for UnityEngine.PlayerPrefs (Unity 4): typed key/value store kept in playerprefs.json in the data folder
// (Application.persistentDataPath), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        // key -> [ "i" | "f" | "s", value as text ]
        static Dictionary<string, string[]> s_prefs;

        static string FilePath { get { return Path.Combine(Application.DataFolder, "playerprefs.json"); } }

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                if (s_prefs == null)
                {
                    s_prefs = new Dictionary<string, string[]>();
                    try
                    {
                        if (File.Exists(FilePath))
                            s_prefs = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? s_prefs;
                    }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                }
                return s_prefs;
            }
        }

        // After the data folder changes (the Player's account), read the store again.
        internal static void Reload() { s_prefs = null; }

        static void Set(string key, string kind, string value)
        {
            Prefs[key] = new string[] { kind, value };
            // Written to disk on every change; Unity keeps changes in memory until Save is called
            // or the application quits.
            Save();
        }
        static string Get(string key, string kind)
        {
            string[] v;
            return Prefs.TryGetValue(key, out v) && v.Length == 2 && v[0] == kind ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i");
            return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "f");
            return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }
        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
        public static void Save()
        {
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
        }
    }
}
