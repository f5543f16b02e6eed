// Stand-in for UnityEngine.Resources and AssetBundle: they give what the host registered under that name, else null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (path != null && s_Assets.TryGetValue(path, out var o) && !Object.IsNull(o))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Any key beginning with path matches here, while Unity's LoadAll takes the assets in
            // the folder or file at path.
            return s_Assets.Where(p => p.Key.StartsWith(path)).Select(p => p.Value).OfType<T>().ToArray();
        }
        public static T GetBuiltinResource<T>(string path) where T : Object { return Load<T>(path); }
        /// <summary>
        /// Nothing is unloaded and the operation is already done when returned, while Unity unloads
        /// unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, AssetBundle> s_Bundles = new Dictionary<string, AssetBundle>();
        internal readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            string key = System.IO.Path.GetFileName(path);
            return s_Bundles.TryGetValue(path, out var b) || s_Bundles.TryGetValue(key, out b) ? b : null;
        }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type)
        {
            if (name != null && m_Assets.TryGetValue(name, out var o))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            return null;
        }
        public bool Contains(string name) { return name != null && m_Assets.ContainsKey(name); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest { m_Asset = LoadAsset(name, type) };
            EngineLoop.AddTimer(0f, request.Complete);
            return request;
        }
        public T[] LoadAllAssets<T>() where T : Object { return m_Assets.Values.OfType<T>().ToArray(); }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text { get { return m_Text; } }
        /// <summary>
        /// These bytes are the UTF-8 encoding of text, not the raw file bytes Unity gives.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            // Unity also runs Awake and OnEnable on the new object, while this only constructs it.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            return so;
        }
    }
}
