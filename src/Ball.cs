/*
 * A fired ball that settles once it has nearly stopped inside the box area, then hands itself to
 * GameManager.Settle. Fire launches it and updates GameManager's fired and reloaded flags.
 * Collisions spawn colored particles and a sound. Moving downward through the danger or bottom
 * trigger starts danger mode or ends the game.
 */
using UnityEngine;

public class Ball : MonoBehaviour, IBall, IPropEntity
{
    [SerializeField] private float StopConditionSpeed = 0.0001f;
    [SerializeField] bool BallColorRandom;
    [SerializeField] Color[] Colors;
    bool IsBounced;
    public Color color { get; set; }
    bool IsInBox;
    bool IsFired;
    bool IsSettled;

    void Start()
    {
        SetColor();
    }
    void Update()
    {
        // Settling is checked only between Fire and the first Settle, and IsSettled makes it
        // happen once. It needs both a speed below StopConditionSpeed and an earlier entry into
        // TriggerInBox.
        if (IsFired && !IsSettled)
        {
            if (CheckBallStop() && IsInBox)
            {
                BallStop();
            }
        }
    }
    private void SetColor()
    {
        if (BallColorRandom)
        {
            // The integer Random.Range excludes its upper bound, so every entry of Colors can be
            // picked; Colors must not be empty.
            color = Colors[Random.Range(0, Colors.Length)];
            GetComponentInChildren<SpriteRenderer>().color = color;
        }
        else
        {
            color = new Color(255, 255, 255, 255);
            GetComponentInChildren<SpriteRenderer>().color = color;
        }
    }

    public void OnCollision(Collision2D col)
    {
        GameManager.Instance.CreateParticleSoloColor(col.contacts[0].point, color, 1);

        FindObjectOfType<SoundManager>().PlaySoundCircleCollision();

        // Hits on anything except the three named walls mark the ball as bounced.
        if (col.gameObject.name != "WallLeft" && col.gameObject.name != "WallRight" && col.gameObject.name != "WallTop")
        {
            IsBounced = true;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        OnCollision(col);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        // OnTriggerStay2D runs every physics step while overlapping, so these calls repeat as long
        // as the ball keeps moving down inside the trigger.
        if (transform.GetComponent<Rigidbody2D>().velocity.y < 0 && col.gameObject.name == "TriggerDanger")
        {
            GameManager.Instance.StartDangerMode();
        }

        if (transform.GetComponent<Rigidbody2D>().velocity.y < 0 && col.gameObject.name == "TriggerBottom")
        {
            GameOver();
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name== "TriggerInBox")
        {
            IsInBox = true; 
        }
    }

    public void Disable()
    {
        GetComponent<CircleCollider2D>().enabled = false;
    }

    public void Destroy()
    {
        this.GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.SetActive(false);
    }

    public void Settle()
    {
        IsSettled = true;
        this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GameManager.Instance.Settle(this);
    }

    public bool CheckBallStop()
    {
        return this.GetComponent<Rigidbody2D>().velocity.magnitude < StopConditionSpeed;
    }
    public void BallStop()
    {
        Settle();
    }

    public void Fire()
    {
        IsFired = true;
        this.transform.parent = GameManager.Instance.BalleParent.transform;
        GetComponent<CircleCollider2D>().enabled = true;
        GameManager.Instance.SetTriggerOn();
        // Launch force is the ball's local up direction times BallFireSpeed times GameManager's
        // power multiplier.
        this.GetComponent<Rigidbody2D>().AddForce(transform.TransformDirection(Vector2.up) * GameManager.Instance.BallFireSpeed * GameManager.Instance.GetPowerMultiplier());
        GameManager.Instance.SetIsOnFire(true);
        // Clearing the reloaded flag stops ArrowManager from aiming or firing until a reload.
        GameManager.Instance.SetIsReloaded(false);
        GameManager.Instance.HideDamage();
    }

    public void GameOver()
    {
        GameManager.Instance.GameOver();
    }
}
