/*
 * Login and purchase front for one store platform, built on ChinesePlatformBase. Start resets the
 * login flag and schedules a login one second later. Results arrive as text in onLoginResult,
 * which stores the UID and session ID and raises the events ChineseNetworksManager listens to.
 * Purchase callbacks relay their argument to listeners, and GetUserID answers from LocalStorage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class KuaiYongPlatform : ChinesePlatformBase
{
    static Dictionary<string, int> dj;
	
    public bool isDebug = true;
    /// <summary>
    /// Backs Instance; each Awake overwrites it, so the most recent KuaiYongPlatform wins.
    /// </summary>
    static KuaiYongPlatform instance;

    public event Action<string, string> getSessionIDSuccededEvent;
    public event Action<string, string, int> connectionSuccededEvent;
    public event Action connectionFailed;
    public event Action<string> purchaseSucceded;
    public event Action<string> purchaseFailed;
    public event Action<string> purchaseCancelled;
	
    public static KuaiYongPlatform Instance
    {
        get { return instance; }
    }
    void Awake()
    {
        instance = this;

        if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            return;
    }

    void Start()
    {
        IsUserLogin = false;
        InitSDK(name, str_appID, str_AppKey, isDebug);
        // Invoke finds a method by name on this instance, so the static Login is reached through
        // the instance method LoginPlatform. Renaming LoginPlatform breaks this call.
        Invoke("LoginPlatform", 1);
    }
	
    public static void InitSDK(string gameObjectName, string appid, string appkey, bool isDebug)
    {
	
    }
    public static void Logout()
    {
       // Only clears the flag, and it needs an instance to exist because it goes through the
       // static field.
       instance.IsUserLogin = false;
    }
    public void LoginPlatform()
    {
       Login();
    }
    public static void Login()
    {
    }
 
    #region Callbacks
    void onSetUIDAndSessionID(string UidAndSessionID)
    {
        Debug.Log("UidAndSessionID:" + UidAndSessionID);
        // Expects "uid;session"; a message without ';' throws on the second index.
        string[] uidAndSessionID = UidAndSessionID.Split(';');
        str_UID = uidAndSessionID[0];
        str_SessionID = uidAndSessionID[1];

    }


    public string GetUserID()
    {
        // str_UID is overwritten with the stored ZqId, so afterwards the field holds the
        // LocalStorage account ID rather than the UID from the last login message.
        str_UID = LocalStorage.ZqId;
        return str_UID;
    }
    public string GetSesionID()
    {
        return str_SessionID;
    }
    public static void ShowToolBar()
    {
    }
    public static void HideToolBar()
    {
    }

    public static void Pay(string serial, string productIdentifier, string productName, string productDescrip, int price, int quantity)
    {
        Debug.Log("Pay:" + productIdentifier);
    }

    void onLoginResult(string result)
    {

        // Fields 1 and 2 are read before the code is checked, so even a failure message needs
        // three fields, e.g. "1;;", or the index throws.
        string[] splitData = result.Split(new char[] { ';' });
        string code = splitData[0];
        str_UID = splitData[1];
        str_SessionID = splitData[2];

        Debug.Log("onLoginResult: " + code + " " + str_UID + " " + str_SessionID);

        switch (code)
        {
            case "0":
                IsUserLogin = true;
                if (getSessionIDSuccededEvent != null)
                {
                    // The second value sent is the session ID, which ChineseNetworksManager passes
                    // to its user ID lookup as the token.
                    getSessionIDSuccededEvent(str_UID, str_SessionID);
                }
                break;
            case "1":
                if (connectionFailed != null)
                {
                    connectionFailed();
                }
                break;
            case "2":
                if (connectionFailed != null)
                {
                    connectionFailed();
                }
                break;
        }
    }

    void onExistGame(string code)
    {
        Debug.Log("onExistGame: " + code);
        // Quits whatever code arrives.
        Application.Quit();
    }

    void onDeletePurchaseOrder(string serial)
    {
        Debug.Log("onDeletePurchaseOrder: " + serial);
    }

    void OnPurchaseSuccessBySerial(string serial) 
    {
        Debug.Log("IAP Product OnPurchaseSuccessBySerial ");
    }

    void OnPurchaseCancelled(string serialproductIdentifier)
    {
        if (purchaseCancelled != null)
        {
            purchaseCancelled(serialproductIdentifier);
        }
        Debug.Log("IAP Product purchase cancelled: ");
    }
    void OnPurchaseFailed(string serialproductIdentifier)
    {
        if (purchaseFailed != null)
        {
            purchaseFailed(serialproductIdentifier);
        }
        Debug.Log("IAP Product purchase failed: ");
    }
    void OnPurchaseSuccedded(string serialproductIdentifier)
    {
        if (purchaseSucceded != null)
        {
            purchaseSucceded(serialproductIdentifier);
        }

        // The count given to the base RepeatGetCoinCount is 2 here.
        RepeatGetCoinCount(2);
        Debug.Log("IAP Product purchase succedded: ");
    }
    void OnPurchaseSucceddedSerial(string Serial)
    {
        Debug.Log("IAP Product purchase succedded: ");
    }
    #endregion
}
