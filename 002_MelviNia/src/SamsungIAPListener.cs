/*
 * Keeps one persistent listener that logs every Samsung in-app purchase event. Awake lets the
 * first instance survive scene loads and create the SamsungIAP instance, while later instances
 * destroy their objects. OnEnable and OnDisable add and remove its handlers on the agent's static
 * events, and Update with OnApplicationPause counts connections.
 */
using UnityEngine;

public class SamsungIAPListener : MonoBehaviour
{
    //singleton
    private static bool _instanceFound = false;
    /// <summary>
    /// Gates the logging in every handler; it starts true, and nothing in this class changes it.
    /// </summary>
    private bool _debug = true;
    /// <summary>
    /// Cleared on resume so that the next Update counts a new connection.
    /// </summary>
    private bool hasBeenConnectedBefore = false;
    /// <summary>
    /// Counts the first frame plus one per resume: starting gives 1, and a pause and resume make it
    /// 2.
    /// </summary>
    private int numberConnections = 0;

    void Awake()
    {
        // The flag is static and is never reset here, so only the first instance ever created is
        // kept, even after it is destroyed.
        if (_instanceFound)
        {
            // Destroys the whole GameObject, not only this component, so any other components on a
            // duplicate go too.
            Destroy(this.gameObject);
        }
        else
        {
            _instanceFound = true;
            DontDestroyOnLoad(this);

            // Only the surviving instance requests SamsungIAP.Instance.
            SamsungIAP.Instance();
        }
    }
    
    void Update()
    {
        if (!hasBeenConnectedBefore)
        {
            // Set before counting so the increment happens once per connection, not every frame.
            hasBeenConnectedBefore = true;
            numberConnections++;
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Only a resume (pause false) clears the flag; pausing leaves it set.
        if (!pause && hasBeenConnectedBefore)
        {
            hasBeenConnectedBefore = false;
        }
    }

    private void OnEnable()
    {
        // Static events hold references to their handlers; the matching removals in OnDisable stop
        // a disabled or destroyed listener from being called.
        SamsungIAPAgent.OnBillingSupported += OnBillingSupported;
        SamsungIAPAgent.OnSubscriptionSupported += OnSubscriptionSupported;
        SamsungIAPAgent.OnItemDataReady += OnItemDataReady;
        SamsungIAPAgent.OnOwnedItemReported += OnOwnedItemReported;

        SamsungIAPAgent.OnPurchaseCompleted += OnPurchaseCompleted;
        SamsungIAPAgent.OnPurchaseFailed += OnPurchaseFailed;
        SamsungIAPAgent.OnPurchaseCancelled += OnPurchaseCancelled;
        SamsungIAPAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
        SamsungIAPAgent.OnPurchaseCancelledByStore += OnPurchaseCancelledByStore;
        SamsungIAPAgent.OnReceiptPosted += OnReceiptPosted;
        SamsungIAPAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;
    }

    private void OnDisable()
    {
        SamsungIAPAgent.OnBillingSupported -= OnBillingSupported;
        SamsungIAPAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
        SamsungIAPAgent.OnItemDataReady -= OnItemDataReady;
        SamsungIAPAgent.OnOwnedItemReported -= OnOwnedItemReported;

        SamsungIAPAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
        SamsungIAPAgent.OnPurchaseFailed -= OnPurchaseFailed;
        SamsungIAPAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
        SamsungIAPAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
        SamsungIAPAgent.OnPurchaseCancelledByStore -= OnPurchaseCancelledByStore;
        SamsungIAPAgent.OnReceiptPosted -= OnReceiptPosted;
        SamsungIAPAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
    }

    private void OnBillingSupported(bool supported, string response)
    {
        // Each handler only logs, prefixed with the class name, and none changes state.
        if (_debug) Debug.Log(GetType().ToString() + " - OnBillingSupported: supported -> " + supported.ToString() + ", response -> " + response);
    }

    private void OnSubscriptionSupported(bool supported, string response)
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnSubscriptionSupported: supported -> " + supported.ToString() + ", response -> " + response);

    }

    private void OnItemDataReady()
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnItemDataReady() Fired.");
    }

    private void OnOwnedItemReported(string sku)
    {
        if(_debug)Debug.Log(GetType().ToString() + " - OnOwnedItemReported(" + sku + ") Fired.");
    }

    private void OnPurchaseCompleted(SamsungIAPReceipt receipt)
    {
        // Writes every receipt field to the log when _debug is true, including the purchase token
        // and the original JSON.
        if (_debug) Debug.Log(GetType().ToString() + " - OnPurchaseCompleted Fired. { \n" +
                                                 "sku -> " + receipt.sku + ", \n" +
                                                 "purchaseTime -> " + receipt.purchaseTime.ToString() + ", \n" +
                                                 "orderId -> " + receipt.orderId + ", \n" +
                                                 "purchaseToken -> " + receipt.purchaseToken + ", \n" +
                                                 "purchaseState -> " + receipt.purchaseState + ", \n" +
                                                 "packageName -> " + receipt.packageName + ", \n" +
                                                 "originalJson -> " + receipt.originalJson + ", \n" +
                                                 "developerPayload -> " + receipt.developerPayload + " }"
                                                 );
    }

    private void OnPurchaseFailed(string sku, string err)
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err);
    }

    private void OnPurchaseCancelled(string sku)
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnPurchaseCancelled Fired. sku -> " + sku);
    }

    private void OnItemAlreadyOwned(string sku)
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnItemAlreadyOwned(" + sku + ") Fired.");
    }

    private void OnPurchaseCancelledByStore(string sku)
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnPurchaseCancelledByStore: sku -> " + sku);
    }

    private void OnReceiptPosted(string response)
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnReceiptPosted Fired. Server Response: " + response);
    }

    private void OnFailedToPostReceipt(string err)
    {
        if (_debug) Debug.Log(GetType().ToString() + " - OnFailedToPostReceipt Fired. Err: " + err);
    }
}
