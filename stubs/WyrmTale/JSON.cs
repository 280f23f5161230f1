// Stand-in for WyrmTale.JSON (the JSON library LevelsData uses): parsing and writing handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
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
            get
            {
                var ms = new MemoryStream();
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(w, this);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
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
        public float ToFloat(string key) => this[key] == null ? 0f : Convert.ToSingle(this[key], CultureInfo.InvariantCulture);
        public bool ToBoolean(string key) => this[key] != null && Convert.ToBoolean(this[key], CultureInfo.InvariantCulture);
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

        static void Write(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case JSON j:
                    w.WriteStartObject();
                    foreach (var p in j.fields) { w.WritePropertyName(p.Key); Write(w, p.Value); }
                    w.WriteEndObject();
                    break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (var x in list) Write(w, x);
                    w.WriteEndArray();
                    break;
                default: w.WriteNumberValue(Convert.ToDecimal(v, CultureInfo.InvariantCulture)); break;
            }
        }
    }
}
