// Stand-in for the Unity engine (UnityEngine): JsonUtility with Unity's serializer rules, over System.Text.Json.
// Fields only (public or [SerializeField], not [NonSerialized]/static/readonly) of [Serializable] types; enums as numbers;
// nested objects, arrays and lists never null after reading; UnityEngine.Object references written as {"instanceID":0}.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            JsonElement root;
            try { using (var doc = JsonDocument.Parse(json)) root = doc.RootElement.Clone(); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            if (root.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            return Populate(Create(type), type, root, 0);
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, options)) WriteObject(w, obj, obj.GetType(), 0);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static FieldInfo[] Fields(Type type) => fieldCache.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType) && !IsEngineObjectBase(b); b = b.BaseType) chain.Insert(0, b);
            var list = new List<FieldInfo>();
            foreach (Type c in chain)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSupported(f.FieldType))
                        list.Add(f);
            return list.ToArray();
        });

        static bool IsEngineObjectBase(Type t) => typeof(Object).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static bool IsPrimitive(Type t) => t.IsPrimitive || t == typeof(string) || t.IsEnum;

        static Type ElementType(Type t) =>
            t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null)
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool IsComposite(Type t) =>
            !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        static bool IsSupported(Type t)
        {
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && IsSupported(e);
            return IsPrimitive(t) || typeof(Object).IsAssignableFrom(t) || IsComposite(t);
        }

        static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // Sets the fields found in json (Undefined = none) and gives absent composite fields empty values.
        static object Populate(object target, Type t, JsonElement json, int depth)
        {
            foreach (FieldInfo f in Fields(t))
            {
                object current = f.GetValue(target);
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out JsonElement v))
                {
                    if (TryRead(v, f.FieldType, current, depth + 1, out object value)) f.SetValue(target, value);
                }
                else if (current == null && depth < MaxDepth && !IsPrimitive(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(target, Empty(f.FieldType, depth + 1));
            }
            return target;
        }

        static object Empty(Type t, int depth) =>
            t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
            : ElementType(t) != null ? Activator.CreateInstance(t)
            : Populate(Create(t), t, default, depth);

        static bool TryRead(JsonElement v, Type t, object current, int depth, out object value)
        {
            value = null;
            if (t == typeof(string))
            {
                if (v.ValueKind == JsonValueKind.String) value = v.GetString();
                return v.ValueKind == JsonValueKind.String || v.ValueKind == JsonValueKind.Null;
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind != JsonValueKind.True && v.ValueKind != JsonValueKind.False) return false;
                value = v.GetBoolean();
                return true;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                if (v.ValueKind != JsonValueKind.Number) return false;
                Type n = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
                object num = n == typeof(float) || n == typeof(double) ? v.GetDouble()
                    : v.TryGetInt64(out long l) ? l : (object)Math.Truncate(v.GetDouble());
                value = Convert.ChangeType(num, n, System.Globalization.CultureInfo.InvariantCulture);
                if (t.IsEnum) value = Enum.ToObject(t, value);
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (depth > MaxDepth) return false;
            Type e = ElementType(t);
            if (e != null)
            {
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in v.EnumerateArray())
                        items.Add(TryRead(item, e, null, depth, out object x) || !e.IsValueType ? x : Activator.CreateInstance(e));
                IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                value = list;
                return true;
            }
            value = Populate(current ?? Create(t), t, v.ValueKind == JsonValueKind.Object ? v : default, depth);
            return true;
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type t, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(t))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)value ?? string.Empty);
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (t == typeof(float)) w.WriteNumberValue((float)value);
            else if (t == typeof(double)) w.WriteNumberValue((double)value);
            else if (t.IsPrimitive || t.IsEnum)
            {
                object n = t.IsEnum ? Convert.ChangeType(value, Enum.GetUnderlyingType(t)) : value;
                if (n is ulong u) w.WriteNumberValue(u); else w.WriteNumberValue(Convert.ToInt64(n));
            }
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                // Every reference is written with ID 0, whereas Unity writes the referenced
                // object's instance ID.
                w.WriteNumber("instanceID", 0);
                w.WriteEndObject();
            }
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (value != null && depth <= MaxDepth)
                    foreach (object item in (IList)value) WriteValue(w, item, e, depth);
                w.WriteEndArray();
            }
            else if (depth > MaxDepth) { w.WriteStartObject(); w.WriteEndObject(); }
            else WriteObject(w, value ?? Empty(t, depth), t, depth);
        }
    }
}
