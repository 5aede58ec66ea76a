// Stand-in for MiniJSON: parses to dictionaries, lists, strings, longs, doubles, bools and null, and writes them back, through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Convert(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(ToPlain(obj));
        }

        static object ToPlain(object obj)
        {
            switch (obj)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                // Enums come out as numbers here; MiniJSON writes them as quoted names.
                case Enum en: return System.Convert.ToInt64(en, CultureInfo.InvariantCulture);
                case IDictionary d:
                    var dict = new Dictionary<string, object>();
                    foreach (DictionaryEntry entry in d) dict[entry.Key.ToString()] = ToPlain(entry.Value);
                    return dict;
                // Any enumerable becomes an array here; MiniJSON does so only for IList and writes
                // others as their ToString text.
                case IEnumerable list:
                    var items = new List<object>();
                    foreach (object item in list) items.Add(ToPlain(item));
                    return items;
                case float f: return (double)f;
                case IConvertible c when obj.GetType().IsPrimitive || obj is decimal: return c;
                default: return obj.ToString();
            }
        }
    }
}

/// <summary>The game's shorthand for MiniJSON.Json.Serialize.</summary>
public static class MiniJsonExtension
{
    public static string ToJson(this Dictionary<string, object> obj) { return MiniJSON.Json.Serialize(obj); }
}
