// The host's part of the engine stand-in (what the Unity player does): sets up the screen and data folder,
// registers scene builders, resources and asset bundles, advances frames and delivers pointer input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static bool s_BuildingAsset;
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<string> s_SceneOrder = new List<string>();

        /// Every line the program logged (Debug.Log, warnings, errors) and the engine's own notes.
        public static readonly List<string> Lines = new List<string>();
        /// Errors and exceptions logged while frames ran.
        public static readonly List<string> Errors = new List<string>();
        /// Where log lines are echoed as they come (the player prints them; tests leave it null).
        public static Action<string> Echo;
        /// Length of one frame in seconds.
        public static float FrameTime = 1f / 60f;

        /// A fresh engine: empty scene, the data folder set, the screen size set.
        public static void Setup(string dataFolder, int screenWidth = 2048, int screenHeight = 1536)
        {
            // The old scene ends as when the player quits: OnDisable and OnDestroy run, so the project lets go of its static listeners.
            foreach (var root in GameObject.s_Roots.ToArray()) EngineLoop.DestroyNow(root);
            foreach (var root in GameObject.s_Roots.ToArray())   // objects made while it ended go too
                foreach (var g in root.EnumerateTree().ToArray()) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            GameObject.s_Roots.Clear();
            EngineLoop.Reset();
            Time.Reset();
            Application.Reset();
            SceneManagement.SceneManager.Reset();
            s_Scenes.Clear(); s_SceneOrder.Clear();
            Resources.s_Assets.Clear();
            AssetBundle.s_Bundles.Clear();
            Lines.Clear(); Errors.Clear();
            Directory.CreateDirectory(dataFolder);
            Application.persistentDataPath = dataFolder;
            PlayerPrefs.Reset();
            Screen.width = screenWidth; Screen.height = screenHeight;
            foreach (var reset in s_Resets) reset();
        }

        static readonly List<Action> s_Resets = new List<Action>();
        internal static void OnReset(Action reset) { s_Resets.Add(reset); }

        /// The scene named `name` is made by `build` when the program loads it.
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; if (!s_SceneOrder.Contains(name)) s_SceneOrder.Add(name); }
        internal static void BuildScene(string name)
        {
            if (s_Scenes.TryGetValue(name, out var build)) build();
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }
        internal static int SceneIndex(string name) { return s_SceneOrder.IndexOf(name); }
        internal static string SceneName(int index) { return index >= 0 && index < s_SceneOrder.Count ? s_SceneOrder[index] : null; }
        /// Loads a scene now, as the player does with the first scene.
        public static void LoadScene(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
            SceneManagement.SceneManager.FlushLoad();
        }

        /// An object that stands outside the scene (a prefab): no Awake, Start or Update runs on it.
        public static GameObject Prefab(string name, Action<GameObject> build = null, params Type[] components)
        {
            bool was = s_BuildingAsset;
            s_BuildingAsset = true;
            try
            {
                var go = new GameObject(name, components);
                build?.Invoke(go);
                return go;
            }
            finally { s_BuildingAsset = was; }
        }
        public static void RegisterResource(string path, Object asset) { Resources.s_Assets[path] = asset; }
        public static void RegisterBundleAsset(string bundle, string assetName, Object asset)
        {
            if (!AssetBundle.s_Bundles.TryGetValue(bundle, out var b)) AssetBundle.s_Bundles[bundle] = b = new AssetBundle { name = bundle };
            b.m_Assets[assetName] = asset;
        }

        /// Runs one frame: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, end of frame, destroys, scene loads.
        public static void Frame() { EngineLoop.Frame(FrameTime); }
        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
        /// Runs frames until `seconds` of game time have passed.
        public static void Seconds(float seconds)
        {
            float end = Time.time + seconds - 1e-5f;
            while (Time.time < end) Frame();
        }
        /// Runs frames until `done` answers true, at most `maxSeconds` of game time; answers whether it did.
        public static bool Until(Func<bool> done, float maxSeconds = 30f)
        {
            float end = Time.time + maxSeconds;
            while (!done()) { if (Time.time >= end) return false; Frame(); }
            return true;
        }

        internal static void Write(LogType type, object message)
        {
            string text = (type == LogType.Log ? "" : type + ": ") + (message ?? "Null");
            Lines.Add(text);
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) Errors.Add(text);
            Echo?.Invoke(text);
        }
        internal static void Log(string note) { Lines.Add("[engine] " + note); Echo?.Invoke("[engine] " + note); }
    }
}
