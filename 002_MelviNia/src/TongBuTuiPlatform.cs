/*
 * Keeps the login state for a platform whose SDK reports back through Unity messages sent to this
 * GameObject by method name. Start clears IsUserLogin and passes the object's name, app id, key
 * and isDebug to Init_Login. The uid and session arrive either through onSetUIDAndSessionID or
 * inside onLoginResult, are stored in the base class fields and are read back through the getters.
 * A successful login raises getSessionIDSuccededEvent and failures raise connectionFailed.
 * Purchase callbacks that carry a product identifier raise the purchase events, while the
 * serial-based callbacks only log.
 */
using System;
using UnityEngine;


public class TongBuTuiPlatform : ChinesePlatformBase {
    private static TongBuTuiPlatform instance;
    public static TongBuTuiPlatform Instance {
        get {
            return instance;
        }
    }
	
	#region events
	
	public event System.Action<string, string> getSessionIDSuccededEvent;
	
	public event System.Action<string, string, int> connectionSuccededEvent;
	
	public event System.Action connectionFailed;
	
	public event System.Action<string> purchaseSucceded;
	
	public event System.Action<string> purchaseFailed;
	
	public event System.Action<string> purchaseCancelled;
	
	#endregion

    #region Attributes

    public bool isDebug = true;

    #endregion

    #region Mono Methods

    void Awake()
    {
        // Each Awake replaces the static instance, so the most recently woken component is the one
        // that Instance and Logout refer to.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        IsUserLogin = false;

        Init_Login(this.name, str_appID, str_AppKey, isDebug);
    }
    #endregion

    #region Native API
    public static void Init_Login(string gameObjectName, string appid, string appkey, bool isDebug)
    {
    }

    public static void Logout()
    {
        // Static, but it acts on Instance, so it throws if no component has woken yet.
        TongBuTuiPlatform.Instance.IsUserLogin = false;
    }

    public static void Login()
    {
        return;
    }
    #endregion

    #region Unity Callback

    /// <summary>
    /// 获得uid和sesionID
    /// </summary>
    void onSetUIDAndSessionID(string UidAndSessionID)
    {
        Debug.Log("UidAndSessionID:" + UidAndSessionID);
        // Expects "uid;session" with the uid first; for example "42;s1" stores "42" and "s1". A
        // string without ';' gives a single element, so reading array[1] throws.
        string[] array = UidAndSessionID.Split(';');
        this.str_UID = array[0];
        this.str_SessionID = array[1];
    }

    public string GetUserID()
    {
        return this.str_UID;
    }
    public string GetSesionID()
    {
        return this.str_SessionID;
    }

    /// <summary>
    /// 显示工具栏
    /// </summary>
    public static void ShowToolBar()
    {
    }

    /// <summary>
    /// 隐藏工具栏
    /// </summary>
    public static void HideToolBar()
    {
    }

    public static void Pay(string serial, string productIdentifier, string productName, string productDescrip, int price, int quantity)
    {
        Debug.Log("Pay:"+productIdentifier);
    }

    #endregion

    #region CallBack

    /// <summary>
    /// 登录结果回调
    /// </summary>
    void onLoginResult(string result)
    {
        string[] commResult = result.Split(';');
        string code = commResult[0];
		
		// Fields 1 and 2 are read before the code is checked, so even failure results must carry
		// three fields, and the uid and session are overwritten on failure too.
		this.str_UID = commResult[1];
		this.str_SessionID = commResult[2];
		
        Debug.Log("onLoginResult: " + code+" "+str_UID+" "+str_SessionID);
        // "0" marks the user as logged in and notifies subscribers, "1" and "2" both raise
        // connectionFailed, and any other code only leaves the overwritten fields behind.
        switch (code)
        {
            case "0":
               IsUserLogin = true;	
           
				// send to the observer that we have connected, and we can as well purchase any products after this point
				if(getSessionIDSuccededEvent != null) {
					getSessionIDSuccededEvent(this.str_UID, this.str_SessionID);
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
    #endregion

    #region Android Callback
    void onExistGame(string code) 
	{
        Debug.Log("onExistGame: " + code);
        // Quits whatever code is received.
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
	
	void OnPurchaseCancelled (string serialproductIdentifier) 
	{
		if(purchaseCancelled != null) {
			purchaseCancelled(serialproductIdentifier);
		}
		Debug.Log("IAP Product purchase cancelled: ");
	}

	void OnPurchaseFailed (string serialproductIdentifier) 
	{
		if(purchaseFailed != null) {
			purchaseFailed(serialproductIdentifier);
		}
		Debug.Log("IAP Product purchase failed: ");
	}
	
	void OnPurchaseSuccedded (string serialproductIdentifier) 
	{
		// send subscribers Successfull Purchase Event
		if(purchaseSucceded != null) {
			purchaseSucceded(serialproductIdentifier);
		}
		// Passes 5 to the base class helper after subscribers are notified; the serial-based
		// success callbacks do not call it.
		RepeatGetCoinCount(5);
        Debug.Log("IAP Product purchase succedded: ");
    }

    void OnPurchaseSucceddedSerial(string Serial) 
	{
        Debug.Log("IAP Product purchase succedded: ");
    }
    #endregion
}
