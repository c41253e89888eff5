// Stand-in for the Unity engine (UnityEngine): not rebuilt here; PlayerPrefs in a JSON file and WWW's URL escaping.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in the JSON file at FilePath (loaded on first use, reloaded when FilePath changes, written on each Set).
    public static class PlayerPrefs
    {
        public static string FilePath = "playerprefs.json";
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static Dictionary<string, object> P
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        prefs[kv.Key] = kv.Value.ValueKind == JsonValueKind.String ? kv.Value.GetString()
                            : kv.Value.TryGetInt32(out int i) ? i : (object)kv.Value.GetSingle();
                return prefs;
            }
        }

        static void Set(string key, object value)
        {
            P[key] = value;
            var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static bool HasKey(string key) => P.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => P.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => P.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
    }

    public static class WWW
    {
        // As a form escapes: space as '+', the rest as %XX.
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
