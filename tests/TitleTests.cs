/*
 * Checks the Title scene from a fresh launch, driving it through Do commands and reading the
 * captured log, the saved file and the shown objects. Restart starts a second run on the same data
 * folder wherever behaviour across launches matters, such as the one-time start event and the
 * visit count. Some tests change engine settings such as the fixed step or the platform and set
 * them back in finally blocks, so later tests start from the usual values.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Percent;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void LaunchLoadsDataSendsFirstLaunchEventOnceAndCountsEachVisit()
    {
        Load("Title");
        // On first launch the GameStart event is logged, the visit count is saved as 1 and
        // isFirstLaunch is saved as false.
        Assert.Contains("Appsflyer: Fraud/GameStart", Log);
        Assert.Equal(1, Saved().TitleSceneCount);
        Assert.False(Saved().isFirstLaunch);
        Assert.False(Find("RateUsPopup").GetComponent<Canvas>().enabled);

        // In a second run the event is not sent again, and the count reaches 2 both in memory and
        // on disk.
        Restart();
        Load("Title");
        Assert.Single(Regex.Matches(Log, "Fraud/GameStart"));
        Assert.Equal(2, DataManager.Data.TitleSceneCount);
        Assert.Equal(2, Saved().TitleSceneCount);
    }

    [Fact]
    public void PlayRunsTheStartAnimationThenLoadsGameWithTheBanner()
    {
        Load("Title");
        Do("tap SceneManager PlayTitleGameStartAnimation");
        // The animator enters GameStart at once, and Game loads within 0.6 s with the banner up.
        Assert.Equal("GameStart", Find("SceneManager").GetComponent<Animator>().state);
        Do("wait 0.6");
        Assert.Equal("Game", EngineHost.Scene);
        Assert.True(MoPubAndroid.BannerShown);
    }

    [Fact]
    public void RateUsPopupShowsOnTheThirdVisitAndCloses()
    {
        // The saved count of 2 becomes 3 on this visit, the visit that shows the popup.
        Save(d => d.TitleSceneCount = 2);
        Load("Title");
        var popup = Find("RateUsPopup").GetComponent<Canvas>();
        Assert.True(popup.enabled);
        Do("tap RateUsManager OffPopup");
        Assert.False(popup.enabled);
    }

    [Fact]
    public void SoundToggleMutesAndUnmutesAndTheSpriteFollows()
    {
        Load("Title");
        Do("tap SoundManager SoundToggle");
        Assert.False(SoundProperty.isActive);
        Assert.Equal("sound_off", Find("SoundButton").GetComponent<Image>().sprite.name);
        int clicks = Regex.Matches(Log, "Sound: click").Count;
        Do("tap SoundManager SoundToggle");
        Assert.True(SoundProperty.isActive);
        Assert.Equal("sound_on", Find("SoundButton").GetComponent<Image>().sprite.name);
        // Turning sound back on adds exactly one click to the log.
        Assert.Equal(clicks + 1, Regex.Matches(Log, "Sound: click").Count);
    }

    [Fact]
    public void RemoveAdsPurchaseIsAnsweredUnpaidAndRestoreClearsTheLoadingBlock()
    {
        Load("Title");
        Do("tap iapReciver Purchase remove_ads");
        // With no paying store the purchase is logged as not paid, the cover is hidden and ads
        // stay on.
        Assert.Contains("Store: remove_ads not paid", Log);
        Assert.False(CanvasCover.Instance.GetComponent<Canvas>().enabled);
        Assert.True(DataManager.Data.ShowAds);

        bool blocked = false;
        IapManager.Instance.loadingBlockOn = () => blocked = true;
        IapManager.Instance.loadingBlockOff = () => blocked = false;
        Do("tap iapReciver RestorePurchase");
        // Restore switches the loading block on at once and off again within a second.
        Assert.True(blocked);
        Do("wait 1");
        Assert.False(blocked);
    }

    [Fact]
    public void RankSignsInReportsTheBestScoreAndShowsTheBoard()
    {
        Load("Title");
        DataManager.Data.MaxScore = 42;
        Do("tap SceneManager RankButtonClick");
        // MaxScore 42 is reported, then shown on the board, and the cover ends hidden.
        Assert.Contains("PlayGames: score 42 reported to YOUR_LEADERBOARD_ID", Log);
        Assert.Matches("leaderboard YOUR_LEADERBOARD_ID: .*42", Log);
        Assert.False(CanvasCover.Instance.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void QuitPopupFollowsTheBackKeyOnAndroidAndRKey()
    {
        Load("Title");
        var popup = Find("QuitPopup").GetComponent<Canvas>();
        Do("key Escape");
        // Escape toggles the popup, and R opens it too.
        Assert.True(popup.enabled);
        Do("key Escape");
        Assert.False(popup.enabled);
        Do("key R");
        Assert.True(popup.enabled);

        // A frame that holds two fixed steps reads the back key once.
        Do("tap QuitManager OffPopup");
        // A 0.01 s fixed step puts two fixed steps in one frame; the popup ends open, so the key
        // was read once and not toggled back.
        Time.fixedDeltaTime = 0.01f;
        try { Do("key Escape"); } finally { Time.fixedDeltaTime = 0.02f; }
        Assert.True(popup.enabled);
        Do("tap QuitManager Quit");
        Assert.Contains("Application.Quit", Log);

        Do("tap QuitManager OffPopup");
        // On a non-Android platform Escape leaves the popup closed.
        Application.platform = RuntimePlatform.OSXEditor;
        try { Do("key Escape"); } finally { Application.platform = RuntimePlatform.Android; }
        Assert.False(popup.enabled);
    }

    [Fact]
    public void CrossPromotionStartsAndPrivacyButtonFollowsTheRegion()
    {
        Load("Title");
        Assert.Contains("CrossPromotion: ad queued", Log);
        Assert.Contains("CrossPromotion: privacy window at start", Log);
        Assert.Contains("CrossPromotion: showAds True", Log);
        // With no region set, the launch logs the queued ad, the privacy window and showAds, and
        // no privacy button is shown.
        Assert.Null(Find("PrivacyButton"));
        Do("tap SceneManager OpenURL https://example.org/terms");
        Assert.Contains("OpenURL: https://example.org/terms", Log);

        System.Environment.SetEnvironmentVariable("PERCENT_REGION", "EU");
        // In a new run with the region set to EU, the privacy button exists and opens the window.
        Restart();
        Load("Title");
        Do("tap PrivacyButton showPrivacy");
        // Dropping carriage returns lets the newline check work with either line ending, and the
        // newline separates this line from the "at start" one.
        Assert.Contains("CrossPromotion: privacy window\n", Log.Replace("\r", ""));
    }

    [Fact]
    public void AdsButtonSpriteFollowsShowAds()
    {
        Load("Title");
        var image = Find("AdsButton").GetComponent<Image>();
        Assert.Equal("title_ads", image.sprite.name);
        DataManager.Data.ShowAds = false;
        // One frame is enough for the sprite to follow ShowAds; the no-ads sprite is 158 wide.
        EngineHost.Frame();
        Assert.Equal("title_noads", image.sprite.name);
        Assert.Equal(158, image.rectTransform.sizeDelta.x);
    }
}
