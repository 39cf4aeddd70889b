/*
 * Handles a quit popup. On Android, Escape toggles the popup Canvas on and off. The R key shows it
 * on any platform. isShowPopup is changed only by the Escape handler, so ShowPopup, OffPopup and
 * the R key leave it as it was.
 */
using UnityEngine;

public class QuitManager : MonoBehaviour
{
    [SerializeField] private Canvas Popup;
    
    bool isShowPopup = false;
    
    [SerializeField] private SoundManager soundManager;

    private void LateUpdate()
    {
        // The back key is read only on Android, once a frame, as key presses are.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!isShowPopup)
                {
                    // The click sound plays only when the popup opens; closing it with Escape
                    // makes no sound.
                    soundManager.PlaySoundClickUI();
                    ShowPopup();
                    isShowPopup = true;
                }
                else
                {
                    OffPopup();
                    isShowPopup = false;
                }
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            soundManager.PlaySoundClickUI();
            ShowPopup();
        }
    }

    public void ShowPopup()
    {
        Popup.enabled = true;
    }

    public void OffPopup()
    {
        Popup.enabled = false;
    }

    public void Quit()
    {
        // Application.Quit does nothing when run inside the Unity editor.
        Application.Quit();
    }
}
