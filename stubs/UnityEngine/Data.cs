// Stand-in for the Unity engine (UnityEngine): JsonUtility, PlayerPrefs, Resources and TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, NewLine = "\n", Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteValue(writer, obj.GetType(), obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument document = JsonDocument.Parse(json, options))
            {
                return (T)ReadValue(typeof(T), document.RootElement);
            }
        }

        internal static List<FieldInfo> Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out List<FieldInfo> fields))
                {
                    return fields;
                }
                fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    int at = 0;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        {
                            fields.Insert(at++, f);
                        }
                    }
                }
                fieldCache[type] = fields;
                return fields;
            }
        }

        internal static bool IsSerializableClass(Type type)
        {
            string ns = type.Namespace ?? "";
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && ns != "System" && !ns.StartsWith("System.");
        }

        internal static object Create(Type type)
        {
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? type.GetElementType() : null;
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static bool Supported(Type type)
        {
            Type element = ElementType(type);
            return type.IsPrimitive || type.IsEnum || type == typeof(string)
                || (element != null ? ElementType(element) == null && Supported(element) : !typeof(Object).IsAssignableFrom(type) && IsSerializableClass(type));
        }

        private static void WriteValue(Utf8JsonWriter writer, Type type, object value, int depth)
        {
            Type element = ElementType(type);
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float))
            {
                writer.WriteNumberValue(float.IsFinite((float)value) ? (float)value : 0f);
            }
            else if (type == typeof(double))
            {
                writer.WriteNumberValue(double.IsFinite((double)value) ? (double)value : 0d);
            }
            else if (type.IsPrimitive || type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, element, item, depth + 1);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStartObject();
                if (depth <= 10)
                {
                    object obj = value ?? Create(type);
                    foreach (FieldInfo field in Fields(type))
                    {
                        if (Supported(field.FieldType))
                        {
                            writer.WritePropertyName(field.Name);
                            WriteValue(writer, field.FieldType, field.GetValue(obj), depth + 1);
                        }
                    }
                }
                writer.WriteEndObject();
            }
        }

        private static double Number(JsonElement e) =>
            e.ValueKind == JsonValueKind.Number ? e.GetDouble()
            : e.ValueKind == JsonValueKind.True ? 1d
            : e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0d;

        private static object ReadValue(Type type, JsonElement e)
        {
            Type element = ElementType(type);
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            }
            if (type == typeof(bool))
            {
                return Number(e) != 0d;
            }
            if (type == typeof(float))
            {
                return (float)Number(e);
            }
            if (type == typeof(double))
            {
                return Number(e);
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                long whole = e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out long l) ? l : (long)Math.Truncate(Number(e));
                return type.IsEnum ? Enum.ToObject(type, whole) : Convert.ChangeType(whole, type, CultureInfo.InvariantCulture);
            }
            if (element != null)
            {
                int count = e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0;
                IList list = type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < count; i++)
                {
                    object item = ReadValue(element, e[i]);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            object obj = Create(type);
            if (e.ValueKind == JsonValueKind.Object)
            {
                foreach (FieldInfo field in Fields(type))
                {
                    if (Supported(field.FieldType) && e.TryGetProperty(field.Name, out JsonElement v))
                    {
                        field.SetValue(obj, ReadValue(field.FieldType, v));
                    }
                }
            }
            return obj;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedFrom;

        /// <summary>
        /// Prefs are kept in a JSON file under the persistent data path, unlike Unity, which keeps
        /// them in a platform store such as the registry or a plist.
        /// </summary>
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    values.Clear();
                    if (File.Exists(path))
                    {
                        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                        {
                            foreach (JsonProperty p in document.RootElement.EnumerateObject())
                            {
                                values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set writes the whole file straight away, unlike Unity, which keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, NewLine = "\n", Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in Values)
                    {
                        if (pair.Value is int i)
                        {
                            writer.WriteNumber(pair.Key, i);
                        }
                        else
                        {
                            writer.WriteString(pair.Key, (string)pair.Value);
                        }
                    }
                    writer.WriteEndObject();
                }
                File.WriteAllBytes(FilePath, stream.ToArray());
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        internal TextAsset(string name, string text)
        {
            this.name = name;
            content = text;
        }

        public string text => content;
        public override string ToString() => content;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only a .json file under the Resources folder of the data path is found, and any type
            // other than TextAsset or Object gives null. Unity, by contrast, loads any asset type
            // and reads text assets from other extensions such as .txt or .bytes.
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object) || !File.Exists(file))
            {
                return null;
            }
            return (T)(Object)new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
        }
    }
}
