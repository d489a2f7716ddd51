// Stand-in for the SimpleJson library (namespace SimpleJson): JsonObject, JsonArray and
// SimpleJson.DeserializeObject<T>, parsed with System.Text.Json into JsonObject, JsonArray,
// string, long (whole numbers), double, bool and null; ToString() writes JSON back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    /// <summary>A JSON object: keys in insertion order, values as the parser or the game put them.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        object Value(string key)
        {
            object v;
            return key != null && TryGetValue(key, out v) ? v : null;
        }

        /// <summary>Whole part of a number, a numeric string or a bool; 0 when missing or not numeric.</summary>
        public long GetLong(string key)
        {
            object v = Value(key);
            long l;
            if (v is long || v is int) return Convert.ToInt64(v);
            if (v is string s && long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
            double d;
            if (!JsonValue.TryNumber(v, out d) || double.IsNaN(d) || double.IsInfinity(d)) return 0;
            return (long)Math.Truncate(d);
        }

        public int GetInt(string key)
        {
            return unchecked((int)GetLong(key));
        }

        public float GetFloat(string key)
        {
            double d;
            return JsonValue.TryNumber(Value(key), out d) ? (float)d : 0f;
        }

        /// <summary>The string, or a number/bool written as text; null when missing or null.</summary>
        public string GetString(string key)
        {
            object v = Value(key);
            if (v == null || v is string) return (string)v;
            if (v is bool b) return b ? "true" : "false";
            if (v is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        /// <summary>The nested object; null when missing or of another type.</summary>
        public JsonObject GetJsonObject(string key)
        {
            return Value(key) as JsonObject;
        }

        public JsonArray GetJsonArray(string key)
        {
            return Value(key) as JsonArray;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            JsonValue.Write(sb, this);
            return sb.ToString();
        }
    }

    /// <summary>A JSON array of values.</summary>
    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            JsonValue.Write(sb, this);
            return sb.ToString();
        }
    }

    public static class SimpleJson
    {
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
        };

        /// <summary>Parses the text; throws SerializationException when it is not JSON.</summary>
        public static T DeserializeObject<T>(string json)
        {
            object value;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json ?? "", Options))
                    value = JsonValue.Read(doc.RootElement);
            }
            catch (JsonException e)
            {
                throw new SerializationException("Invalid JSON string: " + e.Message, e);
            }
            if (value == null) return default(T);
            // Unlike SimpleJson, whose DeserializeObject<T> maps the parsed JSON onto the
            // requested type through its serializer strategy, this stub converts nothing. It
            // returns the parsed value only when that value already is a T, such as JsonObject,
            // JsonArray, string, long, double or bool. Any other requested type throws
            // InvalidCastException.
            if (value is T t) return t;
            throw new InvalidCastException("JSON value is " + value.GetType().Name + ", not " + typeof(T).Name);
        }
    }

    static class JsonValue
    {
        internal static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Read(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement x in e.EnumerateArray()) a.Add(Read(x));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>A number, a numeric string or a bool as a double; false for anything else.</summary>
        internal static bool TryNumber(object v, out double d)
        {
            d = 0;
            switch (v)
            {
                case bool b: d = b ? 1 : 0; return true;
                case string s: return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _:
                case long _: case ulong _: case float _: case double _: case decimal _:
                    d = Convert.ToDouble(v, CultureInfo.InvariantCulture); return true;
                default: return false;
            }
        }

        internal static void Write(StringBuilder sb, object v)
        {
            switch (v)
            {
                case null: sb.Append("null"); return;
                case string s: WriteString(sb, s); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case char c: WriteString(sb, c.ToString()); return;
                case Enum en: WriteString(sb, en.ToString()); return;
                case float f:
                    if (float.IsNaN(f) || float.IsInfinity(f)) WriteString(sb, f.ToString(CultureInfo.InvariantCulture));
                    else sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
                    return;
                case double d:
                    if (double.IsNaN(d) || double.IsInfinity(d)) WriteString(sb, d.ToString(CultureInfo.InvariantCulture));
                    else sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    return;
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _:
                case long _: case ulong _: case decimal _:
                    sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
                    return;
                case IDictionary<string, object> dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (KeyValuePair<string, object> kv in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(sb, kv.Key);
                        sb.Append(':');
                        Write(sb, kv.Value);
                    }
                    sb.Append('}');
                    return;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (object x in list)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        Write(sb, x);
                    }
                    sb.Append(']');
                    return;
                default: WriteString(sb, v.ToString()); return;
            }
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
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
