// Stand-in for Boomlagoon.JSON: parses with System.Text.Json and hands out the values asked for.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        readonly JsonElement element;
        internal JSONValue(JsonElement element) { this.element = element; }
        // A string's text, or the written form of any other value.
        public string Str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); } }
    }

    public class JSONArray
    {
        readonly JsonElement element;
        internal JSONArray(JsonElement element) { this.element = element; }
        public int Length { get { return element.GetArrayLength(); } }
        public JSONValue this[int index] { get { return new JSONValue(element[index]); } }
    }

    public class JSONObject
    {
        readonly JsonElement element;
        JSONObject(JsonElement element) { this.element = element; }

        public static JSONObject Parse(string jsonString)
        {
            using (JsonDocument doc = JsonDocument.Parse(jsonString))
                return new JSONObject(doc.RootElement.Clone());
        }

        // The array under the key, or null when there is none.
        public JSONArray GetArray(string key)
        {
            return element.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.Array ? new JSONArray(v) : null;
        }
    }
}
