// Stand-in for Unity's UnityEngine.JsonUtility, written from what src/ calls. Unity's serialization rules:
// public and [SerializeField] instance fields (base class fields first; not static, readonly, const or
// [NonSerialized]); no properties; values of bool, integer, float, double, string and enum (as its number) type,
// one-dimensional arrays and List<T> of them, nested [Serializable] classes and structs, and UnityEngine structs
// (Vector2, Vector3, Color ...) as objects of their fields. Other fields (dictionaries, engine objects, nested
// collections) are left out. FromJson makes the object with its constructor (so field initializers run) and
// overwrites only the fields whose keys are present. When writing, null strings, collections and objects are
// written empty, as Unity has no nulls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            MemoryStream stream = new MemoryStream();
            JsonWriterOptions options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                NewLine = "\n",
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                WriteObject(writer, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json.TrimStart('\uFEFF'), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // Any type T is created and filled here, including types derived from
                // UnityEngine.Object, while Unity's FromJson rejects MonoBehaviour and
                // ScriptableObject types with an ArgumentException.
                object result = CreateInstance(typeof(T));
                ReadObject(document.RootElement, result);
                return (T)result;
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSupported(f.FieldType, true))
                        yield return f;
        }

        static bool IsNumber(Type t)
        {
            return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(uint)
                || t == typeof(ulong) || t == typeof(short) || t == typeof(ushort) || t == typeof(byte) || t == typeof(sbyte);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsSupported(Type t, bool allowCollection)
        {
            if (t == typeof(bool) || t == typeof(string) || t.IsEnum || IsNumber(t)) return true;
            Type element = ElementType(t);
            if (element != null) return allowCollection && IsSupported(element, false);
            if (t.IsArray || t.IsAbstract || t.IsInterface || t.IsPointer || t.ContainsGenericParameters) return false;
            // A field holding a UnityEngine.Object is left out in this stub, while Unity's ToJson
            // writes such a reference as an object with its instanceID.
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            string ns = t.Namespace ?? "";
            if (t.IsValueType && ns == "UnityEngine") return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System");
        }

        static object CreateInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in SerializedFields(obj.GetType()))
                {
                    writer.WritePropertyName(f.Name);
                    WriteValue(writer, f.GetValue(obj), f.FieldType, depth);
                }
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (type == typeof(string)) writer.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) writer.WriteBooleanValue((bool)value);
            else if (type == typeof(float)) writer.WriteNumberValue((float)value);
            else if (type == typeof(double)) writer.WriteNumberValue((double)value);
            else if (type == typeof(ulong)) writer.WriteNumberValue((ulong)value);
            else if (type.IsEnum || IsNumber(type)) writer.WriteNumberValue(Convert.ToInt64(value));
            else if (ElementType(type) != null)
            {
                writer.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value) WriteValue(writer, item, ElementType(type), depth);
                writer.WriteEndArray();
            }
            else WriteObject(writer, value ?? CreateInstance(type), depth + 1);
        }

        static void ReadObject(JsonElement element, object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement value;
                if (element.TryGetProperty(f.Name, out value)) f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
            }
        }

        // A value of the wrong kind for the field leaves the field as it was.
        static object ReadValue(JsonElement element, Type type, object existing)
        {
            JsonValueKind kind = element.ValueKind;
            if (type == typeof(string)) return kind == JsonValueKind.String ? element.GetString() : existing;
            if (type == typeof(bool)) return kind == JsonValueKind.True || kind == JsonValueKind.False ? element.GetBoolean() : existing;
            if (type.IsEnum || IsNumber(type))
            {
                if (kind != JsonValueKind.Number) return existing;
                if (type == typeof(float)) return (float)element.GetDouble();
                if (type == typeof(double)) return element.GetDouble();
                try
                {
                    if (type == typeof(ulong)) return element.GetUInt64();
                    long number;
                    if (!element.TryGetInt64(out number)) number = (long)element.GetDouble();
                    return type.IsEnum ? Enum.ToObject(type, number) : Convert.ChangeType(number, type);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    return existing;
                }
            }
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                if (kind != JsonValueKind.Array) return existing;
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(ReadValue(item, elementType, elementType.IsValueType ? CreateInstance(elementType) : null));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (kind != JsonValueKind.Object) return existing;
            object target = existing ?? CreateInstance(type);
            ReadObject(element, target);
            return target;
        }
    }
}
