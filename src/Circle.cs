/*
 * Sizes a new circle to fit its space by binary search. FixedUpdate applies the middle of a radius
 * interval as scale, trigger callbacks record whether that size touches anything, and LateUpdate
 * narrows the interval, for 40 steps. The circle then hides the ball it replaced, shows itself,
 * scores and saves, grows from zero to the found radius, and turns its collider solid before
 * GameManager reloads the ball. After that, each ball hit lowers Count until the circle pops.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Circle : MonoBehaviour, ICircle, IPropEntity
{
    private GameManager gameManager;
    private Ball ball;
    public bool CountScore = true;
    public int Score;
    /// <summary>
    /// Hits left before the circle pops. SetHealth sets it together with Score, which stays fixed
    /// as the top of the color gradient.
    /// </summary>
    [SerializeField] private int Count = 5;

    private float upperBound = 3;
    [SerializeField] private TextMeshProUGUI Text;
    private float ScaleRadius;
    public bool FindDistance;
    bool IsSettled = false;
    bool hasCollision;
    float lowerBound = 0;
    public int SearchCount;

    [SerializeField]
    private Color[] Colors;
    public Color color { get; set; }

    float localRadius;

    public void SetHealth(int i)
    {
        Count = i;
        Score = i;
    }
    public void SetBall(Ball ball)
    {
        // The ball must be set before the search ends, because FixedUpdate then calls
        // ball.Destroy.
        this.ball = ball;
        ball.Disable();
    }
    public void SetColor(Color color)
    {
        this.color = color;
        SetColor();
    }

    private void SetGradientColor()
    {
        gameManager.SetMaxCount(Score);
        SetColor(gameManager.GetGradientColor(Count));
    }



    private void FixedUpdate()
    {
        // Color is refreshed every physics step from the remaining Count relative to Score.
        SetGradientColor();
        //检查圆圈大小，直到和四周碰撞器接触后跳出 
        if (SearchCount < 40)
        {
            // Midpoint of the current interval; the first step tries 1.5 within [0, 3].
            ScaleRadius = (lowerBound + upperBound) / 2;
            transform.localScale = new Vector3(ScaleRadius, ScaleRadius, 1);

        }
        else
        {
            if (!FindDistance)
            {
                // Setting FindDistance ensures the reveal, score and save run only once.
                FindDistance = true;
                ball.Destroy();
                ActivateCircle();
                // The integer Random.Range gives a text tilt from -12 to 11 degrees.
                GetComponentInChildren<TextMeshProUGUI>().transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-12, 12)));
                GameManager.Instance.ScoreIncrease(1);
                DataManager.Data.Score = Score;
                DataManager.SaveData(GameManager.Instance, FindObjectsOfType<Circle>(), true);
                StartCoroutine(SetRadius(ScaleRadius));
            }

        }
    }

    public void ActivateCircle()
    {
        Renderer[] renders = GetComponentsInChildren<SpriteRenderer>();
        Util.EnableSpriteComponents(renders);
        GetComponentInChildren<TextMeshProUGUI>().enabled = true;
    }



    private void LateUpdate()
    {
        //查找半径算法 二分法
        if (SearchCount < 40)
        {
            float lastLowerBound = lowerBound;
            float lastUpperBound = upperBound;
            if (hasCollision)
            {
                // A touch means the trial size is too big, so it becomes the upper bound;
                // otherwise it becomes the lower bound. Example: 1.5 touching gives [0, 1.5], so
                // the next trial is 0.75.
                upperBound = ScaleRadius;
            }
            else
            {
                lowerBound = ScaleRadius;
            }
            // If an update collapses the interval to one value, the previous bounds are restored.
            if (lowerBound == upperBound)
            {
                lowerBound = lastLowerBound;
                upperBound = lastUpperBound;
            }
            // Cleared so the next step counts only contacts at the new trial size.
            hasCollision = false;
            SearchCount++;


        }

    }

    private void FixedUpdate2()
    {
        if (!FindDistance)
        {
            ScaleRadius = ScaleRadius + 0.01f;
            transform.localScale = transform.localScale + transform.localScale * 0.01f;
        }
    }

    float t = 0;
    private IEnumerator SetRadius(float radius)
    {
        FindObjectOfType<SoundManager>().PlaySoundSettle();
        while (t < 1)
        {
            // t grows by three times the frame time, so the growth from zero to the found radius
            // takes about a third of a second.
            t += Time.deltaTime * 3f;
            transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(radius, radius, 1), t);

            yield return null;
        }
        OnCollide();
        GameManager.Instance.ReloadBall();
    }

    private void Shirnk()
    {
        ScaleRadius -= Time.deltaTime;
        transform.localScale = new Vector3(ScaleRadius, ScaleRadius, 1);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // TriggerInBox and TriggerDanger are area markers and do not count as obstacles for the
        // size search.
        if (col.name != "TriggerInBox" && col.name != "TriggerDanger")
        {
            hasCollision = true;
        }

        // Once the search is done, touching anything except LineCollider while growing makes the
        // collider solid at once.
        if (FindDistance)
        {
            if (col.gameObject.name != "LineCollider")
                OnCollide();
        }

    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.name != "TriggerInBox" && col.name != "TriggerDanger")
        {
            hasCollision = true;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {


    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "Ball")
        {
            GetComponent<Animator>().Play("CircleCollision");
            CountDown();

        }
    }


    private void SetColor()
    {
        GetComponentInChildren<SpriteRenderer>().color = color;
        GetComponentInChildren<TextMeshProUGUI>().color = color;
    }

    public void Init()
    {
        CountScore = true;
        gameManager = GameManager.Instance;
    }

    public void Activate()
    {
        Debug.Log("test");
        Renderer[] renders = GetComponents<SpriteRenderer>();
        Util.EnableSpriteComponents(renders);
    }

    public void OnCollision(Collision2D col)
    {
    }

    public void Destroy()
    {
        // Particle and score-text size follow the circle's scale: a scale of 0.6 gives 4.
        GameManager.Instance.CreateParticleSoloColor(transform.position, color, transform.localScale.x * 20 / 3);

        if (CountScore)
        {
            GameManager.Instance.CreateScoreText(transform.position, GameManager.Instance.GetComboScore() + "", color, transform.localScale.x * 20 / 3);
            GameManager.Instance.ScorePopIncrease();
        }

        FindObjectOfType<SoundManager>().PlaySoundCirclePop();
        this.gameObject.SetActive(false);
    }

    public void OnCollide()
    {
        GetComponent<CircleCollider2D>().isTrigger = false;
        IsSettled = true;
    }

    public void CountDown()
    {
        // Count can drop below zero when CircleCount is more than the hits left; any value at or
        // below zero pops the circle.
        Count -= GameManager.Instance.CircleCount;
        CheckCount();
    }

    public int GetCount()
    {
        return Count;
    }

    public void CheckCount()
    {
        if (Count > 0)
        {
            Text.text = Count + "";
        }
        else
        {
            Destroy();
        }

    }

    public void SetCount1()
    {
        Count = 1;
        Text.text = Count + "";
    }

    void Start()
    {
        Init();
    }

}
