// Stand-in for the Unity engine API (UnityEngine.JsonUtility): JSON of the serialized fields (public and [SerializeField]) via System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>Enums as numbers, Object references as {"instanceID":n}, Vector/Color/Rect as objects.</summary>
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(w, obj, obj.GetType(), 0);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (typeof(Object).IsAssignableFrom(typeof(T))) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            return string.IsNullOrEmpty(json) ? default(T) : (T)ReadInto(Parse(json), SerializedFields.New(typeof(T)), 0);
        }

        /// <summary>Only the fields present in the JSON change; malformed JSON throws ArgumentException.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (!string.IsNullOrEmpty(json)) ReadInto(Parse(json), objectToOverwrite, 0);
        }

        private static JsonElement Parse(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                    return doc.RootElement.Clone();
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private static void Write(Utf8JsonWriter w, object v, Type declared, int depth)
        {
            if (depth > 0 && typeof(Object).IsAssignableFrom(declared))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", Object.IsNull((Object)v) ? 0 : ((Object)v).GetInstanceID());
                w.WriteEndObject();
            }
            else if (v == null && declared == typeof(string)) w.WriteStringValue("");
            else if (v == null && typeof(IList).IsAssignableFrom(declared)) { w.WriteStartArray(); w.WriteEndArray(); }
            else if (v is string s) w.WriteStringValue(s);
            else if (v is bool b) w.WriteBooleanValue(b);
            else if (v is float f) w.WriteNumberValue(f);
            else if (v is double d) w.WriteNumberValue(d);
            else if (v is Enum || (v != null && v.GetType().IsPrimitive)) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (v is IList list)
            {
                Type e = declared.IsArray ? declared.GetElementType() : declared.GetGenericArguments()[0];
                w.WriteStartArray();
                foreach (object item in list) Write(w, item, e, depth);
                w.WriteEndArray();
            }
            else
            {
                // A null nested object is written as {} here; Unity writes one with its fields at
                // default values.
                w.WriteStartObject();
                if (v is Rect r)
                {
                    w.WriteNumber("x", r.x);
                    w.WriteNumber("y", r.y);
                    w.WriteNumber("width", r.width);
                    w.WriteNumber("height", r.height);
                }
                else if (v != null && depth <= 10)
                {
                    foreach (FieldInfo fi in SerializedFields.Of(v.GetType()))
                    {
                        w.WritePropertyName(fi.Name);
                        Write(w, fi.GetValue(v), fi.FieldType, depth + 1);
                    }
                }
                w.WriteEndObject();
            }
        }

        private static object ReadInto(JsonElement e, object target, int depth)
        {
            if (target is Rect r)
            {
                return new Rect(Num(e, "x", r.x), Num(e, "y", r.y), Num(e, "width", r.width), Num(e, "height", r.height));
            }
            foreach (FieldInfo f in SerializedFields.Of(target.GetType()))
            {
                if (depth > 10 || !e.TryGetProperty(f.Name, out JsonElement v)) continue;
                try
                {
                    if (TryRead(v, f.FieldType, f.GetValue(target), depth + 1, out object value)) f.SetValue(target, value);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is OverflowException || ex is InvalidCastException)
                {
                    // a value of the wrong kind leaves the field as it was
                }
            }
            return target;
        }

        private static float Num(JsonElement e, string key, float fallback) => e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : fallback;

        private static bool TryRead(JsonElement v, Type t, object existing, int depth, out object value)
        {
            value = null;
            JsonValueKind k = v.ValueKind;
            if (typeof(Object).IsAssignableFrom(t)) return k == JsonValueKind.Null;
            if (t == typeof(string))
            {
                value = k == JsonValueKind.String ? v.GetString() : k == JsonValueKind.Null ? null : v.GetRawText();
                return k != JsonValueKind.Object && k != JsonValueKind.Array;
            }
            if (t.IsEnum && k == JsonValueKind.String && Enum.TryParse(t, v.GetString(), true, out object named))
            {
                value = named;
                return true;
            }
            if (t == typeof(bool) && (k == JsonValueKind.True || k == JsonValueKind.False))
            {
                value = v.GetBoolean();
                return true;
            }
            if ((t.IsPrimitive || t.IsEnum) && k == JsonValueKind.Number)
            {
                double d = v.GetDouble();
                value = t.IsEnum ? Enum.ToObject(t, (long)d) : Convert.ChangeType(t == typeof(float) || t == typeof(double) ? d : Math.Truncate(d), t, CultureInfo.InvariantCulture);
                return true;
            }
            Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (et != null && k == JsonValueKind.Array)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement item in v.EnumerateArray()) list.Add(TryRead(item, et, null, depth, out object iv) ? iv : et.IsValueType ? Activator.CreateInstance(et) : null);
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(et, list.Count);
                    list.CopyTo(arr, 0);
                    value = arr;
                }
                else value = list;
                return true;
            }
            if (k != JsonValueKind.Object || et != null || !SerializedFields.IsSerializableType(t)) return false;
            value = ReadInto(v, existing ?? SerializedFields.New(t), depth);
            return true;
        }
    }
}
