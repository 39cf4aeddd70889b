/*
 * Drives the whole game through the Play base class. Each test may first seed saved data, then
 * calls StartGame and steers play with text commands to Do: wait seconds, drag between two screen
 * points, tap a method on a named object, or press a key. Single frames are stepped with
 * EngineHost.Frame. Assertions read objects by name, live components through All, the saved data,
 * console lines in Log, and engine statics such as Time.timeScale, the main camera and the loaded
 * scene.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// The text of the TextMeshProUGUI on the named object is read directly. A missing object or
    /// component fails the test with a null reference rather than an assertion.
    /// </summary>
    static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void IntroLoadsTheBallShowsTutorialOnceAndCyclesTheTopBoard()
    {
        Save(d => d.MaxScore = 7);
        var game = StartGame();
        Assert.Equal("Cannon", TheBall.transform.parent.name);
        Assert.True(game.isPlayerLoaded);
        Assert.NotNull(Find("CanvasTutorial"));
        Assert.True(DataManager.Data.ShowTutorial);
        Assert.Equal("TOP 7", Text("BestScoreText"));
        Assert.True(Find("CanvasTopBoard").GetComponent<Canvas>().enabled);
        string first = Text("TextTopBoard");
        // After 18 seconds the top-board text only has to differ from its first value, which
        // checks the cycling without knowing the entries.
        Do("wait 18");
        Assert.NotEqual(first, Text("TextTopBoard"));
    }

    [Fact]
    public void DragDownAimsAndFiresWithClampedPowerAndShortOrUpwardDragsFireNothing()
    {
        StartGame();
        var line = Find("Line").GetComponent<LineManager>();
        line.SetLine(new Vector3(1, 2, 0));
        EngineHost.Frame();
        // The aim point is Focus's position plus the offset given to SetLine, taken relative to
        // Cannon. The line's second point must equal it while aiming and differ from it after
        // ReleaseLine.
        Vector3 set = Find("Focus").transform.position + new Vector3(1, 2, 0) - Find("Cannon").transform.position;
        Assert.Equal(set, line.GetComponent<LineRenderer>().positions[1]);
        line.ReleaseLine();
        EngineHost.Frame();
        Assert.NotEqual(set, line.GetComponent<LineRenderer>().positions[1]);

        // Both drags start at (540, 600). Going to y 560 is a 40-pixel drag, and going to y 800
        // drags the other way; neither may give the ball any velocity.
        Do("drag 540 600 540 560");
        Do("drag 540 600 540 800");
        Assert.Equal(Vector2.zero, TheBall.GetComponent<Rigidbody2D>().velocity);

        Do("drag 540 600 700 100");
        var velocity = TheBall.GetComponent<Rigidbody2D>().velocity;
        // The expected speed is 600 × 240 × 0.00625 × 0.02 = 18, checked to one decimal place.
        // Dragging right with falling y must launch the ball left and up.
        Assert.Equal(600 * 240 * 0.00625f * 0.02f, velocity.magnitude, 1);
        Assert.True(velocity.x < 0 && velocity.y > 0);
        Assert.True(Find("Cannon").transform.rotation.eulerAngles.z > 10);
        Assert.Equal("Balls", TheBall.transform.parent.name);
    }

    [Fact]
    public void FiredBallSettlesIntoACircleTouchingTheWallAndTheNextBallLoads()
    {
        var game = StartGame();
        Fire(0, 200);
        Assert.Equal(15, TheBall.GetComponent<Rigidbody2D>().velocity.y, 1);
        Do("wait 6");
        var circle = All<Circle>().Single();
        // Taking localScale.x as the diameter, centre y plus half of it is the circle's top edge.
        // That edge must sit at 4.8.
        Assert.Equal(4.8f, circle.transform.position.y + circle.transform.localScale.x * 0.5f, 1);
        Assert.Equal(5, circle.GetCount());
        Assert.Equal(2, game.Score);
        Assert.Equal(2, game.CircleCount);
        Assert.Equal("Cannon", TheBall.transform.parent.name);
        Assert.True(Saved().isInGame);
        Assert.Single(Saved().Circles);
    }

    [Fact]
    public void HitLowersTheCountPopsAtZeroAndPopsInOneShotScoreACombo()
    {
        SaveGame(10, 3, SavedCircle(0, 1, 1, 3), SavedCircle(0, 2.45f, 2, 3), SavedCircle(-1.6f, -1, 1.5f, 9));
        var game = StartGame();
        Fire(0, 150);
        Do("wait 1");
        var left = All<Circle>();
        Assert.Equal(2, left.Length);
        // Starting from the seeded 10, a single shot must leave two circles and a score of 15,
        // shown as "+5".
        Assert.Equal(15, game.Score);
        Assert.Equal("+5", Text("Score"));
        Assert.Contains("Sound: circle_pop", Log);

        // CountDown is called directly on the remaining count-3 circle. It must raise the score
        // from 15 to 25 and show a "2combo" label; once play settles, the combo is back to 1.
        left.First(c => c.GetCount() == 3).CountDown();
        Assert.Equal(25, game.Score);
        Assert.Contains(All<ScoreText>(), s => s.transform.GetChild(1).GetComponent<TextMeshProUGUI>() is var t && t.enabled && t.text == "2combo");
        Do("wait 6");
        Assert.Equal(1, game.combo);
    }

    [Fact]
    public void FallingThroughDangerSlowsTimeAndZoomsUntilTheBallSettles()
    {
        StartGame();
        Fire(0, 200);
        Throw(0, -2.3f, 0, -0.3f);
        Do("wait 0.3");
        // 0.3 s after the Throw, time must run at 0.3, the Sweat sprite must show and the camera
        // must be zoomed below size 5. All three must return to normal once the ball has settled
        // into a circle.
        Assert.Equal(0.3f, Time.timeScale);
        Assert.True(Find("Sweat").GetComponent<SpriteRenderer>().enabled);
        Assert.True(Camera.main.orthographicSize < 5);
        Do("wait 8");
        Assert.Single(All<Circle>());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.False(Find("Sweat").GetComponent<SpriteRenderer>().enabled);
    }

    /// <summary>
    /// Shared by the game-over tests. After a shot, the Throw sends the ball downward so that 0.15
    /// s later the game is over.
    /// </summary>
    void FallToTheBottom()
    {
        Fire(0, 200);
        Throw(0, -2.8f, 0, -4);
        Do("wait 0.15");
    }

    [Fact]
    public void GameOverCountsDownFromFiveAndGoesToTheLeaderBoard()
    {
        StartGame();
        FallToTheBottom();
        Assert.Contains("Sound: die", Log);
        Assert.Equal(1, Saved().PlayCount);
        Assert.Equal("onemore_ads", Find("OneMoreButton").GetComponent<Image>().sprite.name);
        Assert.Equal("5", Text("TextCountdown"));
        // Three seconds take the countdown from 5 to 3, and three more take it to 0 with five
        // countdown sounds in all. Just over a second later the LeaderBoard scene must be loaded.
        Do("wait 3");
        Assert.Equal("3", Text("TextCountdown"));
        Do("wait 3");
        Assert.Equal("0", Text("TextCountdown"));
        Assert.Equal(5, Regex.Matches(Log, "Sound: countdown").Count);
        Do("wait 1.1");
        Assert.Equal("LeaderBoard", EngineHost.Scene);
    }

    [Fact]
    public void ContinueAfterTheRewardRemovesHalfTheCirclesWithoutScoreAndASecondGameOverEnds()
    {
        SaveGame(10, 3, SavedCircle(-1.6f, 0, 1.5f, 9), SavedCircle(1.6f, 0, 1.5f, 9), SavedCircle(1.6f, 3, 1.5f, 9));
        var game = StartGame();
        FallToTheBottom();
        // The continue must leave one of the three seeded circles, keep the score at 10 and put a
        // ball back in the cannon.
        Do("tap GameManager Continue");
        Do("wait 0.1");
        Assert.Null(Find("CanvasGameOver"));
        Assert.Single(All<Circle>());
        Assert.Equal(10, game.Score);
        Assert.Equal("Cannon", TheBall.transform.parent.name);
        Assert.True(Saved().isInGame);
        Assert.Equal(1, Saved().ContinueCount);
        Assert.Contains("Appsflyer: ADS/Watch_RV", Log);

        // A second fall after a continue must skip the game-over canvas and go straight to
        // LeaderBoard.
        FallToTheBottom();
        Assert.Null(Find("CanvasGameOver"));
        Do("wait 1.1");
        Assert.Equal("LeaderBoard", EngineHost.Scene);
    }

    [Fact]
    public void ContinueWithNoVideoShowsTheFallbackAndWithAdsRemovedContinuesAtOnce()
    {
        // With ADS_NO_FILL set, Continue shows NoAdsButton for about two seconds and keeps the
        // game-over canvas. With ShowAds turned off, Continue closes that canvas at once.
        System.Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
        StartGame();
        FallToTheBottom();
        Do("tap GameManager Continue");
        Assert.NotNull(Find("NoAdsButton"));
        Assert.NotNull(Find("CanvasGameOver"));
        Do("wait 2.1");
        Assert.Null(Find("NoAdsButton"));

        DataManager.Data.ShowAds = false;
        Do("tap GameManager Continue");
        Assert.Null(Find("CanvasGameOver"));
    }

    [Fact]
    public void BackKeyAndTogglePauseStopAndResumeTime()
    {
        StartGame();
        Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(SceneManager.Pause);
        Assert.NotNull(Find("CanvasOption"));
        Do("tap SceneManager TogglePause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(SceneManager.Pause);
        Assert.Null(Find("CanvasOption"));
    }

    [Fact]
    public void BallThroughGoldAddsOneGold()
    {
        StartGame();
        Do("tap GameManager CreateGold");
        Fire(0, 200);
        Do("wait 0.1");
        Assert.Equal(1, DataManager.Data.Gold);
        Assert.Empty(All<Gold>());

        // An aimed shot: the ball overlaps the gold when it is fired, and takes it.
        Do("wait 6");
        Do("tap GameManager CreateGold");
        Fire(160, 200);
        Do("wait 0.1");
        Assert.Equal(2, DataManager.Data.Gold);
        Assert.Empty(All<Gold>());
    }

    [Fact]
    public void RestartResumesTheSavedCirclesScoreAndCircleCount()
    {
        StartGame();
        Fire(0, 200);
        Do("wait 6");
        var before = All<Circle>().Single();
        (Vector3 position, float scale, Color color) = (before.transform.position, before.transform.localScale.x, before.color);

        // Restart must bring back the settled circle with the same count, position, scale and
        // colour, together with the score and circle count of 2.
        Restart();
        var game = StartGame();
        var after = All<Circle>().Single();
        Assert.Equal(5, after.GetCount());
        Assert.Equal(position, after.transform.position);
        Assert.Equal(scale, after.transform.localScale.x);
        Assert.Equal(color, after.color);
        Assert.Equal(2, game.Score);
        Assert.Equal("2\nScore", Text("ScoreText"));
        Assert.Equal(2, game.CircleCount);
    }

    [Fact]
    public void PowerSliderSwingsBetweenEndsWhileTheToggleIsOn()
    {
        var game = StartGame();
        Do("tap GameManager CheckSliderMove PowerToggle");
        float min = 1, max = 0;
        for (int i = 0; i < 100; i++)
        {
            EngineHost.Frame();
            // Clamp here tracks the extremes. Clamp(v, -1, min) is the smaller of v and min for
            // any v above -1, and Clamp(v, max, 2) is the larger of v and max for any v below 2.
            // Starting from min 1 and max 0, the first frame sets both, and over 100 frames the
            // slider must reach exactly 0 and 1.
            min = Mathf.Clamp(game.PowerSlider.value, -1, min);
            max = Mathf.Clamp(game.PowerSlider.value, max, 2);
        }
        Assert.Equal(0, min);
        Assert.Equal(1, max);
        Do("tap GameManager CheckSliderMove PowerToggle");
        Do("wait 0.5");
        // Half a second after the toggle is turned off, the value must be 0.333 to three decimal
        // places.
        Assert.Equal(0.333f, game.PowerSlider.value, 3);
    }
}
