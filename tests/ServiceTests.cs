/*
 * Exercises the game's store, ad, tracking and save services, each test starting from the fresh
 * launch that Play builds and driving the game through Do commands and engine frames. Results are
 * checked in three places: the game's own state and saved file, the captured console log, and the
 * requests recorded by the shared local Listener. Listener requests are answered on other threads,
 * so checks on them go through Until, which runs frames in about real time until the condition
 * holds. Every answer is Server.Answer, which Play clears to empty before each test.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Percent;
using Percent.Event;
using Percent.Tween;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : Play
{
    /// <summary>A store that pays: test code alone hands it to the game.</summary>
    class PayingStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// The game's store listener: each purchase is handed straight back to it as a completed
        /// purchase, with no network or user step.
        /// </summary>
        readonly IStoreListener listener;
        public ProductCollection products { get; }
        public PayingStore(IStoreListener listener, string receipt)
        {
            this.listener = listener;
            // The single product, remove_ads, is non-consumable and carries the receipt built by
            // Receipt.
            products = new ProductCollection(new[] { new Product(new ProductDefinition("remove_ads", ProductType.NonConsumable), true, receipt) });
        }
        /// <summary>
        /// The purchase completes inside InitiatePurchase, so the game sees it as paid as soon as
        /// it asks.
        /// </summary>
        public void InitiatePurchase(Product product) => listener.ProcessPurchase(new PurchaseEventArgs(product));
        /// <summary>
        /// No store extensions exist here; for an interface type, default is null.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension => default;
    }

    /// <summary>
    /// The receipt nests JSON three deep: Store plus a Payload string, Payload holding a json
    /// string and a signature, json holding purchaseToken token-1, which the test looks for in the
    /// URL-decoded POST body.
    /// </summary>
    static string Receipt() => JsonConvert.SerializeObject(new
    {
        Store = "GooglePlay",
        Payload = JsonConvert.SerializeObject(new { json = JsonConvert.SerializeObject(new { purchaseToken = "token-1" }), signature = "sig" })
    });

    /// <summary>
    /// Ads are removed when the server answers true or with an empty body, and kept only on false.
    /// </summary>
    [Theory]
    [InlineData("true", true)]
    [InlineData("false", false)]
    [InlineData("", true)]
    public void PaidPurchasePostsTheReceiptAndRemovesAdsUnlessItIsRefused(string answer, bool removed)
    {
        Load("Title");
        var store = new PayingStore(IapManager.Instance, Receipt());
        // The paying store is given to the IAP manager as both controller and extension provider,
        // so the purchase below goes to it.
        IapManager.Instance.OnInitialized(store, store);
        // Every later request, the validation POST included, is answered with this text.
        Server.Answer = answer;
        bool answered = false;
        // The loading block going off marks the end of the validation round trip; Until waits on
        // this flag.
        IapManager.Instance.loadingBlockOff = () => answered = true;
        Do("tap iapReciver Purchase remove_ads");
        Until(() => answered);
        var post = Server.Requests.First(r => r.method == "POST");
        Assert.Equal("/v3/receipt/validation", post.url);
        Assert.Contains("token-1", WebUtility.UrlDecode(post.body));
        // In memory and on disk, ShowAds is the inverse of removed, so a refused receipt leaves
        // ads on.
        Assert.Equal(!removed, DataManager.Data.ShowAds);
        Assert.Equal(!removed, Saved().ShowAds);
        // Only the paid path goes on to check the attribution event, the hidden cover and the
        // purchase log request.
        if (!removed) return;
        Assert.Contains("Appsflyer: buy/NOADS", Log);
        Assert.False(CanvasCover.Instance.GetComponent<Canvas>().enabled);
        Until(() => Server.Urls.Any(u => u.EndsWith("/p?rid=remove_ads")));
    }

    [Fact]
    public void LeaderBoardShowsScoresSendsWatchISAndShowsInterstitialsAtTheInterval()
    {
        var game = StartGame();
        game.Score = 4;
        // Score 4 is saved before leaving, so the leaderboard shows 4 as both current and best.
        DataManager.SaveData(game, new Circle[0], false);
        Do("tap SceneManager GoLeaderBoardScene");
        Do("wait 0.1");
        Assert.Equal("LeaderBoard", EngineHost.Scene);
        Assert.Equal("4", Find("CurrentScore").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("4", Find("BestScore").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Contains("Appsflyer: ADS/Watch_IS", Log);
        // Restart set CrossPromotion's lastInterstitial to negative infinity, so this first visit
        // shows exactly one interstitial.
        Assert.Single(Regex.Matches(Log, "==interstitial shown"));

        Do("tap SceneManager GoGameScene");
        Assert.Equal("Game", EngineHost.Scene);
        Do("tap SceneManager GoLeaderBoardScene");
        Do("wait 0.1");
        // A second visit straight after shows none, so the count stays at one.
        Assert.Single(Regex.Matches(Log, "==interstitial shown"));
        // 111 seconds of game time pass, so the next visit is held back only by the ads flag.
        Do("wait 111");
        Do("tap SceneManager GoTitleScene");
        Assert.Equal("Title", EngineHost.Scene);
        DataManager.Data.ShowAds = false;
        Do("tap SceneManager GoLeaderBoardScene");
        Do("wait 0.1");
        // With ShowAds off no interstitial is shown, even though isInterstitialShowable reports
        // true.
        Assert.Single(Regex.Matches(Log, "==interstitial shown"));
        Assert.True(CrossPromotion.isInterstitialShowable());
    }

    [Fact]
    public void BannerShowsOnlyInGameWithAdsOnAndStaysHiddenWhenHiddenBeforeItLoaded()
    {
        StartGame();
        Assert.True(MoPubAndroid.BannerShown);
        Do("tap SceneManager GoLeaderBoardScene");
        Assert.False(MoPubAndroid.BannerShown);
        Do("tap SceneManager GoGameScene");
        Assert.True(MoPubAndroid.BannerShown);
        // With ShowAds off, entering Game again keeps the banner hidden.
        DataManager.Data.ShowAds = false;
        Do("tap SceneManager GoTitleScene");
        Do("tap SceneManager GoGameScene");
        Assert.False(MoPubAndroid.BannerShown);

        // In a new run, the banner is shown and then hidden before it can load; the show call is
        // logged, yet once the load time has passed the banner stays hidden.
        Restart();
        Load("Title");
        MoPubAdManager.Instance.ShowBanner();
        MoPubAdManager.Instance.HideBanner();
        Do("wait 0.1");
        Assert.Contains("MoPub: ShowBanner YOUR_BANNER_AD_UNIT_ID False", Log);
        Assert.False(MoPubAndroid.BannerShown);
    }

    [Fact]
    public void RewardedVideoRunsTheCallbackOnTheRewardAndSendsItsEvents()
    {
        StartGame();
        // A scene that holds a second manager: it destroys itself and attaches no handlers.
        new GameObject("MoPubAdManager").AddComponent<MoPubAdManager>();
        int rewards = 0;
        // Each rewarded video gets 0.1 s to finish and runs its callback once, so three videos
        // give three rewards.
        for (int i = 0; i < 3; i++)
        {
            MoPubAdManager.Instance.ShowRewardedVideo(() => rewards++);
            Do("wait 0.1");
        }
        Assert.Equal(3, rewards);
        // ContinueCount counts the rewards; the third reward sends Watch_3time exactly once, along
        // with the RV/3 analytics event.
        Assert.Equal(3, DataManager.Data.ContinueCount);
        Assert.Single(Regex.Matches(Log, "ADS/Watch_3time"));
        Assert.Contains("GoogleAnalytics: Game/_ADS/_RV/3", Log);
        // A single SDK initialisation shows that the second manager did not initialise again.
        Assert.Single(Regex.Matches(Log, "MoPub: InitializeSdk"));
        Assert.Equal(3, Regex.Matches(Log, "==reward received").Count);
        // Each reward also sends an /ad log request, so three are awaited.
        Until(() => Server.Urls.Count(u => u.EndsWith("/ad")) == 3);
    }

    [Fact]
    public void FailedLoadRetriesAfterTheRefreshRateInRealTime()
    {
        // Play's constructor clears ADS_NO_FILL again before the next test.
        System.Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        Load("Title");
        var ads = MoPubAdManager.Instance;
        Do("wait 0.1");
        Assert.Single(Regex.Matches(Log, "==reward failed to load"));
        // Game time is frozen, yet the second failure arrives after 7.1 s of waiting and not after
        // 6.9 s, so the retry wait runs on unscaled time.
        Time.timeScale = 0;
        Do("wait 6.9");
        Assert.Single(Regex.Matches(Log, "==reward failed to load"));
        Do("wait 0.2");
        Assert.Equal(2, Regex.Matches(Log, "==reward failed to load").Count);
    }

    [Fact]
    public void NativeReferrerMessageSendsTheEscapedReferrer()
    {
        Load("Title");
        Do("tap AndroidReferrerRequester onNativeMessageReceive utm_source=ads&x y");
        Until(() => Server.Urls.Any(u => u.Contains("/r?")));
        // The referrer's =, & and space must reach the server form-encoded as %3D, %26 and +.
        Assert.Contains($"/v3/l/96574604/{UUIDLoader.uuid}/r?referrer=utm_source%3Dads%26x+y", Server.Urls);
    }

    [Fact]
    public void TrackerSendsAccessPaymentAndAdLogsWithTheKeptInstallId()
    {
        Load("Title");
        string uuid = UUIDLoader.uuid;
        var tracker = Find("TestEventCaller").GetComponent<PercentTracker>();
        tracker.triggerInAppPurchase("remove_ads");
        tracker.triggerSeeAdsReward();
        string log = $"/v3/l/96574604/{uuid}/";
        // Only this install's requests: another test's start-up log may still arrive.
        string[] Sent() => Server.Urls.Where(u => u.StartsWith(log)).OrderBy(u => u).ToArray();
        Until(() => Sent().Length == 3);
        // Sorting the URLs lets the three requests (a, ad, p?rid=remove_ads) arrive in any order.
        Assert.Equal(new[] { log + "a", log + "ad", log + "p?rid=remove_ads" }, Sent());

        Restart();
        // The install id survives Restart, which returns the run to launch state.
        Assert.Equal(uuid, UUIDLoader.uuid);
    }

    [Fact]
    public void SmallPartsSpinScrollCoverAndRemoveThemselves()
    {
        Load("Title");
        var tween = Find("LoadingImage").GetComponent<RotateTween>();
        tween.enableRotation(true);
        Do("wait 0.2");
        // With rotation on the image is white and the angle moves; with it off the image turns
        // clear and the angle stays at its last value.
        Assert.Equal(Color.white, tween.GetComponent<Image>().color);
        float angle = tween.transform.rotation.eulerAngles.z;
        Assert.NotEqual(0, angle);
        tween.enableRotation(false);
        Do("wait 0.2");
        Assert.Equal(Color.clear, tween.GetComponent<Image>().color);
        Assert.Equal(angle, tween.transform.rotation.eulerAngles.z);
        // LoadingCircle turns without being switched on.
        Assert.NotEqual(0, Find("LoadingCircle").transform.rotation.eulerAngles.z);

        Do("tap PrivacyScroll repositionScrollbar");
        Assert.Equal(1, Find("PrivacyScroll").GetComponent<Scrollbar>().value);
        CanvasCover.Instance.EnableCanvas();
        Assert.True(CanvasCover.Instance.GetComponent<Canvas>().enabled);

        // Adding this component makes the next frame request DemoScene, as the log shows.
        new GameObject("Demo").AddComponent<GoToDemeScene>();
        EngineHost.Frame();
        Assert.Contains("'DemoScene'", Log);

        var game = StartGame();
        game.CreateParticleSoloColor(Vector3.zero, Color.red);
        game.CreateScoreText(Vector3.zero, "5", Color.red);
        // Score text is gone after 2.1 s while particles remain; one more second removes them, so
        // particles last between 2.1 and 3.1 s.
        Do("wait 2.1");
        Assert.Empty(All<ScoreText>());
        Assert.NotEmpty(All<Particle>());
        Do("wait 1");
        Assert.Empty(All<Particle>());
    }

    [Fact]
    public void SavedDataIsWrittenAndReadBackWithItsCirclesAndAMissingFileGivesNewData()
    {
        // The test folder is new, so with no data file LoadData gives new data: timer 1800 and ads
        // on.
        DataManager.LoadData();
        Assert.Equal(1800, DataManager.Data.Timer);
        Assert.True(DataManager.Data.ShowAds);

        var game = StartGame();
        // The drag runs 200 px straight down; six seconds later a single circle stands, worth
        // score 2, with count 5.
        Fire(0, 200);
        Do("wait 6");
        DataManager.Data.Gold = 3;
        DataManager.SaveData(game, All<Circle>(), true);
        // The live circle is read before LoadData so that its position and color can be compared
        // with the saved copy.
        var circle = All<Circle>().Single();
        // LoadData replaces DataManager.Data with what SaveData wrote.
        DataManager.LoadData();
        var saved = DataManager.Data.Circles.Single();
        Assert.Equal(3, DataManager.Data.Gold);
        Assert.Equal(2, DataManager.Data.Score);
        Assert.True(DataManager.Data.isInGame);
        Assert.Equal(circle.transform.position, saved.Position);
        Assert.Equal(circle.color, saved.color);
        Assert.Equal(5, saved.Count);
    }
}
