// Stand-in for UnityEngine.PlayerPrefs: kept in a JSON file (PLAYERPREFS_PATH, default playerprefs.json), written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string path;

        static Dictionary<string, object> D
        {
            get
            {
                if (data != null) return data;
                path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                if (string.IsNullOrEmpty(path)) path = "playerprefs.json";
                data = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                        data[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value : (object)(string)p.Value;
                return data;
            }
        }
        internal static void Unload() => data = null;

        /// <summary>
        /// Every set writes the file at once; Unity keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, object value) { D[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void Save()
        {
            var o = new JObject();
            foreach (var kv in D) o[kv.Key] = JToken.FromObject(kv.Value);
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, o.ToString(Formatting.Indented));
        }
    }
}
