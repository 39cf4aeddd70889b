/*
 * Shows the current score and the saved best score once, when the object starts.
 */
using UnityEngine;
using TMPro;

public class LeaderBoardManager : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI currentScore;
    [SerializeField] TextMeshProUGUI bestScore;

    void Start()
    {
        // Joining with an empty string turns each score into its text form.
        currentScore.text = "" + DataManager.CurrentScore;
        bestScore.text = "" + DataManager.Data.MaxScore;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
