// Stand-in for Percent.CrossPromotion, the studio's cross-promotion ad and privacy-window service: the ad
// and the window are logged, the region comes from the setting PERCENT_REGION (EU or not), and an
// interstitial is showable once Config.VALUE_DEFAULT_INTERSTITIAL_INTERVAL_SEC has passed since the last one.
using UnityEngine;

namespace Percent
{
    public static class CrossPromotion
    {
        static float lastInterstitial = float.NegativeInfinity;

        public static void addShowAdsToQueue() => Debug.Log("CrossPromotion: ad queued");
        public static void showAds(bool show) => Debug.Log("CrossPromotion: showAds " + show);
        public static void showPrivacyWindow(bool atStart) => Debug.Log("CrossPromotion: privacy window" + (atStart ? " at start" : ""));
        public static bool isNOTEURegion() => System.Environment.GetEnvironmentVariable("PERCENT_REGION") != "EU";
        public static void reportShowInterstitial() => lastInterstitial = Time.realtimeSinceStartup;
        public static bool isInterstitialShowable() =>
            Time.realtimeSinceStartup - lastInterstitial >= Config.VALUE_DEFAULT_INTERSTITIAL_INTERVAL_SEC;
    }
}
