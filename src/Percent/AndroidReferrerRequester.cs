/*
 * Sends a referrer string that arrives from native code to the log endpoint as an HTTPS GET.
 * onNativeMessageReceive stores the message and fires onMessageReceive, whose listener, added in
 * Awake, calls request. request builds the URL from the stored message, so the message must be set
 * before the event fires.
 */
using UnityEngine;
using System;
using Percent;
using Percent.Http;

namespace Percent
{
    public class AndroidReferrerRequester : HttpsClient
    {
        public UnityEngine.Events.UnityEvent onMessageReceive;
        private String message;

        void Awake()
        {
            onMessageReceive.AddListener(request);
        }
        public void onNativeMessageReceive(String message)
        {
            this.message = message;
            onMessageReceive.Invoke();
        }

        internal void request()
        {
            sendGETRequest(getUrl(), false);
        }

        /// <summary>
        /// Path segments come in order: game id, uuid, then the referrer resource, followed by the
        /// message as the referrer query parameter.
        /// </summary>
        private String getUrl()
        {
            String basicUrl = HttpsClient.resolve(PercentHttpConfig.GET_REQ_LOG);
            HttpsClient.addResource(ref basicUrl, Config.GAME_ID);
            HttpsClient.addResource(ref basicUrl, UUIDLoader.uuid);
            HttpsClient.addResource(ref basicUrl, PercentHttpConfig.REQ_RESOURCE_REFERRER);
            Parameter param = new Parameter(basicUrl);
            param.addParameter("referrer", message);
            return param.getUrl();
        }
    }
}
