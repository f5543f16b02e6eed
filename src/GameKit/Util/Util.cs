// The project's own helper class (GameKit's Util): sounds and music by name, the sound on/off setting, random numbers, colours, platform, memory and the subscription state.
using System;
using System.Globalization;
using UnityEngine;

public static class Util
{
    const string AudioKey = "AudioIsOn";
    // Where a sound's clip is found: Resources.Load<AudioClip>(SoundFolder + name).
    public const string SoundFolder = "Sounds/";

    static AudioClip Clip(string name) { return string.IsNullOrEmpty(name) ? null : Resources.Load<AudioClip>(SoundFolder + name); }

    public static bool gGetAudioIsOn() { return PlayerPrefs.GetInt(AudioKey, 1) == 1; }

    public static void gSetAudio(bool on)
    {
        PlayerPrefs.SetInt(AudioKey, on ? 1 : 0);
        AudioManager.Instance.SetSoundOn(on);
    }

    // Plays a sound once, after `delay` seconds; `callback` receives its clip (null when none is found). Also called as name.PlaySoundName().
    public static void PlaySoundName(this string name, float volume = 1f, float delay = 0f, Action<AudioClip> callback = null)
    {
        var clip = Clip(name);
        if (gGetAudioIsOn() && !string.IsNullOrEmpty(name)) AudioManager.Instance.PlaySound(name, clip, volume, delay);
        callback?.Invoke(clip);
    }

    // Plays a sound that goes on (looping if asked); `callback` receives the GUID that AudioManager.StopMusicByGUID stops.
    public static void PlayMusic(this string name, Action<string> callback, float volume = 1f, bool loop = false)
    {
        string guid = gGetAudioIsOn() && !string.IsNullOrEmpty(name)
            ? AudioManager.Instance.PlayMusic(name, Clip(name), volume, loop)
            : Guid.NewGuid().ToString();
        callback?.Invoke(guid);
    }

    public static void PlayMusic(this string name, Action<string> callback, bool isLoop) { PlayMusic(name, callback, 1f, isLoop); }

    public static void PlayBGM(string name) { AudioManager.Instance.PlayBgm(name, Clip(name)); }

    // A room's background music: Sounds/level<N>/<name>.
    public static void PlaySubBGM(int level, string name = "bgm")
    {
        string path = "level" + level + "/" + name;
        AudioManager.Instance.PlayBgm(path, Clip(path));
    }

    public static int RandomInt(int min, int max) { return UnityEngine.Random.Range(min, max); }

    // "fuse_(0.5, 0.3, 0.2)" -> Color(0.5, 0.3, 0.2, 1): the numbers between the brackets.
    public static Color FormatColor(string text)
    {
        var c = new Color(1f, 1f, 1f, 1f);
        if (string.IsNullOrEmpty(text)) return c;
        int open = text.IndexOf('('), close = text.LastIndexOf(')');
        string inner = open >= 0 && close > open ? text.Substring(open + 1, close - open - 1) : text;
        var parts = inner.Split(',');
        for (int i = 0; i < parts.Length && i < 4; i++)
            if (float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) c[i] = v;
        return c;
    }

    public static bool IsIOS() { return Application.platform == RuntimePlatform.IPhonePlayer; }
    public static bool IsAndroid() { return Application.platform == RuntimePlatform.Android; }

    public static void ClearMemory()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    // Subscription state, as MainAppUtil records it.
    public static bool IsSubscripted() { return MainAppUtil.Instance.isSubscription; }

    // A character outfit bought in the shop (the ".outfit.character." in-app purchases).
    public static bool IsCharacterSubscripted()
    {
        foreach (var iap in MainAppUtil.Instance.iaps)
            if (iap.id.Contains(".outfit.character.") && iap.isIaped) return true;
        return false;
    }
}
