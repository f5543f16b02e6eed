using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts a fresh engine stand-in with its own data folder, as a new install of the player would.
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own Guid-named folder and no
        /// saved data is carried into the next test.
        /// </summary>
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest() { EngineHost.Setup(DataFolder); }

        public void Dispose()
        {
            // Deletion is best effort: an IOException, such as a file still open, leaves the
            // folder behind instead of failing a test that passed.
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }

        // An inactive object, to be filled as the scene file fills it before the scene wakes it up.
        protected static GameObject Inactive(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            // It is deactivated before parenting and before any component is added, so Awake and
            // OnEnable run only at SetActive(true).
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        // Sets a serialized field (public or [SerializeField]) as the inspector would.
        protected static void Set(object target, string field, object value)
        {
            // Goes through the base types because DeclaredOnly with NonPublic finds a private
            // field only on the type that declares it.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            // A misspelt or renamed field throws here instead of leaving the value at its default.
            throw new ArgumentException(field);
        }

        // An object of the scene, as the scene file would hold it.
        protected static T Make<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }
    }
}
