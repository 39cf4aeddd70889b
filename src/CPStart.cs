using Percent;
using UnityEngine;

public class CPStart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        CrossPromotion.addShowAdsToQueue();
        CrossPromotion.showPrivacyWindow(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
