using UnityEngine;

public class IntestitialAds : MonoBehaviour
{
    void Start()
    {
        DataManager.Data.TitleSceneCount++;
        DataManager.SaveData();
        Debug.Log(DataManager.Data.TitleSceneCount);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
