using UnityEngine;

public class iapReciver : MonoBehaviour
{
    public void Purchase(string id)
    {

        
        Debug.Log("Buy:" + id);
        CanvasCover.Instance.EnableCanvas();
        IapManager.Instance.BuyProductID(id);
        
    }

    public void RestorePurchase()
	{
        IapManager.Instance.MakeAndroidRestore();
	}

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
