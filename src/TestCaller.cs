/*
 * Shows ads on start; its public method opens the privacy window.
 */
using Percent;
using UnityEngine;

public class TestCaller : MonoBehaviour
{
    void Start()
    {
        CrossPromotion.showAds(true);
    }

    public void showGDPRWindow()
    {
        CrossPromotion.showPrivacyWindow(false);
    }
}
