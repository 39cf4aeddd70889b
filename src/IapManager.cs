using System.Collections;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Percent;
using Percent.Event;

public class IapManager : MonoBehaviour, IStoreListener
{
    private bool checkReceipt;
    private PercentTracker percentTracker;
    
    private string receiptUrl = System.Environment.GetEnvironmentVariable("RECEIPT_URL") ?? "https://api.receipts.example/v3/receipt/validation";
    private string receiptDevUrl = System.Environment.GetEnvironmentVariable("RECEIPT_DEV_URL") ?? "https://adev.receipts.example/v3/receipt/validation";
    private string gameID = "";
    private string uuid = "0000";


    #region Interface helpers.

    [Header("etc")]
    public string inapp_removeads;
    static IStoreController m_StoreController;          // The Unity Purchasing system.
    static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    static IapManager sInstance;
    const string PUBLICKEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    
    public System.Action loadingBlockOn;
    public System.Action loadingBlockOff;

    public static IapManager Instance{
        get => sInstance;
        private set {}
	}

    private bool isBuy;


    void Awake()
    {
        
        if (sInstance == null)
        {
            percentTracker = GetComponent<PercentTracker>();
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);                            // 인스턴스는 파괴하지않고 유지
        }
        else
        {
            Destroy(this.gameObject);                           // 중복으로 생성되는 인스턴스는 파괴
        }
	}

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            Debug.Log("init return");
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(inapp_removeads, ProductType.NonConsumable, new IDs{
                { inapp_removeads, GooglePlay.Name }
			});
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(PUBLICKEY);
        
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : "+ (m_StoreController != null));
        Debug.Log("m_StoreExtensionProvider : "+ (m_StoreExtensionProvider != null));
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(string productId)
    {
        gameID = Config.GAME_ID.ToString();
        if (UUIDLoader.hasUUID())
        {
            uuid = UUIDLoader.tryGetUUID();
        }

        checkReceipt = true;

        if(loadingBlockOn != null)
		{
            loadingBlockOn();
        }

        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                isBuy = true;
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                if(loadingBlockOff != null)
                {
                    loadingBlockOff();
                }

                isBuy = false;
                CanvasCover.Instance.DisableCanvas();
                // ... report the product look-up failure situation
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            CanvasCover.Instance.DisableCanvas();
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            isBuy = false;
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
        }
    }

    public void MakeAndroidRestore()
	{
        
        RestoreCheck();


        try
        {
            UnityPurchasing.ClearTransactionLog();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void RestorePurchases()
    {

        
        checkReceipt = false;

        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

                if (result)
                {
                    
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");

                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff();
                    }
                }
                else
                {
                    
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");

                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff();
                    }
                }
            });
        }
        else
        {
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void RestoreCheck()
    {
        checkReceipt = false;
        
        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        StartCoroutine(RestoreCheckDirection());
    }

    IEnumerator RestoreCheckDirection()
    {
        yield return new WaitForSeconds(1.0f);

        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
    }
    #endregion // Interface helpers.

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
        isBuy = false;
        CanvasCover.Instance.DisableCanvas();
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (checkReceipt)
        {
            StartCoroutine(sendPostReceipt(args));
        }
        else
        {
            handlePurchaseSuccess(args);
        }
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        CanvasCover.Instance.DisableCanvas();
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed:" + failureReason));
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
        isBuy = false;
    }

    void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");

        var os = "android";
        var payload = buildAndroidPayload(args);
        Debug.Log("receipt payload : " + payload);

        gameID = Config.GAME_ID.ToString();
        if (UUIDLoader.hasUUID())
        {
            uuid = UUIDLoader.tryGetUUID();
        }

        WWWForm form = new WWWForm();

        form.AddField("os", os);
        form.AddField("gameId", gameID);
        form.AddField("uuid", uuid);
        form.AddField("payload", payload);

        var url = receiptUrl;
        if (Debug.isDebugBuild)
        {
            url = receiptDevUrl;
        }

        var w = new WWW(url, form);

        var timer = 0f;
        while(!w.isDone)
        {
            if (timer > 10f)
            {
                Debug.Log("Receipt request time expired");
                handlePurchaseSuccess(args);
                w.Dispose();
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }
        
        yield return w;

        if (w.text.Equals("false"))
        {
            w.Dispose();
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
            yield break;
        }

        if (w.text.Equals("true"))
        {
            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            handlePurchaseSuccess(args);
        }
        else
        {
            Debug.Log("Receipt validation No Response.");
            handlePurchaseSuccess(args);
        }

        w.Dispose();
    }

    void JsEval(ref string json)
    {
        for (int i = 0; i < json.Length; i++)
        {
            if (string.Equals("\\", json[i].ToString()))
            {
                json = json.Remove(i, 1);
            }
        }
    }

    string buildAndroidPayload(PurchaseEventArgs args)
    {
        StringBuilder contentBuilder = new StringBuilder();
        contentBuilder.Append("{");
        contentBuilder.Append("\"packageName\"");
        contentBuilder.Append(":");
        contentBuilder.Append("\"");
        contentBuilder.Append(Application.identifier);
        contentBuilder.Append("\"");
        contentBuilder.Append(",");

        contentBuilder.Append("\"productId\"");
        contentBuilder.Append(":");
        contentBuilder.Append("\"");
        contentBuilder.Append(args.purchasedProduct.definition.id);
        contentBuilder.Append("\"");
        contentBuilder.Append(",");

        contentBuilder.Append("\"token\"");
        contentBuilder.Append(":");
        contentBuilder.Append("\"");

        var payload = JSONObject.Parse(args.purchasedProduct.receipt).GetString("Payload");
        JsEval(ref payload);
        var json = JSONObject.Parse(payload).GetString("json");
        JsEval(ref json);
        var _maybe = JSONObject.Parse(json).GetString("purchaseToken");
        contentBuilder.Append(_maybe);

        contentBuilder.Append("\"");
        contentBuilder.Append("}");
       
        return contentBuilder.ToString();
    }

    void handlePurchaseSuccess(PurchaseEventArgs args)
    {
        var purchaseSuccess = true;

        CanvasCover.Instance.DisableCanvas();

        if (string.Equals(args.purchasedProduct.definition.id, inapp_removeads, System.StringComparison.Ordinal))
        {
            Debug.Log(args);
            if(isBuy)
            {
                DataManager.RemoveAds();
                DataManager.SaveData();
                Appsflyer.Instance.SendMessage_AppsFlyer("buy", "PurchaseCount");
                Appsflyer.Instance.SendMessage_AppsFlyer("buy", "NOADS");
            }
        }
        else if (!string.Equals(args.purchasedProduct.definition.id, inapp_removeads, System.StringComparison.Ordinal))
        {
            purchaseSuccess = false;
            Debug.Log("PURCHASE FAILED");
        }


        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }

        if (purchaseSuccess)
        {
            if (isBuy && percentTracker != null)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
            }

            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }

        isBuy = false;
    }

    #endregion
}
