/*
 * Runs a play session. A ball is loaded into the cannon, and Settle turns each ball that comes to
 * rest into a circle whose health grows with CircleCount, while combos add score. Danger mode
 * slows time, adds drag, and starts camera coroutines that zoom in and follow the ball;
 * EndDangerMode undoes all of it. GameOver saves through DataManager and then either opens the
 * continue panel once or moves to the leaderboard scene. Continue, after a rewarded video,
 * destroys about half the circles and reloads. AfterAnimation starts play and restores score,
 * timer and circles from the save when Data.isInGame is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// SwitchTopBoardPhrase increments before it reads, so with two or more phrases the first one
    /// shown is index 1.
    /// </summary>
    int topBoardIndex = 0;
    [SerializeField]
    public float GameTimer = 10;
    private float PowerMultiplier = 1;
    [SerializeField]
    string[] topBoardPhrase;
    [SerializeField]
    int CircleHealthMultiplier = 5;

    /// <summary>
    /// Awake sets the singleton; any later instance destroys its own GameObject.
    /// </summary>
    public static GameManager Instance;

    public int Score = 1;
    /// <summary>
    /// Settle uses this as the health factor and ReloadBall shows it as the damage label. The first
    /// circle gets 1 * 5 = 5 health, and then the count becomes 2.
    /// </summary>
    public int CircleCount = 1;
    int BallCount = 1;
    /// <summary>
    /// Settle resets this to 1, and each ScorePopIncrease adds one after scoring.
    /// </summary>
    public int combo = 1;

    [SerializeField]
    TextMeshProUGUI TextTimer;
    [SerializeField]
    GameObject CanvasGameOver;
    [SerializeField]
    public float BallFireSpeed;
    public bool IsOnFire = false;
    public bool IsReloaded = false;

    private Vector3 CameraOriginPosition;

    [SerializeField]
    public Slider PowerSlider;
    [SerializeField]
    public GameObject TriggerBottom;
    [SerializeField]
    public GameObject TriggerInBox;

    [SerializeField]
    GameObject BallSpawnLocation;

    [SerializeField]
    GameObject BallPrefab;
    [SerializeField]
    public GameObject BalleParent;
    [SerializeField]
    GameObject CirclePrefab;
    [SerializeField]
    GameObject CircleParent;

    [SerializeField]
    GameObject GoldPrefab;
    [SerializeField]
    GameObject GoldParent;

    [SerializeField]
    GameObject CannonObject;

    [SerializeField]
    TextMeshProUGUI BestScoreText;
    [SerializeField]
    TextMeshProUGUI ScoreText;
    [SerializeField]
    TextMeshProUGUI StageText;

    [SerializeField]
    TextMeshProUGUI DamageText;
    [SerializeField]
    SpriteRenderer DamageSprite;

    [SerializeField]
    GameObject ParticleSoloColorPrefab;

    [SerializeField]
    public GameObject ScoreParent;
    [SerializeField]
    GameObject ScoreTextPrefab;
    [SerializeField]
    GameObject ParticleRainbowPrefab;
    [SerializeField]
    public GameObject ParticleParent;
    [SerializeField]
    SpriteRenderer sweat;

    [SerializeField]
    GameObject CanvasAds;

    private IEnumerator CoroutineZoomIn;
    private IEnumerator CoroutineZoomOut;
    private IEnumerator CoroutineCameraFollowBall;
    private IEnumerator CoroutineCameraUnFollowBall;

    /// <summary>
    /// Set when the continue panel opens. GameOver reads it to choose between the panel and the
    /// leaderboard.
    /// </summary>
    public bool isContinue;


    private GameObject ball;
    private GameObject gold;
    private bool isDangerModeOn = false;

    /// <summary>
    /// Grows only through SetMaxCount and never shrinks. GetGradientColor divides by it once it is
    /// above 25.
    /// </summary>
    public int MaxCount = 0;

    [SerializeField]
    GameObject CanvasTutorial;

    public bool isPlayerLoaded = false;
    private bool DataLoaded;

    [SerializeField]
    private GameObject CanvasTimer;
    [SerializeField]
    private GameObject CanvasTopBoard;
    [SerializeField]
    private TextMeshProUGUI TextTopBoard;
    private bool isGameOver;
    
    /// <summary>
    /// Used for the Android back-key pause toggle in Update.
    /// </summary>
    [SerializeField] private SceneManager sceneManager;

    private IEnumerator SliderMovementCoroutine;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

    }
 
   public void ShowTutorial()
    {
        CanvasTutorial.SetActive(true);
    }

    public void SetMaxCount(int num)
    {
        if (num > MaxCount)
        {
            MaxCount = num;
        }
    }

    /// <summary>
    /// Returns a red-to-yellow shade in which green falls as count rises. Up to MaxCount 25 it
    /// drops 10/255 per count, so count 5 gives 1 - 50/255. Above 25 it is 1 - count/MaxCount, so
    /// count 30 with MaxCount 60 gives 0.5.
    /// </summary>
    public Color GetGradientColor(int count)
    {
        if (MaxCount <= 25)
        {
            return new Color(1, 1 - ((float)count * 10) / 255, 0);
        }
        return new Color(1, 1 - (float)count / MaxCount, 0);

    }
    /// <summary>
    /// Tints the burst through its main module and nests it under ParticleParent.
    /// </summary>
    public void CreateParticleSoloColor(Vector3 position, Color color, float sizeMultiplier = 1)
    {
        var particle = Instantiate(ParticleSoloColorPrefab);
        particle.transform.position = position;
        particle.transform.localScale *= sizeMultiplier;
        var main = particle.GetComponent<ParticleSystem>().main;
        main.startColor = color;
        particle.transform.parent = ParticleParent.transform;
    }

    public void CreateScoreText(Vector3 position, string score, Color color, float sizeMultiplier = 1)
    {
        // Any multiplier below 1, including zero and negatives, becomes 1, so a popup never goes
        // below the base scale of 0.1.
        if (sizeMultiplier * 0.2 < 0.2f)
        {
            sizeMultiplier = 1;
        }
        var particle = Instantiate(ScoreTextPrefab);
        particle.transform.position = position;
        particle.transform.localScale *= sizeMultiplier * 0.1f;
        // Child 0 holds the score label. Child 1 holds the combo label, which is only enabled when
        // combo is at least 2.
        particle.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "+" + score;
        if (combo >= 2)
        {
            particle.transform.GetChild(1).GetComponent<TextMeshProUGUI>().enabled = true;
            particle.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = combo + "combo";
        }
        particle.transform.parent = ScoreParent.transform;
    }

    public void CreateParticleRainbow(Vector3 position)
    {
        var particle = Instantiate(ParticleRainbowPrefab);
        particle.transform.position = position;
        particle.transform.parent = ParticleParent.transform;
    }



    /// <summary>
    /// Called when a ball comes to rest. It spawns a circle at the ball with health CircleCount *
    /// CircleHealthMultiplier, so the third circle gets 3 * 5 = 15. It then advances CircleCount,
    /// leaves danger mode, and clears the firing flag and the combo.
    /// </summary>
    public void Settle(Ball ball)
    {
        // 여기에서 정산
        // 원을 생성한다

        GameObject circle = Instantiate(CirclePrefab, CircleParent.transform);
        circle.GetComponent<Circle>().SetBall(ball);
        circle.GetComponent<Circle>().SetHealth(CircleCount * CircleHealthMultiplier);
        circle.GetComponent<Circle>().CheckCount();
        circle.GetComponent<Circle>().SetColor(Color.red);
        // 위치설정
        circle.transform.position = ball.transform.position;
        circle.transform.parent = CircleParent.transform;
        // Circles are named by the index they were created with.
        circle.name = CircleCount + "";


        CircleCount++;
        
        EndDangerMode();
        SetWholeColor();


        SetIsOnFire(false);
        combo = 1;


    }

    public void SetWholeColor()
    {
        Circle[] circles = FindObjectsOfType<Circle>();
        
        foreach (Circle circle in circles)
        {
        }
    }

    public void ShowDamage()
    {
        DamageText.enabled = true;
        DamageSprite.enabled = true;
    }
    
    public void HideDamage()
    {
        DamageText.enabled = false;
        DamageSprite.enabled = false;
    }

    /// <summary>
    /// Data.ShowTutorial acts as a "shown" flag, so the tutorial opens only on the first reload
    /// ever. The new ball is parented to the cannon and placed at the spawn point.
    /// </summary>
    public void ReloadBall()
    {
        if(!DataManager.Data.ShowTutorial)
        {
            ShowTutorial();
            DataManager.Data.ShowTutorial = true;
        }
        ball = Instantiate(BallPrefab);
        ball.transform.parent = CannonObject.transform;
        ball.transform.localRotation = Quaternion.Euler(Vector3.zero);
        ball.transform.position = BallSpawnLocation.transform.position;
        ball.name = "Ball";
        // 공에 맞게 데미지 수치를 조작한다 
        ball.GetComponent<Animator>().Play("BallCreate");
        // Both triggers stay off until SetTriggerOn turns them back on.
        Instance.TriggerBottom.GetComponent<BoxCollider2D>().enabled = false;
        Instance.TriggerInBox.GetComponent<BoxCollider2D>().enabled = false;
        ShowDamage();
        // The damage label shows the CircleCount that the next Settle will use.
        DamageText.text = CircleCount + "";
        BallCount++;
        IsReloaded = true;
    }

    public void CreateGold()
    {
        gold = Instantiate(GoldPrefab);
        gold.transform.parent = GoldParent.transform;
        gold.transform.localRotation = Quaternion.Euler(Vector3.zero);
        gold.transform.position = BallSpawnLocation.transform.position;
        gold.name = "Gold";
    }


    public void SetIsOnFire(bool val)
    {
        IsOnFire = val;
    }

    public void SetIsReloaded(bool val)
    {
        IsReloaded = val;
    }
    
    public void BeforeGameOverAnimation()
    {
        CreateParticleRainbow(ball.transform.position);
        // When the continue panel opens, time stays at this rate until Continue's EndDangerMode
        // sets it back to 1.
        Time.timeScale = 0.1f;
    }

    /// <summary>
    /// Saves with isInGame false, so the next launch does not resume this board.
    /// </summary>
    public void RemoveSavaData()
    {
        DataManager.SaveData(this, FindObjectsOfType<Circle>(), false);
    }

    /// <summary>
    /// Counts the play and saves with isInGame false before the death effect. The first game over
    /// opens the continue panel and sets isContinue. Any later one restores normal time and leaves
    /// for the leaderboard after one second.
    /// </summary>
    public void GameOver()
    {
        DataManager.Data.PlayCount++;
        FindObjectOfType<SoundManager>().PlaySoundDie();
        DataManager.SaveData(this, FindObjectsOfType<Circle>(), false);
        BeforeGameOverAnimation();
        ClearTransForm(BalleParent.transform);
        if (isContinue == false)
        {
            CanvasGameOver.SetActive(true);
            CanvasGameOver.GetComponentInChildren<Animator>().Play("PanelOpen");
            isContinue = true;
            
        }
        else
        {
            Time.timeScale = 1f;
            // Invoke finds the method by its string name, so renaming InvokeFunction stops this
            // call without a compile error.
            Invoke("InvokeFunction", 1f);
        }
    }

    void InvokeFunction()
    {
        FindObjectOfType<SceneManager>().GoLeaderBoardScene();
    }

    /// <summary>
    /// Stops the countdown and hands a callback to the ad manager. Only that callback, when it
    /// runs, hides the panel, removes about half the circles, reloads a ball and saves with
    /// isInGame true.
    /// </summary>
    public void Continue()
    {

        Debug.Log(DataManager.Data.isInGame);
        FindObjectOfType<CountDownTimer>().StopCountDown();
        MoPubAdManager.Instance.ShowRewardedVideo(delegate
        {
            CanvasGameOver.SetActive(false);
            DataManager.Data.isInGame = false;
            FindObjectOfType<SoundManager>().PlaySoundIntro();
            ThanosCircles();
            ReloadBall();
            EndDangerMode();
            DataManager.SaveData(this, FindObjectsOfType<Circle>(), true);
            return;
        });
    }

    /// <summary>
    /// Chooses the same random half as ThanosCircles, but calls SetCount1 on each chosen circle
    /// instead of destroying it.
    /// </summary>
    public void ThanosCircles2()
    {
        Circle[] circles = FindObjectsOfType<Circle>();
        Circle[] random = new Circle[(int)Mathf.Ceil(circles.Length / 2f)];

        if (circles.Length == 0)
        {


        }
        else
        {

            for (int i = 0; i < Mathf.Ceil(circles.Length / 2f); i++)
            {
                int r = Random.Range(i, circles.Length);

                random[i] = circles[r];

                circles[r] = circles[i];
                circles[i] = random[i];
                Debug.Log("add:" + random[i].transform.name);
            }
            Debug.Log("랜덤개수 " + Mathf.Ceil(circles.Length / 2f));
            Debug.Log(random.Length);
            foreach (Circle c in random)
            {
                Debug.Log(c.gameObject.name);
                c.SetCount1();
            }
        }
    }
    /// <summary>
    /// Picks ceil(n/2) distinct circles with a partial Fisher–Yates shuffle: step i swaps a random
    /// index from i to n-1 into slot i, so 5 circles give 3 picks. Each pick has CountScore cleared
    /// before it is destroyed. With no circles it does nothing.
    /// </summary>
    public void ThanosCircles()
    {
        Circle[] circles = FindObjectsOfType<Circle>();
        Circle[] random = new Circle[(int)Mathf.Ceil(circles.Length / 2f)];

        if (circles.Length == 0)
        {


        }
        else
        {

            for (int i = 0; i < Mathf.Ceil(circles.Length / 2f); i++)
            {
                // The integer Random.Range excludes its upper bound, so r stays within i to n-1.
                int r = Random.Range(i, circles.Length);

                random[i] = circles[r];

                circles[r] = circles[i];
                circles[i] = random[i];
                Debug.Log("add:" + random[i].transform.name);
            }
            Debug.Log("랜덤개수 " + Mathf.Ceil(circles.Length / 2f));
            Debug.Log(random.Length);
            foreach (Circle c in random)
            {
                Debug.Log(c.gameObject.name);
                c.CountScore = false;
                c.Destroy();
            }
        }
    }

    
    /// <summary>
    /// Clears the firing flags, shows the score, loads a ball and leaves danger mode.
    /// AfterAnimation calls it before any restore.
    /// </summary>
    public void SetStart()
    {
        IsOnFire = false;
        IsReloaded = false;
        ScoreText.text = Score + "\nScore";
        ReloadBall();
        EndDangerMode();
    }

    
    void Start()
    {
        
        // Records the home position that CameraUnFollowBall returns to. DataManager.Data must
        // already be loaded for the next line.
        CameraOriginPosition = Camera.main.transform.position;
        BestScoreText.text = "TOP " + DataManager.Data.MaxScore;
    }

    /// <summary>
    /// The restore runs after SetStart, so the damage label is written again with the restored
    /// CircleCount, replacing the value ReloadBall set.
    /// </summary>
    public void AfterAnimation()
    {
        SetStart();
        if (DataManager.Data.isInGame)
        {
            Debug.Log("Scroe:" + DataManager.Data.Score);
            isContinue = DataManager.Data.isContinue;
            GameTimer = DataManager.Data.Timer;
            Score = DataManager.Data.Score;
            ScoreText.text = Score + "\nScore";
            CircleCount = DataManager.Data.CircleCount;
            LoadSaveGame(DataManager.Data.Circles);
            DamageText.text = CircleCount + "";


        }

        ShowTopBoard();
        DataLoaded = true;
    }

    /// <summary>
    /// Moves the text left 1.5 units per frame. Once its local x reaches -1270 it swaps the phrase
    /// and jumps 2500 units right. It loops until the coroutine is stopped.
    /// </summary>
    public IEnumerator MoveTopText()
    {
        SwitchTopBoardPhrase();
        Debug.Log(TextTopBoard.transform.localPosition.x);
        while (true)       // move typed chars in the center the way off the screen to the left side
        {

            TextTopBoard.transform.Translate(Vector3.left * 1.5f);

            // when the leftest symbol of typed text is on the left side of canvas camera view
            if (TextTopBoard.transform.localPosition.x <= -1270)
            {
                // reset position
                SwitchTopBoardPhrase();
                TextTopBoard.transform.Translate(Vector3.right * 2500f);
            }
            yield return null;
        }
    }

    public void SwitchTopBoardPhrase()
    {
        topBoardIndex++;
        // Wraps to 0 past the end, so at least one phrase must be assigned.
        if (topBoardIndex >= topBoardPhrase.Length) topBoardIndex = 0;
        TextTopBoard.text = topBoardPhrase[topBoardIndex];
    }

    /// <summary>
    /// Rebuilds each saved circle with its color and uses its saved count as health. FindDistance
    /// and SearchCount are set before ActivateCircle, and then position, scale and label rotation
    /// are restored.
    /// </summary>
    private void LoadSaveGame(List<Data.CircleData> circles)
    {
        foreach (Data.CircleData circle in circles)
        {
            GameObject cir = Instantiate(CirclePrefab, CircleParent.transform);
            cir.GetComponent<Circle>().SetColor(circle.color);
            cir.GetComponent<Circle>().SetHealth(circle.Count);
            cir.GetComponent<Circle>().CheckCount();
            cir.GetComponent<Circle>().FindDistance = true;
            cir.GetComponent<Circle>().SearchCount = 40;
            cir.GetComponent<Circle>().ActivateCircle();

            cir.transform.position = circle.Position;
            cir.transform.localScale = circle.Scale;
            cir.transform.GetComponentInChildren<TextMeshProUGUI>().transform.localRotation = circle.Rotation;
            cir.transform.parent = CircleParent.transform;
            EndDangerMode();
        }
    }

    public void ShowTimer()
    {
        CanvasTimer.GetComponent<Canvas>().enabled = true;
    }

    public void ShowTopBoard()
    {
        CanvasTopBoard.GetComponent<Canvas>().enabled = true;
        // Started by its string name, so StopCoroutine with the same name can stop it.
        StartCoroutine("MoveTopText");
    }

    /// <summary>
    /// On Android the back key toggles pause unless the game-over panel is showing. The stage label
    /// copies Score every frame.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (!CanvasGameOver.activeSelf)
            {
                FindObjectOfType<SoundManager>().PlaySoundClickUI();
                sceneManager.TogglePause();
            }
        }
        StageText.text = Score + "";
    }

    void ClearTransForm(Transform transform)
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Direction of the power slider, switched between +1 and -1 at its ends.
    /// </summary>
    int movement = 1;



    public void ScoreIncrease(int score)
    {

        Score += score;
        ScoreText.text = Score + "\nScore";
    }

    public void ScorePopIncrease()
    {
        Score += GetComboScore();
        ScoreText.text = Score + "\nScore";
        combo++;

    }

    public int GetComboScore()
    {
        return combo * 5;
    }



    /// <summary>
    /// Keeps one enumerator, so a restart after StopSlider resumes the same loop instead of
    /// building a new one.
    /// </summary>
    public void MoveSlider()
    {
        if (SliderMovementCoroutine == null)
        {
            SliderMovementCoroutine = SliderMovement();
        }
        StartCoroutine(SliderMovementCoroutine);
    }

    public void StopSlider()
    {
        if (SliderMovementCoroutine != null)
        {
            StopCoroutine(SliderMovementCoroutine);
        }
        PowerSlider.value = 0.333f;
    }

    public IEnumerator SliderMovement()
    {
        while (true)
        {
            // The direction flips only when the value is exactly 0 or 1. A 0-to-1 Slider clamps to
            // its ends, so it lands on them. At time scale 1 each frame moves 0.03, about 34
            // frames from end to end.
            if (PowerSlider.value == 0 || PowerSlider.value == 1)
            {
                movement *= -1;

            }

            PowerSlider.value += movement * Time.timeScale * 0.03f;
            yield return null;
        }
    }

    /// <summary>
    /// Power now comes from ArrowManager. The older method maps the slider onto 0.5–2, so 0.333
    /// gives about 1.0.
    /// </summary>
    public float GetPowerMultiplier()
    {
        return FindObjectOfType<ArrowManager>().GetPower();
    }

    public float GetPowerMultiplierold()
    {
        return Mathf.Lerp(0.5f, 2, PowerSlider.value);
    }

    public void CheckSliderMove(Toggle toggle)
    {

        if (toggle.isOn)
        {
            MoveSlider();
        }
        else
        {
            StopSlider();
        }
    }

    /// <summary>
    /// Does nothing while SceneManager.Pause is set. Otherwise it slows time to 0.3, raises ball
    /// drag to 3.5, zooms in and follows the ball.
    /// </summary>
    public void StartDangerMode()
    {
        if (!SceneManager.Pause)
        {

            sweat.enabled = true;


            Time.timeScale = 0.3f;
            if (ball != null)
            {
                ball.GetComponent<Rigidbody2D>().drag = 3.5f;
            }
            StartCoroutine("CameraZoomIn");
            StartFollowBall();
        }
        

    }

    /// <summary>
    /// Also skipped while paused. It restores time scale 1 and drag 2 and stops the zoom-in. It
    /// zooms out only when the view is smaller than the 5 that CameraZoomOut ends on, then sends
    /// the camera home.
    /// </summary>
    public void EndDangerMode()
    {
        if (!SceneManager.Pause)
        {
            sweat.enabled = false;
            Time.timeScale = 1;
            if (ball != null)
            {
                ball.GetComponent<Rigidbody2D>().drag = 2f;
            }

            StopCoroutine("CameraZoomIn");

            if (Camera.main.orthographicSize < 5)
            {
                StartCoroutine("CameraZoomOut");
            }

            EndFollowBall();
        }
        
    }

    /// <summary>
    /// Each of these pairs stops the opposite coroutine first, so following and returning never
    /// move the camera in the same frame.
    /// </summary>
    public void StartFollowBall()
    {
        StopCoroutine("CameraUnFollowBall");
        StartCoroutine("CameraFollowBall");
    }

    public void EndFollowBall()
    {
        StopCoroutine("CameraFollowBall");
        StartCoroutine("CameraUnFollowBall");
    }

    /// <summary>
    /// Shrinks the view by 0.1 per frame until it drops below 3.2.
    /// </summary>
    private IEnumerator CameraZoomIn()
    {
        while (Camera.main.orthographicSize >= 3.2f)
        {
            Camera.main.orthographicSize -= 0.1f;
            yield return null;
        }
    }

    /// <summary>
    /// Grows by 0.12 per frame and then snaps to exactly 5, because the steps overshoot.
    /// </summary>
    private IEnumerator CameraZoomOut()
    {
        while (Camera.main.orthographicSize <= 5)
        {
            Camera.main.orthographicSize += 0.12f;
            yield return null;
        }
        Camera.main.orthographicSize = 5;
    }

    float step1 = 0;

    /// <summary>
    /// step1 grows by 2 per second of scaled time, and MoveTowards moves the camera at most step1
    /// per frame, so the chase speeds up the longer it lasts. The camera keeps z at -10 and x is
    /// clamped to ±1.066.
    /// </summary>
    private IEnumerator CameraFollowBall()
    {
        step1 = 0;
        Vector3 BallStartPosition = ball.transform.position;
        BallStartPosition.z = -10;
        while (true)
        {

            if (ball.gameObject != null)
            {

                step1 += Time.deltaTime * 2;

                BallStartPosition = ball.transform.position;
                BallStartPosition.z = -10;
                Vector3 newPosition = Vector3.MoveTowards(Camera.main.transform.position, BallStartPosition, step1);
                newPosition.x = Mathf.Clamp(newPosition.x, -1.066f, 1.066f);
                Camera.main.transform.position = newPosition;
            }
            yield return null;
        }
    }
    float step2 = 0;
    /// <summary>
    /// Moves back toward CameraOriginPosition with the same growing step until it is within 0.01,
    /// then snaps to it exactly.
    /// </summary>
    private IEnumerator CameraUnFollowBall()
    {
        step2 = 0;
        while ((Camera.main.transform.position - CameraOriginPosition).magnitude > 0.01f)
        {
            if (ball.gameObject != null)
            {
                Vector3 BallStartPosition = ball.transform.position;
                BallStartPosition.z = -10;
            }
            // The way back to the origin needs no ball, so it goes on when the ball is gone.
            step2 += Time.deltaTime * 2;
            Vector3 newPosition = Vector3.MoveTowards(Camera.main.transform.position, CameraOriginPosition, step2);
            newPosition.x = Mathf.Clamp(newPosition.x, -1.066f, 1.066f);
            Camera.main.transform.position = newPosition;
            yield return null;
        }
        Camera.main.transform.position = CameraOriginPosition;
    }

    /// <summary>
    /// Turns back on the triggers that ReloadBall disabled.
    /// </summary>
    public void SetTriggerOn()
    {
        TriggerBottom.GetComponent<BoxCollider2D>().enabled = true;
        TriggerInBox.GetComponent<BoxCollider2D>().enabled = true;
    }



}
