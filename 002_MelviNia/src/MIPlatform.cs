/*
 * Android bridge for one store platform that reuses the base class's shared androidPlugins field.
 * Start points that field at this platform's Java class, initializes it and logs in. onLoginResult
 * turns a successful reply into connectionSuccededEvent with the UID as the account ID, so
 * ChineseNetworksManager makes no session lookup for this platform.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MIPlatform : ChinesePlatformBase
{
    static Dictionary<string, int> dk;
    public event Action<string, string, int> connectionSuccededEvent;
    public event Action connectionFailed;
    public event Action<string> purchaseSucceded;
    public event Action<string> purchaseFailed;
    public event Action<string> purchaseCancelled;

    /// <summary>
    /// Kept by the first Awake only.
    /// </summary>
    public static MIPlatform Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // androidPlugins is static on ChinesePlatformBase, so this assignment replaces any class
        // another platform put there.
        ChinesePlatformBase.androidPlugins = new AndroidJavaClass("com.Mi.Mi.MiPlugin");
        IsUserLogin = false;

        // str_appID must be numeric text; Convert.ToInt32 throws on other text and gives 0 for
        // null.
        InitSdk(name, Convert.ToInt32(str_appID), str_AppKey, 0);
        Login();
    }
    public static void Login()
    {
        // Unlike InitSdk, this has no null check, so calling it before Start throws.
        ChinesePlatformBase.androidPlugins.CallStatic("Login");
    }
    /// <summary>
    /// 初始化 调用本工程
    /// </summary>
    /// <param name="gameId"></param>
    /// <param name="appkey"></param>
    /// <param name="screenOrien"></param>
    public static void InitSdk(string unityCallBackGameObject, int gameId, string appkey, int screenOrien)
    {
        if (ChinesePlatformBase.androidPlugins == null)
        {
            return;
        }
        ChinesePlatformBase.androidPlugins.CallStatic("InitSDK", unityCallBackGameObject, gameId, appkey, screenOrien);
    }
    public static void Pay(string order, string productID, int getCoinCount)
    {
        ChinesePlatformBase.androidPlugins.CallStatic("Pay", order, productID, getCoinCount);
    }
    #region Callbacks
    void onLoginResult(string data)
    {
        Debug.Log("onLoginResult" + data);
        // Expects "code;uid;session". On "0", the UID goes out as both snuid and passID with the
        // MIUI network code. Codes 1 and 2 raise connectionFailed.
        string[] splitedData = data.Split(';');

        switch (splitedData[0])
        {
            case "0":
                str_UID = splitedData[1];
                str_SessionID = splitedData[2];
                IsUserLogin = true;
                if (connectionSuccededEvent != null){
                    connectionSuccededEvent(str_UID, str_UID, (int)SocialNetworksIDs.MIUI);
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

    void OnPurchaseCancelled(string erroCode)
    {
        if (purchaseCancelled != null)
        {
            purchaseCancelled(erroCode);
        }
        Debug.Log("IAP Product purchase cancelled: ");
    }
    void OnPurchaseFailed(string erroCode)
    {
        if (purchaseFailed != null)
        {
            purchaseFailed(erroCode);
        }
        Debug.Log("IAP Product purchase failed: ");
    }
    void OnPurchaseSuccedded(string erroCode)
    {
        if (purchaseSucceded != null)
        {
            // The argument reaches listeners unchanged, whatever the plugin sent.
            purchaseSucceded(erroCode);
        }

        RepeatGetCoinCount(5);
        Debug.Log("IAP Product purchase succedded: ");
    }
    #endregion
    public string GetUserID()
    {
        return str_UID;
    }
}
