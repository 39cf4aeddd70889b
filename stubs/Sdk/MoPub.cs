// Stand-in for the ad SDK (MoPubManager, MoPubAndroid, MoPubBase). A request loads its ad and raises the
// loaded event, or with the setting ADS_NO_FILL=1 the failed event; showing a rewarded video raises shown,
// received-reward and closed; an interstitial raises shown and dismissed; a banner raises OnAdLoadedEvent.
// As with the native SDK, events arrive through MoPubManager on a later frame. Every call is logged.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class MoPubBase
{
    public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }
}

public class MoPubManager : MonoBehaviour
{
    static MoPubManager instance;
    static readonly Queue<Action> pending = new Queue<Action>();

    public static event Action<string> OnSdkInitializedEvent;
    public static event Action OnConsentDialogLoadedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent, OnRewardedVideoExpiredEvent, OnRewardedVideoShownEvent,
        OnRewardedVideoClosedEvent, OnRewardedVideoLeavingApplicationEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent, OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnInterstitialLoadedEvent, OnInterstitialDismissedEvent, OnInterstitialExpiredEvent,
        OnInterstitialShownEvent, OnInterstitialClickedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent, OnAdExpandedEvent, OnAdCollapsedEvent;

    public static MoPubManager Instance
    {
        get
        {
            if (instance == null)
            {
                var host = new GameObject("MoPubManager");
                DontDestroyOnLoad(host);
                instance = host.AddComponent<MoPubManager>();
            }
            return instance;
        }
    }

    internal static void Raise(string eventName, params object[] args)
    {
        var _ = Instance;
        pending.Enqueue(() => ((Delegate)typeof(MoPubManager).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.DynamicInvoke(args));
    }

    void Update()
    {
        for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
    }

    internal static void Reset()
    {
        pending.Clear();
        foreach (var f in typeof(MoPubManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
    }

    public override string ToString() => "MoPubManager";
}

public class MoPubAndroid : MoPubBase
{
    static readonly HashSet<string> loaded = new HashSet<string>();
    public static bool BannerShown { get; private set; }
    static bool NoFill => Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";

    public static bool ShouldShowConsentDialog => false;
    public static void LoadConsentDialog() => Debug.Log("MoPub: LoadConsentDialog");
    public static void ShowConsentDialog() => Debug.Log("MoPub: ShowConsentDialog");

    public static void InitializeSdk(string adUnit)
    {
        Debug.Log("MoPub: InitializeSdk " + adUnit);
        loaded.Clear();
        BannerShown = false;
        MoPubManager.Raise("OnSdkInitializedEvent", adUnit);
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnits) => Debug.Log("MoPub: LoadInterstitialPlugins " + string.Join(",", adUnits));
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnits) => Debug.Log("MoPub: LoadRewardedVideoPlugins " + string.Join(",", adUnits));
    public static void LoadBannerPluginsForAdUnits(string[] adUnits) => Debug.Log("MoPub: LoadBannerPlugins " + string.Join(",", adUnits));

    static void Request(string kind, string adUnit)
    {
        Debug.Log("MoPub: Request" + kind + " " + adUnit);
        if (NoFill) { MoPubManager.Raise("On" + kind + "FailedEvent", adUnit, "NO_FILL"); return; }
        loaded.Add(kind + adUnit);
        MoPubManager.Raise("On" + kind + "LoadedEvent", adUnit);
    }

    public static void RequestInterstitialAd(string adUnit) => Request("Interstitial", adUnit);
    public static void RequestRewardedVideo(string adUnit) => Request("RewardedVideo", adUnit);
    public static bool HasRewardedVideo(string adUnit) => loaded.Contains("RewardedVideo" + adUnit);

    public static void ShowRewardedVideo(string adUnit)
    {
        Debug.Log("MoPub: ShowRewardedVideo " + adUnit);
        if (!loaded.Remove("RewardedVideo" + adUnit)) { MoPubManager.Raise("OnRewardedVideoFailedToPlayEvent", adUnit, "not loaded"); return; }
        MoPubManager.Raise("OnRewardedVideoShownEvent", adUnit);
        MoPubManager.Raise("OnRewardedVideoReceivedRewardEvent", adUnit, "", 1f);
        MoPubManager.Raise("OnRewardedVideoClosedEvent", adUnit);
    }

    public static void ShowInterstitialAd(string adUnit)
    {
        Debug.Log("MoPub: ShowInterstitialAd " + adUnit);
        if (!loaded.Remove("Interstitial" + adUnit)) return;
        MoPubManager.Raise("OnInterstitialShownEvent", adUnit);
        MoPubManager.Raise("OnInterstitialDismissedEvent", adUnit);
    }

    public static void CreateBanner(string adUnit, AdPosition position)
    {
        Debug.Log("MoPub: CreateBanner " + adUnit + " " + position);
        MoPubManager.Raise("OnAdLoadedEvent", adUnit, 50f);
    }

    public static void ShowBanner(string adUnit, bool shouldShow)
    {
        Debug.Log("MoPub: ShowBanner " + adUnit + " " + shouldShow);
        BannerShown = shouldShow;
    }
}
