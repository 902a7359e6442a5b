// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly object gate = new object();
        static Store store = new Store();
        /// <summary>
        /// Unity keeps PlayerPrefs in a platform store such as the registry or a plist, not in a
        /// JSON file.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.json");

        // Called by EngineHost.Reset after Application.persistentDataPath is set.
        internal static void Load()
        {
            lock (gate)
                store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        public static void Save()
        {
            lock (gate) File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        /// <summary>
        /// Each set here, like DeleteKey and DeleteAll, writes the whole store to the file at once;
        /// Unity keeps changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set<T>(Func<Store, Dictionary<string, T>> d, string key, T value)
        {
            lock (gate) { Remove(key); d(store)[key] = value; }
            Save();
        }

        static T Get<T>(Func<Store, Dictionary<string, T>> d, string key, T defaultValue)
        {
            lock (gate) return d(store).TryGetValue(key, out T v) ? v : defaultValue;
        }

        static bool Remove(string key) => store.strings.Remove(key);

        public static void SetString(string key, string value) => Set(s => s.strings, key, value);
        public static string GetString(string key, string defaultValue = "") => Get(s => s.strings, key, defaultValue);

        public static void DeleteKey(string key)
        {
            lock (gate) Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            lock (gate) store = new Store();
            Save();
        }
    }
}
