/*
 * Android bridge to one store platform's Java plugin class. Start creates the class, initializes
 * it with this GameObject's name and the configured keys, and begins a login. The plugin answers
 * through the Callbacks region, which parses its text, keeps the UID, session and token, and
 * raises the public events. Pay depends on a successful login, because it sends the stored UID and
 * token.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HuaweiPlatform : ChinesePlatformBase
{
    static Dictionary<string, int> di;
    public event Action<string, string> getSessionIDSuccededEvent;
    public event Action<string, string, int> connectionSuccededEvent;
    public event Action connectionFailed;
    public event Action<string> purchaseSucceded;
    public event Action<string> purchaseFailed;
    public event Action<string> purchaseCancelled;

    /// <summary>
    /// Set by the first Awake only; a second HuaweiPlatform does not replace it.
    /// </summary>
    public static HuaweiPlatform Instance { get; private set; }
    public string str_NotifyUrl = "http://203.0.113.10/backend/services/classes/huawei/HuaweiPayNotifi.php";

    public string str_userid = "YOUR_MERCHANT_ID";
    public string str_rsa_private = "YOUR_RSA_PRIVATE_KEY";
    public string str_rsa_public = "YOUR_RSA_PUBLIC_KEY";
    /// <summary>
    /// Stays null until Start, so InitSdk, Login and ToPay called earlier only log and return.
    /// </summary>
    static AndroidJavaClass huaweiPlugins = null;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {

        huaweiPlugins = new AndroidJavaClass("com.soltato.ss.huawei.HuaweiPlugin");
        IsUserLogin = false;

        // The plugin addresses its replies to the callback methods of the GameObject with this
        // name; "0" is the screen orientation argument.
        InitSdk(name, str_appID, str_AppKey, str_userid, str_rsa_private, str_rsa_public, "0");
        Login();
    }
    /// <summary>
    /// 初始化 调用本工程
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="appkey"></param>
    /// <param name="screenOrien"></param>
    public static void InitSdk(string unityCallBackGameObject, string appId, string appkey, string userId, string rsa_private, string rsa_public, string screenOrien)
    {
        if (huaweiPlugins == null)
        {
            Debug.Log("huaweiPlugins is null");
            return;
        }
        huaweiPlugins.CallStatic("InitSDK", unityCallBackGameObject, appId, appkey, userId, rsa_private, rsa_public, screenOrien);
    }
    public static void Login()
    {
        Debug.Log("call Login");
        if (huaweiPlugins == null)
        {
            Debug.Log("huaweiPlugins is null");
            return;
        }
        huaweiPlugins.CallStatic("Login");
    }
    public static void Pay(string productID, string productSubj, string productDescrip, float amountMoney)
    {
        // Reads the notify URL, UID and token from Instance, so it needs the singleton and a prior
        // login that stored them.
        HuaweiPlatform huaweiPlatform = HuaweiPlatform.Instance;

        ToPay(productID, productSubj, productDescrip, amountMoney, huaweiPlatform.str_NotifyUrl, huaweiPlatform.str_UID, huaweiPlatform.str_token);
    }
    private static void ToPay(string productID, string productSubj, string productDescrip, float amountMoney, string notifyUrl, string userName, string token)
    {
        if (huaweiPlugins == null)
        {
            Debug.Log("huaweiPlugins is null");
            return;
        }
        // The float becomes text by concatenation, e.g. 6f gives "6" and 0.5f gives "0.5". The
        // plugin's argument order puts the amount second, before subject and description.
        huaweiPlugins.CallStatic("Pay", productID, amountMoney + string.Empty, productSubj, productDescrip, notifyUrl, userName, token);
    }
    public static void DestroyResource()
    {
        // Teardown goes through the shared base-class plugin class, and only when that has been
        // assigned.
        if (ChinesePlatformBase.androidPlugins != null)
        {
            ChinesePlatformBase.androidPlugins.CallStatic("destroySDK");
        }
    }

    #region Callbacks
    void onLoginResult(string data)
    {
        Debug.Log("onLoginResult" + data);
        // Expects "code;uid;session;token". For "0;123;abc;xyz", the UID is 123, the session abc
        // and the token xyz, and getSessionIDSuccededEvent receives 123 and xyz. A success message
        // with fewer than four fields throws. Codes 1 and 2 both raise connectionFailed; any other
        // code changes nothing.
        string[] splitedData = data.Split(';');

        switch (splitedData[0])
        {
            case "0":
                str_UID = splitedData[1];
                str_SessionID = splitedData[2];
                str_token = splitedData[3];
                IsUserLogin = true;
                if (getSessionIDSuccededEvent != null)
                {
                    getSessionIDSuccededEvent(str_UID, str_token);
                }
                break;
            // 登陆失败
            case "1":
                if (connectionFailed != null)
                {
                    connectionFailed();
                }
                break;
            // 登陆取消
            case "2":
                if (connectionFailed != null)
                {
                    connectionFailed();
                }
                break;
        }
    }

    void OnApplicationPause(bool isPause)
    {
        // Every return to the foreground raises purchaseCancelled, whether or not a payment was
        // open. The fixed text "OnPurchaseCancelled" takes the place of a product ID.
        if (!isPause)
        {
            OnPurchaseCancelled("OnPurchaseCancelled");
        }
    }
    void OnPurchaseCancelled(string productID)
    {
        if (purchaseCancelled != null)
        {
            purchaseCancelled(productID);
        }
        Debug.Log("IAP Product purchase cancelled: ");
    }
    void OnPurchaseFailed(string productID)
    {
        if (purchaseFailed != null)
        {
            purchaseFailed(productID);
        }
        Debug.Log("IAP Product purchase failed: ");
    }
    void OnPurchaseSuccedded(string productID)
    {
        if (purchaseSucceded != null)
        {
            purchaseSucceded(productID);
        }

        // Listeners hear of the purchase before the base RepeatGetCoinCount runs with 5.
        RepeatGetCoinCount(5);
        Debug.Log("IAP Product purchase succedded: ");
    }
    #endregion

    void OnApplicationQuit()
    {
        // Quitting the application releases the plugin through DestroyResource.
        DestroyResource();
    }
}
