// Stand-in for Org.Json (Mono.Android): JSONObject over System.Text.Json, keeping the insertion
// order of its names and throwing JSONException where Java does.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    public class JSONObject : Java.Lang.Object
    {
        readonly JsonObject json;

        public JSONObject()
        {
            json = new JsonObject();
        }

        public JSONObject(string text)
        {
            try
            {
                json = JsonNode.Parse(text) as JsonObject;
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
            if (json == null)
                throw new JSONException("Value " + text + " cannot be converted to JSONObject");
        }

        public JSONObject Put(string name, string value) { json[name] = value; return this; }

        public int Length() => json.Count;

        /// <summary>A missing name throws, as in Java.</summary>
        public Java.Lang.Object Get(string name)
        {
            if (!json.TryGetPropertyValue(name, out var node) || node == null)
                throw new JSONException("No value for " + name);
            if (node is JsonValue v && v.TryGetValue(out string s))
                return s;
            if (node is JsonValue b && b.TryGetValue(out bool flag))
                return flag;
            if (node is JsonValue n && n.TryGetValue(out int i))
                return i;
            // Other numbers, arrays and objects come back as JSON text here, where Java gives a
            // Long or Double, a JSONArray or a JSONObject.
            return node.ToJsonString();
        }

        public override string ToString() => json.ToJsonString();
    }
}
