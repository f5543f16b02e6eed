// Stand-in for UnityEngine.SceneManagement: a scene is what the host's builder for that name makes.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name { get { return m_Name; } }
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene { m_Name = "", m_Index = 0 };
        static string s_Pending;
        static AsyncOperation s_PendingOp;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// mode is ignored, so Additive replaces the current scene as Single does, and sceneLoaded
        /// always reports Single.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { s_Pending = sceneName; s_PendingOp = null; }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(EngineHost.SceneName(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            s_Pending = sceneName; s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(EngineHost.SceneName(sceneBuildIndex)); }

        internal static void Reset() { s_Pending = null; s_PendingOp = null; s_Active = new Scene { m_Name = "", m_Index = 0 }; sceneLoaded = null; sceneUnloaded = null; }

        // Called at the end of a frame: the scene asked for replaces the current one.
        internal static void FlushLoad()
        {
            if (s_Pending == null) return;
            if (s_PendingOp != null && !s_PendingOp.allowSceneActivation) return;
            string name = s_Pending; var op = s_PendingOp;
            s_Pending = null; s_PendingOp = null;
            var old = s_Active;
            foreach (var root in GameObject.s_Roots.ToArray())
                if (!root.m_DontDestroy && root.InScene) EngineLoop.DestroyNow(root);
            sceneUnloaded?.Invoke(old);
            s_Active = new Scene { m_Name = name, m_Index = EngineHost.SceneIndex(name) };
            EngineHost.Log("scene loaded: " + name);
            EngineHost.BuildScene(name);
            op?.Complete();
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }
    }
}
