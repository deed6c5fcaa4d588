// Stand-in for Android's org.json.JSONObject: a JSON object parsed from text, whose values are
// read by name; ToString() gives it back as compact JSON text.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        private readonly JsonObject json;

        public JSONObject(string json)
        {
            JsonNode node;
            try
            {
                node = JsonNode.Parse(json ?? "");
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
            this.json = node as JsonObject ?? throw new JSONException("Value " + (node?.ToJsonString() ?? "null") + " cannot be converted to JSONObject");
        }

        /// <summary>The named value as text (a string as is, another value as its JSON).</summary>
        public string GetString(string name)
        {
            JsonNode value = json[name];
            if (value == null)
                throw new JSONException("No value for " + name);
            return value is JsonValue v && v.TryGetValue(out string s) ? s : value.ToJsonString();
        }

        public override string ToString()
        {
            return json.ToJsonString();
        }
    }
}
