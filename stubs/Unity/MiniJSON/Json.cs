// Stands in for MiniJSON (MiniJSON.Json): JSON text to and from plain objects, done by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long (or double when
        // they have a fraction or do not fit), and true/false/null bool and null. Text that is not JSON
        // gives null.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    // A whole number too big for long becomes a double here, where MiniJSON reads
                    // any number without a dot as long and gives 0 when that fails.
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        // Dictionaries (any IDictionary, keys as text) become objects, other collections arrays,
        // strings and chars text, bool true/false, numbers numbers, enums their number, and anything
        // else its ToString() text.
        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null)
            {
                w.WriteNullValue();
            }
            else if (value is string s)
            {
                w.WriteStringValue(s);
            }
            else if (value is char c)
            {
                w.WriteStringValue(c.ToString());
            }
            else if (value is bool b)
            {
                w.WriteBooleanValue(b);
            }
            else if (value is IDictionary dict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is IEnumerable items)
            {
                w.WriteStartArray();
                foreach (object item in items) Write(w, item);
                w.WriteEndArray();
            }
            else if (value is Enum)
            {
                // Enums are written as their number here, where MiniJSON writes the enum's name as
                // text.
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is float f)
            {
                w.WriteNumberValue(f);
            }
            else if (value is double d)
            {
                w.WriteNumberValue(d);
            }
            else if (value is decimal m)
            {
                w.WriteNumberValue(m);
            }
            else if (value is ulong ul)
            {
                w.WriteNumberValue(ul);
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else
            {
                w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
