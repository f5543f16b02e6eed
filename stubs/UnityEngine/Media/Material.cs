// Stand-in for UnityEngine.Material, Shader, Font and FontStyle: placeholders that keep names and the property values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        Shader() { }

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!s_Shaders.TryGetValue(name, out var s) || IsNull(s)) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
        internal static string NameOf(int id) { foreach (var p in s_Ids) if (p.Value == id) return p.Key; return "#" + id; }
    }

    public class Material : Object
    {
        internal struct Prop { public string name; public Color color; public float value; public Texture texture; }
        List<Prop> m_Props = new List<Prop>();
        public Shader shader;
        Material() { }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; m_Props = new List<Prop>(source.m_Props); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        Prop Get(string name) { foreach (var p in m_Props) if (p.name == name) return p; return new Prop { name = name, color = Color.white }; }
        void Set(Prop p) { int i = m_Props.FindIndex(x => x.name == p.name); if (i < 0) m_Props.Add(p); else m_Props[i] = p; }

        public void SetColor(string name, Color value) { var p = Get(name); p.color = value; Set(p); }
        public void SetColor(int nameID, Color value) { SetColor(Shader.NameOf(nameID), value); }
        public Color GetColor(string name) { return Get(name).color; }
        public Color GetColor(int nameID) { return GetColor(Shader.NameOf(nameID)); }
        public void SetFloat(string name, float value) { var p = Get(name); p.value = value; Set(p); }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.NameOf(nameID), value); }
        public float GetFloat(string name) { return Get(name).value; }
        public float GetFloat(int nameID) { return GetFloat(Shader.NameOf(nameID)); }
        public void SetTexture(string name, Texture value) { var p = Get(name); p.texture = value; Set(p); }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.NameOf(nameID), value); }
        public Texture GetTexture(string name) { return Get(name).texture; }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.NameOf(nameID)); }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
}
