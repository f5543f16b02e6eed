// Stand-in for UnityEngine.PlayerPrefs: kept in a file under Application.persistentDataPath, written on Save and when the player stops (EngineHost.Setup), as Unity does.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static string s_File;
        static bool s_Dirty;

        /// <summary>
        /// Values are kept as JSON in a file under Application.persistentDataPath. Unity stores
        /// PlayerPrefs in a per-platform location instead, such as the registry or a plist.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                // Reloads whenever persistentDataPath changes, so each Setup folder has its own
                // prefs; Unity reads its store once and never switches.
                if (s_Values == null || s_File != FilePath)
                {
                    s_File = FilePath;
                    s_Values = File.Exists(s_File)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_File))
                        : new Dictionary<string, JsonElement>();
                }
                return s_Values;
            }
        }

        static void Put(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            s_Dirty = true;
        }

        public static void Save()
        {
            if (s_Values == null || !s_Dirty) return;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values));
            s_Dirty = false;
        }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) s_Dirty = true; }
        // The player stops: unsaved values go to their file (unless its folder is gone), and the next read loads the current folder's file.
        internal static void Reset() { if (s_File != null && Directory.Exists(Path.GetDirectoryName(s_File))) Save(); s_Values = null; s_Dirty = false; }
    }
}
