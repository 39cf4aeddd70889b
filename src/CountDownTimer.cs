/*
 * Counts down six seconds and forces the normal time scale while running. It shows 5 down to 1
 * with a tick sound on each change, then plays the GameOver animation at zero.
 */
using TMPro;
using UnityEngine;

public class CountDownTimer : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private TextMeshProUGUI TextCountdown;
    [SerializeField] private GameObject OneMore;

    bool StartCountdown;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        timer = 6;
        StartCountdown = true;
    }

    /// <summary>
    /// Resets only the time; it does not restart a countdown that has already stopped.
    /// </summary>
    public void ResetTimer()
    {
        timer = 6;
    }

    public void StopCountDown()
    {
        StartCountdown = false;
    }

    void Update()
    {
        if (StartCountdown)
        {
            Time.timeScale = 1;
            timer -= Time.deltaTime;
            // The first second holds "5". After that, floor(timer + 1) changes at each whole
            // second, for example 3.9 shows 4.
            if (timer >= 5)
            {
                TextCountdown.text = "5";
            }
            else if (TextCountdown.text != Mathf.Floor(timer + 1).ToString())
            {
                FindObjectOfType<SoundManager>().PlaySoundCountdown();
                TextCountdown.text = Mathf.Floor(timer + 1).ToString();
            }
            if (timer <= 0)
            {
                HideOneMore();
                StartCountdown = false;
                TextCountdown.text = "0";

            }
        }
    }

    void HideOneMore()
    {
        animator.Play("GameOver");
    }
}
