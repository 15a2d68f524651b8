// Stand-in for Unity's PlayerPrefs: ints and strings by key, 0 and "" when missing. The host
// names a file that keeps them between runs; every change is written through to it.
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

        static Store store = new Store();
        static string file;

        /// <summary>Keeps the prefs in the file (read now if it exists); null keeps them in memory only.</summary>
        internal static void Open(string path)
        {
            file = path;
            store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        internal static IEnumerable<KeyValuePair<string, object>> All()
        {
            var all = new SortedDictionary<string, object>();
            foreach (var p in store.ints) all[p.Key] = p.Value;
            foreach (var p in store.strings) all[p.Key] = p.Value;
            return all;
        }

        static void Write()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key) => store.ints.ContainsKey(key) || store.strings.ContainsKey(key);
        public static int GetInt(string key) => store.ints.TryGetValue(key, out var v) ? v : 0;
        public static string GetString(string key) => store.strings.TryGetValue(key, out var v) ? v : "";

        public static void SetInt(string key, int value)
        {
            store.strings.Remove(key);
            store.ints[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            store.ints.Remove(key);
            store.strings[key] = value;
            Write();
        }

        public static void DeleteKey(string key)
        {
            store.ints.Remove(key);
            store.strings.Remove(key);
            Write();
        }
    }
}
