/*
 * Public handlers for moving between the Title, Game and LeaderBoard scenes, for leaderboard
 * access, pause, sound and data. Banner visibility and interstitials are requested from
 * MoPubAdManager before each scene load, and that manager outlives the load. Start runs in each
 * scene that has this component: it resets pause state each time and loads saved data once per
 * process through a static flag.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Percent;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can read it; Start resets it to false in every scene.
    /// </summary>
    public static bool Pause;
    [SerializeField] private GameManager gameManager;
    private static bool isDataLoad = false;

    [SerializeField]
    private Animator animator;

    [SerializeField] GameObject CanvasOption;

    private string leaderBoardId = "YOUR_LEADERBOARD_ID";

    public void RankButtonClick()
    {
        // The cover stays up until authentication or the score report finishes, and every outcome
        // removes it.
        CanvasCover.Instance.EnableCanvas();

        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool isSuccess) =>
        {
            if (isSuccess)
            {
                // The saved best score is reported first, and the leaderboard opens only if that
                // report succeeds.
                Social.ReportScore(DataManager.Data.MaxScore, leaderBoardId, success =>
                {
                    if (success)
                    {
                        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderBoardId);
                        CanvasCover.Instance.DisableCanvas();
                    }
                    else
                    {
                        CanvasCover.Instance.DisableCanvas();
                    }
                });
            }
            else
            {
                CanvasCover.Instance.DisableCanvas();
            }
        });
    }

    public void RemoveAds()
    {
        DataManager.RemoveAds();
    }

    void AuthenticatedHandler(bool isSuccess)
    {
    }

    public void SaveData()
    {
        DataManager.SaveData();
    }

    public void PlayerLoaded() {
        GameManager.Instance.isPlayerLoaded = true;
    }

    public void PlayGameOverSound() {
        FindObjectOfType<SoundManager>().PlaySoundDie();
    }

    public void PlayIntroSound() {
        FindObjectOfType<SoundManager>().PlaySoundIntro();
    }

    public void EnableAnimator() {
        animator.enabled = true;
    }

    public void PlayTitleGameStartAnimation()
    {
        Debug.Log("hi");
        GetComponent<Animator>().Play("GameStart");
    }

    public void GoTitleScene() {
        MoPubAdManager.Instance.HideBanner();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
    }

    public void GoLeaderBoardScene() {
        MoPubAdManager.Instance.HideBanner();
        if (DataManager.Data.ShowAds) {
            // These analytics events are sent whenever ads are on, even if ShowInterstitialAd then
            // shows nothing.
            Appsflyer.Instance.SendMessage_AppsFlyer("ADS", "Watch_IS");
            Appsflyer.Instance.SendMessage_AppsFlyer("ADS", "Watch_AD");
            MoPubAdManager.Instance.ShowInterstitialAd();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("LeaderBoard");
    }

    public void GoGameScene() {
        // The banner request comes before the scene load.
        if (DataManager.Data.ShowAds){
            MoPubAdManager.Instance.ShowBanner();
        }
        else{
            MoPubAdManager.Instance.HideBanner();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

    public void ANDOpenURL(string url) {
        Application.OpenURL(url);
    }

    public void IOSOpenURL(string url) {
    }

    public void OpenURL(string url) {
        Application.OpenURL(url);
    }

    public void EnableCanvas(GameObject canvas) {
        canvas.SetActive(true);
    }
    public void DisableCanvas(GameObject canvas) {
        canvas.SetActive(false);
    }

	public void TogglePause() {
        Debug.Log(Pause);
        // The time scale and option canvas are set from the old value, and the flag is flipped
        // afterwards.
        if (Pause) {
            Time.timeScale = 1;
            CanvasOption.SetActive(false);
        } else {
            Time.timeScale = 0;
            CanvasOption.SetActive(true);
        }
        Pause = !Pause;
    }
    public void StopTime(){
        Time.timeScale = 0;
    }

    public void StartTime() {
        Time.timeScale = 1;
    }

    void Start() {
        Pause = false;
        Time.timeScale = 1;
        // isDataLoad is static, so data loads only on the first Start in the process; later scenes
        // reuse DataManager.Data.
        if (!isDataLoad) {
            isDataLoad = true;
            DataManager.LoadData();
            // The first-launch flag is cleared in memory and the fraud event is sent once.
            if (DataManager.Data.isFirstLaunch) {
                DataManager.Data.isFirstLaunch = false;
                Appsflyer.Instance.SendMessage_AppsFlyer("Fraud", "GameStart");
            }
        }
    }

    public void AfterGameStartAnimation() {
        gameManager.AfterAnimation();
    }
}
