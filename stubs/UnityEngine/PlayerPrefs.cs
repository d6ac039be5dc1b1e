// Stand-in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/playerprefs.json (written on every Set).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Data
        {
            get
            {
                if (store == null)
                    Load();
                return store;
            }
        }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        /// <summary>
        /// Unity's PlayerPrefs.Save is public, but here it is private and only SetInt and SetString
        /// call it.
        /// </summary>
        static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : 0;
        }

        public static string GetString(string key)
        {
            return Data.strings.TryGetValue(key, out string v) ? v : "";
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            store.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            store.strings[key] = value;
            Save();
        }
    }
}
