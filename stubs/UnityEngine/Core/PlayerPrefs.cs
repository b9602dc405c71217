// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// PlayerPrefs: kept in playerprefs.json in Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    string path = FilePath;
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null;
                    if (store == null)
                    {
                        store = new Store();
                    }
                }
                return store;
            }
        }

        /// <summary>Drops what was read, so the next access reads the (possibly new) persistent folder.</summary>
        internal static void Forget()
        {
            store = null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            Save();
        }

        /// <summary>
        /// Unity keeps set values in memory until Save or quit. This stub writes the whole file on
        /// every SetInt and SetString.
        /// </summary>
        public static void Save()
        {
            if (store == null)
            {
                return;
            }
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));
        }
    }
}
