/*
 * Connects the game to an Android login and payment plugin, passing a merchant id and a toolbar
 * flag at initialization. Start assigns the shared plugin handle, initializes and logs in, and
 * every static wrapper returns quietly while the handle is null. Plugin callbacks parse login
 * results and raise purchase events. App pause and resume are forwarded to the plugin, and a
 * successful purchase starts the base class coin polling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DownJoyPlatform : ChinesePlatformBase 
{
 	public bool isShowToolBar = false ;
	public string str_merchantId = "YOUR_MERCHANT_ID";
    private static Dictionary<string,int> m_IAPProductsID;

	public static DownJoyPlatform Instance { get; private set; }
	
	void Awake()
	{
		if(Instance == null)
			Instance = this ;

		i_repeatRefreshCount = 10 ;	// 重复刷新的次数
	}
	
	// Use this for initialization
	void Start () 
	{
		androidPlugins = new AndroidJavaClass("com.downjoy.downjoy.DownJoyPlugin");
		IsUserLogin = false ;
		InitSdk(base.name, str_appID, str_AppKey,str_merchantId, 0,isShowToolBar);
		Login();
	}
	
	public event Action<string,string> getSessionIDSuccededEvent ;
	public event Action<string,string,int> connectionSuccededEvent ;
    public event Action connectionFailed ;
	
	public static void Login()
	{
		androidPlugins.CallStatic("Login");
	}

	/// <summary>
	/// A six-argument overload beside the base InitSdk, adding the merchant id and the toolbar
	/// flag.
	/// </summary>
	public static void InitSdk(string unityCallBackGameObject, string appID,string appkey,string merchantId,int screenOrien,bool isShowToolBar)
	{
		if(androidPlugins == null)
			return ;
		androidPlugins.CallStatic("InitSDK",unityCallBackGameObject, appID, appkey, merchantId, screenOrien,isShowToolBar);
	}

	public static void Pay (string productID,string productSubj,string productDescrip,float money)
	{
		if(androidPlugins == null)
			return ;
		androidPlugins.CallStatic("Pay", productID, productSubj, productDescrip, money);
	}

	public static void AccountManage()
	{
		if(androidPlugins == null)
			return ;

		androidPlugins.CallStatic("OpenMemberCenterDialog");
	}

	public static void ResumeGame()
	{
		if(androidPlugins == null)
			return ;
		androidPlugins.CallStatic("ResumeGame");
	}

	public static void PauseGame()
	{ 
		if(androidPlugins == null)
			return ;
		androidPlugins.CallStatic("PauseGame");
	}

	public static void DestroyResource()
	{
		if(androidPlugins == null)
			return ;

		androidPlugins.CallStatic("Destroy");
	}

    private void onLoginResult(string data)
    {
		Debug.Log("onLoginResult"+data);
        // Uses the same "status;uid;session" layout: "0;7;s1" gives UID "7" and session "s1".
        string[] datas = data.Split(new char[]{';'});
        switch(datas[0])
        {
        case "0":
			str_UID = datas[1] ;
			str_SessionID = datas[2] ;
			IsUserLogin = true ;
			// Success raises getSessionIDSuccededEvent with the UID first and the session second.
			if(getSessionIDSuccededEvent != null)
				getSessionIDSuccededEvent(str_UID,str_SessionID);
			break;
        case "1":
            if(connectionFailed != null)
            {
                connectionFailed();
            }
            break;
        // Status "2" is ignored, unlike status "1", which raises connectionFailed.
        case "2":
			break;
        }
    }

    private void OnApplicationPause(bool isPause)
    {
		Debug.Log("OnApplicationPause"+isPause);
		// Pausing and resuming are mirrored to the plugin. Each resume also raises
		// purchaseCancelled with the literal string below, whether or not a purchase is in
		// progress.
		if(isPause)
		{
			PauseGame();
		}
		else
		{
			ResumeGame();
			OnPurchaseCancelled("OnPurchaseCancelled");
		}
    }
    
    private void OnApplicationQuit()
    {
		DestroyResource();
    }
    
    public event Action<string> purchaseSucceded ;
    public event Action<string> purchaseFailed ;
    public event Action<string> purchaseCancelled ;
    

    private void OnPurchaseCancelled(string param)
    {
		if(purchaseCancelled != null)
		{
			purchaseCancelled(param);
		}
        Debug.Log("IAP Product purchase cancelled: " );
    }

    private void OnPurchaseFailed(string param)
    {
        if(purchaseFailed != null)
		{
			purchaseFailed(param);
		}
        Debug.Log("IAP Product purchase failed: " );
    }

    private void OnPurchaseSuccedded(string param)
    {
        if(purchaseSucceded != null)
		{
			purchaseSucceded(param);
		}
		
		// Starts the base poll with its default of 5 tries, which replaces the count set in Awake.
		RepeatGetCoinCount();
        
        Debug.Log("IAP Product purchase succedded: ");
    }
}
