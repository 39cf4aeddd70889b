using UnityEngine;

/// <summary>
/// Shows a button and hides it once its timer runs past two seconds.
/// </summary>
public class NoAdsCanvas : MonoBehaviour
{
    public GameObject CanvasGameOver;
    public GameObject button;
    private bool StartCountdown;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Countdown()
    {
        // Restarting at zero gives the button two more seconds before Update hides it.
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Once past two, the timer stops growing.
        if (timer > 2)
        {
            button.SetActive(false);
        }
        else
        {
            timer += Time.deltaTime;
        }
    }
}
