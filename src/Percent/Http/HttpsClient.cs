using System.Collections;
using UnityEngine;

namespace Percent.Http
{
    /// <summary>
    /// Builds request URLs on HOST and sends GET requests.
    /// </summary>
    public class HttpsClient : MonoBehaviour
    {
        internal static string resolve(string path)
        {
            return PercentHttpConfig.HOST + path;
        }

        internal static void addResource(ref string url, object value)
        {
            url += PercentHttpConfig.SLASH + value;
        }

        internal void sendGETRequest(string url, bool logResponse)
        {
            StartCoroutine(get(url, logResponse));
        }

        IEnumerator get(string url, bool logResponse)
        {
            var request = new WWW(url);
            yield return request;
            if (logResponse)
            {
                Debug.Log("response: " + request.text);
            }
            request.Dispose();
        }
    }
}
