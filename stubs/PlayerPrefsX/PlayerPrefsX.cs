// Stand-in for PlayerPrefsX (a community script): bools, Vector3s and Colors kept in UnityEngine.PlayerPrefs.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, 0) == 1 : defaultValue;
    }

    public static void SetVector3(string key, Vector3 value) { SetFloats(key, value.x, value.y, value.z); }
    public static Vector3 GetVector3(string key) { return GetVector3(key, Vector3.zero); }
    public static Vector3 GetVector3(string key, Vector3 defaultValue)
    {
        var f = GetFloats(key, 3);
        return f == null ? defaultValue : new Vector3(f[0], f[1], f[2]);
    }

    public static void SetColor(string key, Color value) { SetFloats(key, value.r, value.g, value.b, value.a); }
    public static Color GetColor(string key) { return GetColor(key, new Color(0f, 0f, 0f, 0f)); }
    public static Color GetColor(string key, Color defaultValue)
    {
        var f = GetFloats(key, 4);
        return f == null ? defaultValue : new Color(f[0], f[1], f[2], f[3]);
    }

    /// <summary>
    /// Floats are kept as round-trip text joined by '|'; PlayerPrefsX keeps float arrays as base64
    /// bytes, so values saved by one cannot be read by the other.
    /// </summary>
    static void SetFloats(string key, params float[] values)
    {
        var parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++) parts[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(key, string.Join("|", parts));
    }

    static float[] GetFloats(string key, int count)
    {
        if (!PlayerPrefs.HasKey(key)) return null;
        var parts = PlayerPrefs.GetString(key, "").Split('|');
        if (parts.Length != count) return null;
        var values = new float[count];
        for (int i = 0; i < count; i++)
            if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) return null;
        return values;
    }
}
