// Stand-in for UnityEngine.PlayerPrefs: kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static string s_File;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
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

        static bool s_Dirty;

        // Written to the file at the end of the frame (or by Save), not at each change: a start that sets thousands of keys stays fast.
        static void Put(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Changed();
        }
        static void Changed()
        {
            if (s_Dirty) return;
            s_Dirty = true;
            EngineLoop.AddTimer(0f, Save);
        }

        public static void Save()
        {
            s_Dirty = false;
            if (s_Values == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonSerializer.Serialize(s_Values));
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
        public static void DeleteKey(string key) { if (Values.Remove(key)) Changed(); }
        public static void DeleteAll() { Values.Clear(); Changed(); }
        internal static void Reset()
        {
            if (s_Dirty && s_Values != null && Directory.Exists(Path.GetDirectoryName(s_File))) Save();
            s_Dirty = false; s_Values = null;
        }
    }
}
