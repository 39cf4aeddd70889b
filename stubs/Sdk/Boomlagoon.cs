// Stand-in for Boomlagoon.JSON: Parse and GetString, handed on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JObject json;
        JSONObject(JObject json) { this.json = json; }

        /// <summary>Null when the text is not a JSON object.</summary>
        public static JSONObject Parse(string text)
        {
            try { return new JSONObject(JObject.Parse(text)); }
            catch (Newtonsoft.Json.JsonException) { return null; }
        }

        public string GetString(string key) => json[key]?.Type == JTokenType.String ? (string)json[key] : null;
    }
}
