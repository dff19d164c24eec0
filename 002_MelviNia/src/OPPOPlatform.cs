/*
 * Bridges the game to an Android platform SDK through a static AndroidJavaClass handle, and
 * receives the SDK's answers as Unity message callbacks on this GameObject. Start creates the Java
 * class handle, initialises the SDK with this object's name and starts a login right away. The
 * static native methods all need that handle to exist first. Login results are parsed from a
 * semicolon-separated string into the shared uid and session fields and raised as C# events, and
 * purchase callbacks are forwarded to the matching purchase events.
 */
using System;
using UnityEngine;


public class OPPOPlatform : ChinesePlatformBase {
	public static OPPOPlatform Instance { get; private set; }
	
	#region events

	public event System.Action<string, string, int> connectionSuccededEvent;

	public event System.Action connectionFailed;

	public event System.Action<string> purchaseSucceded;

	public event System.Action<string> purchaseFailed;

	public event System.Action<string> purchaseCancelled;
	
	#endregion

	public static string callbackUrl = "http://203.0.113.10/backend/services/classes/oppo/OppoPayNotify.php";

	void Awake () {
		// Only the first instance to wake becomes Instance; later copies leave it unchanged.
		if(Instance == null) {
			Instance = this;
		}
	}
	
	void Start () {
		// 初始化AndroidPugins
		androidPlugins = new AndroidJavaClass("com.soltato.ss.oppo.nearme.gamecenter.UnityActivity");
		IsUserLogin = false;
		InitSdk(this.name, str_appID, str_AppKey, 0);

		Login();
	}

	#region Native API
	public static void SDKdoShowGameCenter()
	{
		androidPlugins.CallStatic("SDKdoShowGameCenter");
	}
	
	// 登录
	public static void Login(){
		androidPlugins.CallStatic("Login");
	}
	
	// 充值
	public static void Pay(string productID, string productSubj, string productDescrip, int exchangeRatio, int amountMoney){
		Debug.Log(productID);
		// Passes amountMoney multiplied by 100, so 6 becomes 600, and adds a fixed character in
		// front of productSubj before the native call.
		androidPlugins.CallStatic("Pay", 
		                          productID, 
		                          "个"+productSubj, 
		                          productDescrip,
		                          callbackUrl, 
		                          exchangeRatio, 
		                          amountMoney * 100);
	}
	
	
	// 获取用户ID
	public static string GetUserID(){
		string ret = string.Empty;
		// Queries the native side on every call rather than returning the cached str_UID.
		ret = androidPlugins.CallStatic<string>("GetUin");
		return ret;
	}
	
	// 切换账号
	public static void AccountManage(){
		androidPlugins.CallStatic("AccountManager");
	}
	
	// 释放资源
	public static void DestroyResource(){
		androidPlugins.CallStatic("Destroy");
	}
		
	#endregion
	
	#region Unity Callback
	// 登录结果回调
	void onLoginResult(string data){
		Debug.Log("onLoginResult" + data);
		// Expects "code;uid;session"; for example "0;123;abc" sets str_UID to "123" and
		// str_SessionID to "abc". Only code "0" reads fields 1 and 2, codes "1" and "2" both raise
		// connectionFailed, and any other code is ignored.
		string[] obj = data.Split(';');
		
		switch(obj[0]) 
		{
			case "0" :
				str_UID = obj[1];
				str_SessionID = obj[2];
				IsUserLogin = true;

				// send to subscriber that we are authenticated
				if(connectionSuccededEvent != null) {
					connectionSuccededEvent(str_UID, str_UID, 10);
				}
				
				break;
			
			case "1" :

				// failed to log in
				if(connectionFailed != null) {
					connectionFailed();
				}

				break;
			
			case "2":
				if(connectionFailed != null) {
					connectionFailed();
				}
				
				break;
		}	
	}

	
	protected void OnPurchaseCancelled(string param) {
		if(purchaseCancelled != null) {
			purchaseCancelled(param);
		}
		Debug.Log("IAP Product purchase cancelled: ");
	}
	
	protected void OnPurchaseFailed(string param) {
		if(purchaseFailed != null) {
			purchaseFailed(param);
		}
		Debug.Log("IAP Product purchase failed: ");
	}
	
	protected void OnPurchaseSuccedded(string param) {
		// send subscribers Successfull Purchase Event
		if(purchaseSucceded != null) {
			purchaseSucceded(param);
		}
		// Runs after subscribers are notified, passing 5 to the base class helper.
		RepeatGetCoinCount(5);
		Debug.Log("IAP Product purchase succedded: ");
	}
	#endregion

	void OnApplicationQuit() {
		DuoKuPlatform.DestroyResource();
	}
}
