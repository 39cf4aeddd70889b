using UnityEngine;
using UnityEngine.UI;

public class RateUsManager : MonoBehaviour
{
    [SerializeField] private Canvas Popup;
    // Start is called before the first frame update
    void Start()
    {
        // Shows only when the count is exactly 3, so other counts never trigger it here.
        if(DataManager.Data.TitleSceneCount == 3)
        {
            ShowPopup();
        }
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    public void ShowPopup()
    {
        Popup.enabled = true;
    }

    public void OffPopup()
    {
        Popup.enabled = false;
    }
}
