// Stand-in for WyrmTale.JSON (the JSON library LevelsData uses): parsing handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace WyrmTale
{
    // values: string, int/double, bool, null, JSON, object[]
    public class JSON
    {
        public Dictionary<string, object> fields = new Dictionary<string, object>();

        public object this[string key]
        {
            get => fields.TryGetValue(key, out var v) ? v : null;
            set => fields[key] = value;
        }

        public string serialized
        {
            set
            {
                var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
                using (var doc = JsonDocument.Parse(value, options))
                    fields = ((JSON)Read(doc.RootElement)).fields;
            }
        }

        // an empty array when the key is missing
        public T[] ToArray<T>(string key)
        {
            var v = this[key];
            if (v is T[] a) return a;
            if (!(v is IEnumerable e) || v is string) return new T[0];
            return e.Cast<object>().Select(x => x == null ? default(T) : x is T t ? t : (T)Convert.ChangeType(x, typeof(T), CultureInfo.InvariantCulture)).ToArray();
        }

        public int ToInt(string key) => this[key] == null ? 0 : Convert.ToInt32(this[key], CultureInfo.InvariantCulture);
        public string ToString(string key) => this[key] == null ? "" : Convert.ToString(this[key], CultureInfo.InvariantCulture);

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var j = new JSON();
                    foreach (var p in e.EnumerateObject()) j.fields[p.Name] = Read(p.Value);
                    return j;
                case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToArray();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt32(out var i) ? i : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
