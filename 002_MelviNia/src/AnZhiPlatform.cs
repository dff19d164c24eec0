/*
 * Bridges the game to an Android login and payment plugin through the static Java class handle it
 * shares with the base class. Start creates the handle, initializes the SDK with this GameObject's
 * name, and then logs in. The plugin's results come back as string callbacks that set the login
 * state and raise the C# events. A successful purchase hands off to the base class's coin polling,
 * and quitting releases the plugin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnZhiPlatform : ChinesePlatformBase 
{
 
    private static Dictionary<string,int> m_IAPProductsID;

	public static AnZhiPlatform Instance { get; private set; }
	
	void Awake()
	{
		if(Instance == null)
			Instance = this ;
	}
	
	// Use this for initialization
	void Start () 
	{
        androidPlugins = new AndroidJavaClass("com.anzhi.anzhi.AnZhiPlugin");
		IsUserLogin = false ;
		// Must follow the assignment above, since InitSdk and Login call through the static handle
		// and would throw a NullReferenceException while it is null.
		InitSdk(base.name, str_appID, str_AppKey, 0);
		Login();
	}
	
	public event Action<string,string,int> connectionSuccededEvent ;
    public event Action connectionFailed ; 
    
	public static void Login()
	{
		androidPlugins.CallStatic("Login");
	}
	
	public static void HideToolBar()
	{
		androidPlugins.CallStatic("HideToolBar");
	}
	
	public static void Pay (string productID,string productSubj,string productDescrip, float amountMoney)
    {
		androidPlugins.CallStatic("Pay",productID, productSubj, productDescrip, amountMoney);
	}
	
	public static void DestroyResource()
	{
		androidPlugins.CallStatic("Destroy");
	}

    private void onLoginResult(string data)
    {
		Debug.Log("onLoginResult"+data);
        // Expects "status;uid;session": for "0;42;abc" the UID becomes "42" and the session "abc".
        // A status other than 0, 1 or 2 is ignored.
        string[] datas = data.Split(';');
        switch(datas[0])
        {
        case "0":
			str_UID = datas[1] ;
			str_SessionID = datas[2] ;
			IsUserLogin = true ;
            if(connectionSuccededEvent != null)
            {
                // The session ID is passed first and the UID second.
                connectionSuccededEvent(str_SessionID,str_UID,13);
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

    private void OnApplicationPause(bool isPause)
    {
        if(!isPause)
        {
            // Each return from pause raises purchaseCancelled with this literal string, with no
            // check that a purchase was open.
            OnPurchaseCancelled("OnPurchaseCancelled");
        }
    }
    
    public event Action<string> purchaseSucceded ;
    public event Action<string> purchaseFailed ;
    public event Action<string> purchaseCancelled ;
    
    private void OnPurchaseCancelled(string productID)
    {
		if(purchaseCancelled != null)
		{
			purchaseCancelled(productID);
		}
        Debug.Log("IAP Product purchase cancelled: " );
    }

    private void OnPurchaseFailed(string productID)
    {
        if(purchaseFailed != null)
		{
			purchaseFailed(productID);
		}
        Debug.Log("IAP Product purchase failed: " );
    }

    private void OnPurchaseSuccedded(string productID)
    {
        if(purchaseSucceded != null)
		{
			purchaseSucceded(productID);
		}
        RepeatGetCoinCount();
        
        Debug.Log("IAP Product purchase succedded: ");
    }
    
    void OnApplicationQuit()
    {
        DestroyResource();
    }
}
