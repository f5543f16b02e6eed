// Stand-in for UnityEngine.UISystemProfilerApi: the profiler's markers are not recorded.
namespace UnityEngine
{
    public static class UISystemProfilerApi
    {
        public static void AddMarker(string name, Object obj) { }
    }
}
