/*
 * Each frame, this picks one of two title sprites for a UI image, and a matching size, from the
 * saved ShowAds flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsButtonManager : MonoBehaviour
{

    [SerializeField] Image spriteNoAds;
    [SerializeField] Sprite title_NoAds;
    [SerializeField] Sprite title_Ads;



    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Because the flag is read on every frame, the image follows any change to ShowAds without
        // needing an event.
        if (!DataManager.Data.ShowAds)
        {
            spriteNoAds.sprite = title_NoAds;
            spriteNoAds.rectTransform.sizeDelta = new Vector2(158, 113);
        }
        else
        {
            spriteNoAds.sprite = title_Ads;
            spriteNoAds.rectTransform.sizeDelta = new Vector2(95, 96);
      
        }
    }
}
