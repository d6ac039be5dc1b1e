// Stand-in for the Unity engine: JsonUtility with Unity's field rules (public and [SerializeField] fields of
// [Serializable] classes, lists, arrays, enums as numbers; no properties, no dictionaries).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            using MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            // Types derived from Object are built and filled here like plain classes, while
            // Unity's FromJson throws for them.
            return (T)ReadObject(doc.RootElement, typeof(T));
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            if (depth <= 10)
                foreach (FieldInfo f in Serialization.Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type, int depth)
        {
            if (type == typeof(string))
                w.WriteStringValue((string)v ?? "");
            else if (type == typeof(bool))
                w.WriteBooleanValue((bool)v);
            else if (type.IsEnum)
                w.WriteNumberValue(Convert.ToInt64(v));
            else if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (double.IsNaN(d) || double.IsInfinity(d))
                    w.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                else if (type == typeof(float))
                    w.WriteNumberValue((float)v);
                else
                    w.WriteNumberValue(d);
            }
            else if (type == typeof(ulong))
                w.WriteNumberValue((ulong)v);
            else if (type.IsPrimitive)
                w.WriteNumberValue(Convert.ToInt64(v));
            else if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (type.IsArray || Serialization.IsList(type))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v is IList list)
                    foreach (object e in list)
                        WriteValue(w, e, et, depth);
                w.WriteEndArray();
            }
            else
                WriteObject(w, v ?? Serialization.Create(type), type, depth);
        }

        static object ReadObject(JsonElement e, Type type)
        {
            object obj = Serialization.Create(type);
            if (e.ValueKind != JsonValueKind.Object)
                return obj;
            foreach (FieldInfo f in Serialization.Fields(type))
                if (e.TryGetProperty(f.Name, out JsonElement p))
                    f.SetValue(obj, ReadValue(p, f.FieldType));
            return obj;
        }

        static object ReadValue(JsonElement e, Type type)
        {
            if (type == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (type == typeof(bool))
                return e.ValueKind == JsonValueKind.True;
            if (type.IsEnum)
                return Enum.ToObject(type, e.GetInt64());
            if (type == typeof(float) || type == typeof(double))
            {
                double d = e.ValueKind == JsonValueKind.String
                    ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture)
                    : e.GetDouble();
                return type == typeof(float) ? (object)(e.ValueKind == JsonValueKind.Number ? e.GetSingle() : (float)d) : d;
            }
            if (type == typeof(ulong))
                return e.GetUInt64();
            if (type.IsPrimitive)
                return Convert.ChangeType(e.TryGetInt64(out long l) ? l : (long)e.GetDouble(), type);
            if (typeof(Object).IsAssignableFrom(type))
                return null;
            if (type.IsArray || Serialization.IsList(type))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => ReadValue(x, et)).ToList() : new List<object>();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        a.SetValue(items[i], i);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            return ReadObject(e, type);
        }
    }

    // Unity's serialization rules, shared by JsonUtility and Instantiate.
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            // Nested lists and arrays pass this check, so a List<List<int>> or int[][] field is
            // written and read here, while Unity serializes no list or array whose elements are
            // lists or arrays.
            if (IsList(t))
                return IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
        }

        // serialized fields, base class fields first
        internal static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] found))
                return found;
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(ScriptableObject)
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                chain.Insert(0, t);
            found = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(IsSerialized).ToArray();
            fields[type] = found;
            return found;
        }

        // a class without a parameterless constructor is made uninitialized, as Unity does
        internal static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
