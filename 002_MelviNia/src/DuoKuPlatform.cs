/*
 * Bridges the game to an Android login and payment plugin through the static handle in the base
 * class. Start assigns the handle, initializes the SDK with this GameObject's name and logs in.
 * The wrappers call the plugin with no null check, so they must run after Start. Login and
 * purchase results come back as string callbacks that raise C# events, and a successful purchase
 * starts the base class coin polling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DuoKuPlatform : ChinesePlatformBase 
{
 
    private static Dictionary<string,int> m_IAPProductsID;

	public static DuoKuPlatform Instance { get; private set; }
	
	void Awake()
	{
		if(Instance == null)
			Instance = this ;
	}
	
	// Use this for initialization
	void Start () 
	{
		androidPlugins = new AndroidJavaClass("com.duoku.duoku.DuoKuPlugin");
		IsUserLogin = false ;
		InitSdk(base.name, str_appID, str_AppKey, 0);
		Login();
	}
	
	public event Action<string,string,int> connectionSuccededEvent ;
    public event Action connectionFailed ;
 
    public static void Login()
    {
		androidPlugins.CallStatic("Login");
    }
    
	public static void Pay (string productID,string productSubj,string productDescrip,int exchangeRatio,int amountMoney)
    {
		Debug.Log(productID);
		// Unlike the other platforms, the amount is an int and an exchange ratio is passed with
		// it.
		androidPlugins.CallStatic("Pay",productID, productSubj, productDescrip, exchangeRatio, amountMoney);
	}
	
	public static string GetUserID()
	{
		string userid = string.Empty;
		// Returns the string the plugin's GetUin gives; the empty default above is always
		// overwritten.
		userid = androidPlugins.CallStatic<string>("GetUin");
		return userid;
	}
	
	public static void AccountManage()
	{
		androidPlugins.CallStatic("AccountManager");
	}
	
	public static void DestroyResource()
	{
		androidPlugins.CallStatic("Destroy");
	}

    private void onLoginResult(string data)
    {
		Debug.Log("onLoginResult"+data);
        // Expects "status;uid;session", for example "0;9;t2". A status "0" message without three
        // parts throws IndexOutOfRangeException.
        string[] datas = data.Split(';');
        switch(datas[0])
        {
        case "0":
			str_UID = datas[1] ;
			str_SessionID = datas[2] ;
			IsUserLogin = true ;
            if(connectionSuccededEvent != null)
            {
				// The UID is passed for both string arguments; the session ID is stored but not
				// sent.
				connectionSuccededEvent(str_UID,str_UID,11);
            }
            break;
        case "1":
            if(connectionFailed != null)
            {
                connectionFailed();
            }
            break;
        case "2":
            if(connectionFailed!=null)
            {
                connectionFailed();
            }
            break;
        }
    }
    
    public event Action<string> purchaseSucceded ;
    public event Action<string> purchaseFailed ;
    public event Action<string> purchaseCancelled ;
    
    protected void OnPurchaseCancelled(string param)
    {
		if(purchaseCancelled != null)
		{
			purchaseCancelled(param);
		}
        Debug.Log("IAP Product purchase cancelled: " );
    }

    protected void OnPurchaseFailed(string param)
    {
        if(purchaseFailed != null)
		{
			purchaseFailed(param);
		}
        Debug.Log("IAP Product purchase failed: " );
    }

    protected void OnPurchaseSuccedded(string param)
    {
        if(purchaseSucceded != null)
		{
			purchaseSucceded(param);
		}

        RepeatGetCoinCount();
        
        Debug.Log("IAP Product purchase succedded: ");
    }
    
    void OnApplicationQuit()
    {
        DestroyResource();
    }
}
