// Stand-in for UnityEngine.JsonUtility, following Unity's serializer rules: public fields and [SerializeField] private fields, of primitives, strings, enums, engine structs, arrays and Lists, and [Serializable] classes and structs; no properties, no dictionaries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            if (obj is Object && !(obj is MonoBehaviour) && !(obj is ScriptableObject)) throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = New(type);
            Read(json, ref target);
            return target;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            Read(json, ref objectToOverwrite);
        }

        static void Read(string json, ref object target)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }); }
            catch (JsonException) { throw new ArgumentException("JSON parse error: Invalid value."); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                target = FillObject(doc.RootElement, target, 0);
            }
        }

        // The fields Unity serializes, base class fields first.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t.Assembly != s_Engine; t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Supported(f.FieldType, true)) yield return f;
                }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static Type ElementOf(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        static bool Supported(Type t, bool allowCollection)
        {
            if (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) return true;
            if (t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t)) return allowCollection && Supported(ElementOf(t), false);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == s_Engine) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");
        }

        // ---- writing ----
        static void WriteObject(StringBuilder sb, object obj, bool pretty, int indent)
        {
            var type = obj.GetType();
            if (type == typeof(Rect)) { var r = (Rect)obj; WritePairs(sb, pretty, indent, ("x", r.x), ("y", r.y), ("width", r.width), ("height", r.height)); return; }
            if (obj is Object uo && !(obj is MonoBehaviour) && !(obj is ScriptableObject)) { WritePairs(sb, pretty, indent, ("instanceID", uo.GetInstanceID())); return; }
            var fields = type.Assembly == s_Engine && !(obj is Object) ? PublicFields(type) : new List<FieldInfo>(Fields(type));
            sb.Append('{');
            bool first = true;
            foreach (var f in fields)
            {
                if (!first) sb.Append(',');
                first = false;
                NewLine(sb, pretty, indent + 1);
                sb.Append('"').Append(f.Name).Append(pretty ? "\": " : "\":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, indent + 1);
            }
            if (!first) NewLine(sb, pretty, indent);
            sb.Append('}');
        }

        static List<FieldInfo> PublicFields(Type t) { return new List<FieldInfo>(t.GetFields(BindingFlags.Instance | BindingFlags.Public)); }

        static void WritePairs(StringBuilder sb, bool pretty, int indent, params (string name, object value)[] pairs)
        {
            sb.Append('{');
            for (int i = 0; i < pairs.Length; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, pretty, indent + 1);
                sb.Append('"').Append(pairs[i].name).Append(pretty ? "\": " : "\":");
                WriteValue(sb, pairs[i].value, pairs[i].value.GetType(), pretty, indent + 1);
            }
            NewLine(sb, pretty, indent);
            sb.Append('}');
        }

        static void NewLine(StringBuilder sb, bool pretty, int indent)
        {
            if (pretty) sb.Append('\n').Append(' ', indent * 4);
        }

        static void WriteValue(StringBuilder sb, object v, Type type, bool pretty, int indent)
        {
            if (type == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (type == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (type == typeof(float)) { WriteFloat(sb, (float)v, ((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type == typeof(double)) { WriteFloat(sb, (double)v, ((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type == typeof(char)) { sb.Append((int)(char)v); return; }
            if (type.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)); return; }
            if (type.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (type.IsArray || IsList(type))
            {
                var list = v as IList;
                sb.Append('[');
                if (list != null && list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        NewLine(sb, pretty, indent + 1);
                        WriteValue(sb, list[i], ElementOf(type), pretty, indent + 1);
                    }
                    NewLine(sb, pretty, indent);
                }
                sb.Append(']');
                return;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                WritePairs(sb, pretty, indent, ("instanceID", Object.IsNull((Object)v) ? 0 : ((Object)v).GetInstanceID()));
                return;
            }
            if (v == null) v = New(type);
            if (indent > MaxDepth) { sb.Append("{}"); return; }
            WriteObject(sb, v, pretty, indent);
        }

        static void WriteFloat(StringBuilder sb, double v, string text)
        {
            if (double.IsNaN(v) || double.IsInfinity(v)) { sb.Append('"').Append(v.ToString(CultureInfo.InvariantCulture)).Append('"'); return; }
            sb.Append(text);
            if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0) sb.Append(".0");
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading ----
        static object FillObject(JsonElement e, object target, int depth)
        {
            var type = target.GetType();
            if (type == typeof(Rect))
            {
                var r = (Rect)target;
                foreach (var p in e.EnumerateObject())
                {
                    float f = p.Value.ValueKind == JsonValueKind.Number ? (float)p.Value.GetDouble() : 0f;
                    switch (p.Name) { case "x": r.x = f; break; case "y": r.y = f; break; case "width": r.width = f; break; case "height": r.height = f; break; }
                }
                return r;
            }
            var fields = type.Assembly == s_Engine ? PublicFields(type) : new List<FieldInfo>(Fields(type));
            foreach (var f in fields)
            {
                if (!TryGet(e, f, out var value)) continue;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                if (!TryConvert(value, f.FieldType, f.GetValue(target), depth, out var result)) continue;
                f.SetValue(target, result);
            }
            return target;
        }

        static bool TryGet(JsonElement e, FieldInfo f, out JsonElement value)
        {
            if (e.TryGetProperty(f.Name, out value)) return true;
            foreach (var old in f.GetCustomAttributes<Serialization.FormerlySerializedAsAttribute>())
                if (e.TryGetProperty(old.oldName, out value)) return true;
            return false;
        }

        static bool TryConvert(JsonElement e, Type type, object current, int depth, out object result)
        {
            result = null;
            try
            {
                if (type == typeof(string))
                {
                    if (e.ValueKind == JsonValueKind.String) { result = e.GetString(); return true; }
                    return false;
                }
                if (type == typeof(bool))
                {
                    if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) { result = e.GetBoolean(); return true; }
                    if (e.ValueKind == JsonValueKind.Number) { result = e.GetDouble() != 0; return true; }
                    return false;
                }
                if (type.IsEnum || type.IsPrimitive)
                {
                    double d;
                    if (e.ValueKind == JsonValueKind.Number) d = e.GetDouble();
                    else if (e.ValueKind == JsonValueKind.String && (type == typeof(float) || type == typeof(double)))
                        d = double.Parse(e.GetString(), CultureInfo.InvariantCulture);
                    else return false;
                    if (type.IsEnum)
                    {
                        result = Enum.ToObject(type, e.TryGetInt64(out long l) ? l : (long)d);
                        return true;
                    }
                    if (type == typeof(float)) result = (float)d;
                    else if (type == typeof(double)) result = d;
                    else if (type == typeof(long) && e.TryGetInt64(out long lv)) result = lv;
                    else if (type == typeof(ulong) && e.TryGetUInt64(out ulong uv)) result = uv;
                    else if (type == typeof(char)) result = (char)(int)d;
                    else result = Convert.ChangeType(Math.Truncate(d), type, CultureInfo.InvariantCulture);
                    return true;
                }
                if (type.IsArray || IsList(type))
                {
                    if (e.ValueKind != JsonValueKind.Array) return false;
                    var elemType = ElementOf(type);
                    var items = new List<object>();
                    foreach (var item in e.EnumerateArray())
                    {
                        object elem = DefaultOf(elemType);
                        if (!typeof(Object).IsAssignableFrom(elemType) && TryConvert(item, elemType, elem, depth + 1, out var converted)) elem = converted;
                        items.Add(elem);
                    }
                    if (type.IsArray)
                    {
                        var arr = Array.CreateInstance(elemType, items.Count);
                        for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                        result = arr;
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(type);
                        foreach (var item in items) list.Add(item);
                        result = list;
                    }
                    return true;
                }
                if (e.ValueKind != JsonValueKind.Object || depth >= MaxDepth) return false;
                result = FillObject(e, current ?? New(type), depth + 1);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException) { return false; }
        }

        static object DefaultOf(Type t)
        {
            if (t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return t == typeof(string) ? "" : null;
            return New(t);
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }
    }
}
