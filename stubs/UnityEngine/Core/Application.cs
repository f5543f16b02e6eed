// Stand-in for UnityEngine.Application and Screen: the data folder and screen size are set by the host; no network.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hindi = 43
    }

    public static class Application
    {
        public static string persistentDataPath = "";
        /// <summary>
        /// Here StreamingAssets lies under persistentDataPath; in Unity it is a separate read-only
        /// folder of the build.
        /// </summary>
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(persistentDataPath, "StreamingAssets"); } }
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string identifier = "com.game.town";
        public static string version = "1.0";
        public static int targetFrameRate = -1;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string lastOpenedURL;
        public static bool quitRequested;
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only sets a flag, without raising quitting; Unity's Quit raises quitting and ends the
        /// player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        public static event Action quitting;
        internal static void Reset() { lastOpenedURL = null; quitRequested = false; quitting = null; }
    }


    public static class Screen
    {
        public static int width = 2048, height = 1536;
        public static float dpi = 264f;
        public static bool fullScreen = true;
    }

}
