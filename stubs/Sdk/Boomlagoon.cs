// Stand-in for Boomlagoon.JSON: Parse and GetString, handed on to Newtonsoft.Json. GetString returns a
// string value with its escapes, as IapManager's JsEval expects.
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

        /// <summary>The string as it stands in the text, its escapes kept: callers remove them.</summary>
        public string GetString(string key)
        {
            if (json[key]?.Type != JTokenType.String) return null;
            string quoted = Newtonsoft.Json.JsonConvert.ToString((string)json[key]);
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
