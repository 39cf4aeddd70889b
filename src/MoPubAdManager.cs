/*
 * Singleton component that drives the MoPub ad SDK for banners, interstitials and rewarded videos.
 * Awake fills the ad-unit lists and keeps one instance that persists across scenes. OnEnable
 * subscribes to MoPubManager's static events and starts SDK initialization, and the initialized
 * handler preloads the first interstitial and rewarded unit. After that the handlers keep ads
 * loaded: a failed load is retried after a delay, while expiry, display, dismissal or close
 * requests a fresh ad at once. Game scenes call the public Show and Hide methods; banner
 * visibility is kept in shouldShowBanner so a request made before the banner finishes loading is
 * applied once it loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Percent.Event; // use this for event tracker

public class MoPubAdManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake of the first copy, which also runs inside the Instance getter; any later copy
    /// finds it non-null and destroys itself.
    /// </summary>
    private static MoPubAdManager sInstance = null;

    /// <summary>
    /// Seconds to wait, in unscaled real time, before requesting a rewarded unit again after its
    /// load failed.
    /// </summary>
    public float rewardedRefreshRate = 7f;

    /// <summary>
    /// The same retry delay, for interstitial load failures.
    /// </summary>
    public float interstitialRefreshRate = 7f;
    //evnet.
    UnityEngine.Events.UnityEvent onReward = new UnityEngine.Events.UnityEvent();
    /// <summary>
    /// Banner visibility last asked for by ShowBanner or HideBanner; the ad-loaded handler applies
    /// it again, so it outlasts the asynchronous banner creation.
    /// </summary>
    private bool shouldShowBanner = false;

    //tracker
    private PercentTracker tracker;
    /// <summary>
    /// Starts true and is set true when a rewarded video is shown; only the reward event sets it
    /// false, so a close without a reward logs true.
    /// </summary>
    bool isCheating = true;
 
    /// <summary>
    /// When no instance exists, a new GameObject is created; AddComponent runs Awake at once, which
    /// registers the component as sInstance and marks it DontDestroyOnLoad.
    /// </summary>
    public static MoPubAdManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                var gameObject = new GameObject("@MoPubAdManager");
                sInstance = gameObject.AddComponent<MoPubAdManager>();
            }

            return sInstance;
        }
    }

    [SerializeField]
    private string[] _bannerAdUnitsAndroid;

    [SerializeField]
    private string[] _interstitialAdUnitsAndroid;

    [SerializeField]
    private string[] _rewardedVideoAdUnitsAndroid;

    [SerializeField]
    private string[] _bannerAdUnitsIOS;

    [SerializeField]
    private string[] _interstitialAdUnitsIOS;

    [SerializeField]
    private string[] _rewardedVideoAdUnitsIOS;

    private string[] bannerAdUnits;
    private string[] rewardedVideoAdUnits;
    private string[] interstitialAdUnits;

    void Awake()
    {
        // Each list needs at least one entry, because OnEnable and the Show methods always use
        // index 0. The lists are assigned before the singleton check.
        bannerAdUnits = new string[] {"YOUR_BANNER_AD_UNIT_ID"};
        interstitialAdUnits = new string[] {"YOUR_INTERSTITIAL_AD_UNIT_ID"};
        rewardedVideoAdUnits = new string[] {"YOUR_REWARDED_VIDEO_AD_UNIT_ID"};
        if (sInstance == null)
        {
            sInstance = this;
            if (tracker == null){
                // The tracker goes on the kept object, so it survives scene loads with it.
                tracker = gameObject.AddComponent<PercentTracker>();
            }
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        } 
    }

    bool hasCreatedBanner;

    private UnityEngine.Events.UnityAction rewardedCallback;

    void OnEnable()
    {
        // A second copy is enabled right after its Awake destroyed it; only the kept instance
        // attaches the handlers and initializes the SDK.
        if (sInstance != this) return;
        Debug.Log("mopubmanager instance is: " + MoPubManager.Instance);
        // Subscribed before InitializeSdk is called, so the handler is attached before
        // initialization starts.
        MoPubManager.OnSdkInitializedEvent += result =>
        {
            Debug.Log("===== MoPub SDK Initialized ===== ");

            // When consent is required, the dialog is loaded and then shown from its loaded event;
            // ad loading below does not wait for it.
            if (MoPubAndroid.ShouldShowConsentDialog)
            {
                MoPubAndroid.LoadConsentDialog();
                MoPubManager.OnConsentDialogLoadedEvent += () =>
                {
                    MoPubAndroid.ShowConsentDialog();
                };
            }

            // Only the first unit of each type is requested. Banner plugins are loaded here, but
            // the banner itself is created by ShowBanner.
            MoPubAndroid.LoadInterstitialPluginsForAdUnits(interstitialAdUnits);
            MoPubAndroid.RequestInterstitialAd(interstitialAdUnits[0]);

            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(rewardedVideoAdUnits);
            MoPubAndroid.RequestRewardedVideo(rewardedVideoAdUnits[0]);
            MoPubAndroid.LoadBannerPluginsForAdUnits(bannerAdUnits);
        };
        // Initialization is keyed to the first rewarded-video unit.
        MoPubAndroid.InitializeSdk(rewardedVideoAdUnits[0]);

        MoPubManager.OnRewardedVideoLoadedEvent += (adUnitID) =>
        {
            Debug.Log("==reward loaded: " + adUnitID);
        };

        MoPubManager.OnRewardedVideoFailedEvent += (adUnitID, errorMsg) =>
        {
            Debug.Log("==reward failed to load: " + adUnitID + "   error: " + errorMsg);
            // With the default rate of 7, a unit that keeps failing is requested again about every
            // 7 seconds.
            StartCoroutine(retryAfterSecondsRewarded(adUnitID, rewardedRefreshRate));
        };

        MoPubManager.OnRewardedVideoExpiredEvent += (adUnitID) =>
        {
            Debug.Log("==reward expired: " + adUnitID);
            MoPubAndroid.RequestRewardedVideo(adUnitID);
        };

        MoPubManager.OnRewardedVideoShownEvent += (adUnitID) =>
        {
            Debug.Log("==reward shown: " + adUnitID);
            isCheating = true;
            // The next video is requested as soon as this one starts; the close handler requests
            // again too.
            MoPubAndroid.RequestRewardedVideo(adUnitID);
        };

        MoPubManager.OnRewardedVideoFailedToPlayEvent += (adUnitID, errorMsg) =>
        {
            Debug.Log("==reward failed to play: " + adUnitID + "   error: " + errorMsg);
        };

        MoPubManager.OnRewardedVideoReceivedRewardEvent += (adUnitID, data, value) =>
        {
            Debug.Log("==reward received : " + adUnitID + " data: " + data + " value: " + value);
            // Only this event grants the reward. It clears isCheating, runs the callback that
            // ShowRewardedVideo registered, and reports to the tracker.
            isCheating = false;
            onReward.Invoke();
            tracker.triggerSeeAdsReward();
        };

        MoPubManager.OnRewardedVideoClosedEvent += (adUnitID) =>
        {
            Debug.Log("==reward closed: " + adUnitID);
            Debug.Log("==is Cheating: " + isCheating);
            MoPubAndroid.RequestRewardedVideo(adUnitID);
        };

        MoPubManager.OnRewardedVideoLeavingApplicationEvent += (adUnitID) =>
        {
            Debug.Log("==reward leaving application: " + adUnitID);
        };

        MoPubManager.OnInterstitialLoadedEvent += (adUnitID) =>
        {
            Debug.Log("==interstitial loaded: " + adUnitID);
        };

        MoPubManager.OnInterstitialFailedEvent += (adUnitID, errorMsg) =>
        {
            Debug.Log("==interstitial failed to load: " + adUnitID + "   error: " + errorMsg);
            StartCoroutine(retryAfterSecondsInterstitial(adUnitID, interstitialRefreshRate));
        };

        MoPubManager.OnInterstitialDismissedEvent += (adUnitID) =>
        {
            Debug.Log("==interstitial dismissed: " + adUnitID);
            MoPubAndroid.RequestInterstitialAd(adUnitID);
        };

        MoPubManager.OnInterstitialExpiredEvent += (adUnitID) =>
        {
            Debug.Log("==interstitial expired: " + adUnitID);
            MoPubAndroid.RequestInterstitialAd(adUnitID);
        };

        MoPubManager.OnInterstitialShownEvent += (adUnitID) =>
        {
            Debug.Log("==interstitial shown: " + adUnitID);
            // Reported to the same CrossPromotion class whose isInterstitialShowable check gates
            // ShowInterstitialAd.
            Percent.CrossPromotion.reportShowInterstitial();
        };

        MoPubManager.OnInterstitialClickedEvent += (adUnitID) =>
        {
            Debug.Log("==interstitial clicked: " + adUnitID);
        };

        MoPubManager.OnAdLoadedEvent += (adUnitId, height) =>
        {
            // Marks the banner as created and applies the visibility last asked for, which is
            // hidden if HideBanner ran during loading.
            hasCreatedBanner = true;
            MoPubAndroid.ShowBanner(bannerAdUnits[0], shouldShowBanner);
        };
        MoPubManager.OnAdFailedEvent += (adUnitId, error) => {
        };
        MoPubManager.OnAdClickedEvent += (adUnitId) => {
        };
        MoPubManager.OnAdExpandedEvent += (adUnitId) => {
        };
        MoPubManager.OnAdCollapsedEvent += (adUnitId) => {
        };
    }

    //retries after seconds for its failed to load.
    System.Collections.IEnumerator retryAfterSecondsRewarded(string adUnitID, float seconds)
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so retries keep counting while the game
        // is paused at timeScale 0.
        yield return new WaitForSecondsRealtime(seconds);
        MoPubAndroid.RequestRewardedVideo(adUnitID);
    }

    System.Collections.IEnumerator retryAfterSecondsInterstitial(string adUnitID, float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        MoPubAndroid.RequestInterstitialAd(adUnitID);
    }

    /// <summary>
    /// The first call only creates the banner at the top center, and it becomes visible when the
    /// loaded handler applies shouldShowBanner; later calls just toggle visibility.
    /// </summary>
    public void ShowBanner()
    {
        shouldShowBanner = true;
        if (hasCreatedBanner)
        {
            MoPubAndroid.ShowBanner(bannerAdUnits[0], shouldShowBanner);
        }
        else
        {
            MoPubAndroid.CreateBanner(bannerAdUnits[0], MoPubBase.AdPosition.TopCenter);
        }
    }

    /// <summary>
    /// Before the banner exists, this only records the flag, and the loaded handler applies it
    /// later.
    /// </summary>
    public void HideBanner()
    {
        shouldShowBanner = false;
        if (hasCreatedBanner)
        {
            MoPubAndroid.ShowBanner(bannerAdUnits[0], shouldShowBanner);
        }
    }
    public void ShowInterstitialAd()
    {
        // IsNoAds returns false, so the cross-promotion check alone decides.
        if (Percent.CrossPromotion.isInterstitialShowable() && !IsNoAds())
        {
            MoPubAndroid.ShowInterstitialAd(interstitialAdUnits[0]);
        }
    }

    /// <summary>
    /// With ads turned off, the callback runs at once, as if the reward were earned. With a video
    /// ready, the callback waits for the reward event while counts and analytics update now. With
    /// none ready, the no-ads canvas is shown and the callback is not run.
    /// </summary>
    public void ShowRewardedVideo(UnityEngine.Events.UnityAction callback)
    {
        if(!DataManager.Data.ShowAds)
        {
            if (callback != null)
                callback.Invoke();
            return;
        }

        Debug.Log("DataManager.Data.ContinueCount" + DataManager.Data.ContinueCount);
        if (MoPubAndroid.HasRewardedVideo(rewardedVideoAdUnits[0]))
        {
            // Clears callbacks from earlier calls, so a reward runs only the current one.
            onReward.RemoveAllListeners();
            if (callback != null)
                onReward.AddListener(callback);
            MoPubAndroid.ShowRewardedVideo(rewardedVideoAdUnits[0]);
            GameManager.Instance.isContinue = true;
            DataManager.Data.ContinueCount++;
            // Fires after the increment on counts 3, 6, 9 and so on.
            if (DataManager.Data.ContinueCount % 3 == 0)
            {
                Appsflyer.Instance.SendMessage_AppsFlyer("ADS", "Watch_3time");
            }
            GoogleAnalyticsV3.getInstance().LogEvent("Game", "_ADS", "_RV", DataManager.Data.ContinueCount);
            Appsflyer.Instance.SendMessage_AppsFlyer("ADS", "Watch_RV");
            Appsflyer.Instance.SendMessage_AppsFlyer("ADS", "Watch_AD");
            return;
        }

        FindObjectOfType<NoAdsCanvas>().Countdown();
        FindObjectOfType<NoAdsCanvas>().button.SetActive(true);
        FindObjectOfType<NoAdsCanvas>().CanvasGameOver.SetActive(true);
        FindObjectOfType<NoAdsCanvas>().CanvasGameOver.transform.GetChild(0).GetComponent<Animator>().Play("PanelIdle");
    }

    public bool IsNoAds() {
        return false;
    }
}
