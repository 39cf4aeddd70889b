using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OneMoreButtonManager : MonoBehaviour
{
    [SerializeField] private Image spriteNoAds;
    [SerializeField] private Sprite img_NoAds;
    [SerializeField] private Sprite img_Ads;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so the icon follows changes to ShowAds without an explicit refresh.
        if(!DataManager.Data.ShowAds)
        {
            this.spriteNoAds.sprite = img_NoAds;
        }
        else
        {
            this.spriteNoAds.sprite = img_Ads;
        }
    }
}
