/*
 * Shows the button only when CrossPromotion.isNOTEURegion() returns false; clicking it opens the
 * privacy window.
 */
using Percent;
using UnityEngine;

public class PrivacyButton : MonoBehaviour
{
    void Start()
    {
        this.gameObject.SetActive(!CrossPromotion.isNOTEURegion());    
    }

    public void showPrivacy()
    {
        CrossPromotion.showPrivacyWindow(false);        
    }
}
