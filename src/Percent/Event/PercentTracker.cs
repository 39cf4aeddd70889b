using Percent.Http;

namespace Percent.Event
{
    /// <summary>
    /// Sends the log requests: access, in-app purchase and rewarded ad.
    /// </summary>
    public class PercentTracker : HttpsClient
    {
        public void trigger()
        {
            sendGETRequest(logRequest(PercentHttpConfig.REQ_RESOURCE_ACCESS).getUrl(), false);
        }

        public void triggerInAppPurchase(string productId)
        {
            Parameter param = logRequest(PercentHttpConfig.REQ_RESOURCE_PAYMENT);
            param.addParameter(PercentHttpConfig.REQ_RESOURCE_ID, productId);
            sendGETRequest(param.getUrl(), false);
        }

        public void triggerSeeAdsReward()
        {
            sendGETRequest(logRequest(PercentHttpConfig.REQ_RESOURCE_AD).getUrl(), false);
        }

        private Parameter logRequest(string resource)
        {
            string basicUrl = resolve(PercentHttpConfig.GET_REQ_LOG);
            addResource(ref basicUrl, Config.GAME_ID);
            addResource(ref basicUrl, UUIDLoader.uuid);
            addResource(ref basicUrl, resource);
            return new Parameter(basicUrl);
        }
    }
}
