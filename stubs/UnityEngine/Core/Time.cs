// Stand-in for UnityEngine.Time, advanced by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// These are plain fields that any code can write, while in Unity they are read-only.
        /// </summary>
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup, fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f; fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0; }
    }
}
