// Stand-in for Unity's Instantiate: a deep copy of the object tree with its components' serialized field values, references inside the copy pointing into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, Action<Transform> place)
        {
            GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool was = EngineHost.s_BuildingAsset;
            EngineHost.s_BuildingAsset = true;
            GameObject root;
            try { root = CopyTree(src, null, map); }
            finally { EngineHost.s_BuildingAsset = was; }
            foreach (var pair in map)
                if (pair.Key is Component sc) CopyFields(sc, pair.Value, map, 0);
            root.name = src.name + "(Clone)";
            root.m_IsAsset = was;
            var t = root.m_Transform;
            if (parent != null)
            {
                GameObject.s_Roots.Remove(root);
                t.m_Parent = parent; parent.m_Children.Add(t);
                t.OnParentChanged();
            }
            place(t);
            EngineLoop.RefreshActivation(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.layer = src.layer; go.tag = src.tag; go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            if (src.m_Transform is RectTransform) go.AddComponent(typeof(RectTransform));
            map[src.m_Transform] = go.m_Transform;
            var st = src.m_Transform; var dt = go.m_Transform;
            if (parent != null) { GameObject.s_Roots.Remove(go); dt.m_Parent = parent; parent.m_Children.Add(dt); }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || Object.IsNull(c)) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
                EngineLoop.OnComponentAdded(nc);
            }
            foreach (var ch in st.m_Children) CopyTree(ch.m_GameObject, dt, map);
            return go;
        }

        internal static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // What the serializer gives a project component that the scene holds: serialized strings, lists, arrays and
        // [Serializable] class fields that nothing set are empty, never null.
        internal static void FillSerialized(object o, int depth)
        {
            for (var type = o.GetType(); type != null && type.Assembly != s_Engine && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, false)) continue;
                    var t = f.FieldType;
                    object v = f.GetValue(o);
                    if (v == null)
                    {
                        if (t == typeof(string)) v = "";
                        else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                        else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                        else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && depth < 7 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) v = Activator.CreateInstance(t, true);
                        else continue;
                        f.SetValue(o, v);
                    }
                    if (t.IsClass && t != typeof(string) && !t.IsArray && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && depth < 7) FillSerialized(v, depth + 1);
                }
        }

        static bool Serialized(FieldInfo f, bool engine)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) return false;
            if (engine) return true;
            if (f.IsInitOnly) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return Serializable(f.FieldType);
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or list whose elements are themselves arrays or lists passes this check, so
            // such fields are copied and filled. Unity's serializer skips nested collections such
            // as int[][] or List<List<int>>.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.Assembly == s_Engine) return t.IsValueType || t.IsSerializable;
            return t.IsSerializable && !t.IsGenericType;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var type = src.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == s_Engine;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, engine)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (!Serializable(t)) return t.IsValueType ? v : null;
            object copy = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
