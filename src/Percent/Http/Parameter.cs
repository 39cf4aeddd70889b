using System.Collections.Generic;
using UnityEngine.Networking;

namespace Percent.Http
{
    /// <summary>
    /// Appends query parameters, escaped, to a URL.
    /// </summary>
    public class Parameter
    {
        private readonly string url;
        private readonly List<string> pairs = new List<string>();

        public Parameter(string url)
        {
            this.url = url;
        }

        public void addParameter(string key, string value)
        {
            pairs.Add(UnityWebRequest.EscapeURL(key) + PercentHttpConfig.EQUAL + UnityWebRequest.EscapeURL(value ?? ""));
        }

        public string getUrl()
        {
            if (pairs.Count == 0)
            {
                return url;
            }
            return url + PercentHttpConfig.QUERY_STRING + string.Join(PercentHttpConfig.AND, pairs);
        }
    }
}
