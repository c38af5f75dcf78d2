/*
 * Engine stand-in: small saved values by key (int, float or string). They are kept in memory, read
 * from a file under Application.persistentDataPath at first use and written back on Save and when
 * the application pauses or quits.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's PlayerPrefs also has DeleteAll, which this stub lacks.
    /// </summary>
    public class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store Values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Store Prefs
        {
            get
            {
                if (Values == null)
                {
                    Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Prefs.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Prefs.Ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Prefs.Floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Prefs.Strings[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Prefs.Ints.ContainsKey(key) || Prefs.Floats.ContainsKey(key) || Prefs.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Prefs.Ints.Remove(key);
            Prefs.Floats.Remove(key);
            Prefs.Strings.Remove(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        internal static void Reset()
        {
            Values = null;
            File.Delete(FilePath);
        }
    }
}
