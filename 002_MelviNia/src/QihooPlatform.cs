/*
 * Connects the game to an Android platform SDK through a static AndroidJavaClass handle, which
 * Start creates before it initialises the SDK with this GameObject's name and starts a login. The
 * SDK answers by calling the on… methods on this object by name. A successful login stores the uid
 * and session, raises getSessionIDSuccededEvent and starts a self-repeating anti-addiction query,
 * while purchase results are forwarded to events. The Escape key asks the SDK for its pause
 * dialog, and one answer from that dialog quits the application.
 */
using System;
using UnityEngine;


public class QihooPlatform : ChinesePlatformBase {
	public string str_purchaseCallBackURL;
	
	public static QihooPlatform Instance { get; private set; }
	
	#region events
	
	public event System.Action<string, string> getSessionIDSuccededEvent;
	
	public event System.Action<string, string, int> connectionSuccededEvent;
	
	public event System.Action connectionFailed;
	
	public event System.Action<string> purchaseSucceded;
	
	public event System.Action<string> purchaseFailed;
	
	public event System.Action<string> purchaseCancelled;
	
	#endregion

	void Awake () {
		if(Instance == null) {
			Instance = this;
		}
	}
	
	void Start () {
		// 初始化AndroidPugins
		androidPlugins = new AndroidJavaClass("com.Sdk360.plugins.QiHu360Plugins");		
		IsUserLogin = false;
		InitSdk(this.name, 0);
		
		Login();
	}
	
	void CallAntiAddctionQuery() {
		// Before each query, replaces the uid and token with the values held in LocalStorage
		// rather than those from the login callback.
		str_UID = LocalStorage.ZqId;
		str_token = LocalStorage.PlatformToken;
		DoAntiAddictionQuery(str_UID, str_token);
		// Reschedules itself, so after the first call, scheduled from a successful login, the
		// query repeats every 10800 seconds.
		Invoke("CallAntiAddctionQuery", 10800); // 持续登入时3小时需要再次查询
	}

	#region Native API
	
	// 初始化
	public static void InitSdk(string unityCallBackGameObject, int screenOrien){
		androidPlugins.CallStatic("InitSDK", unityCallBackGameObject, screenOrien);
	}
	
	// 登录
	public static void Login(){
		androidPlugins.CallStatic("Login");
	}
	
	// 防沉迷
	public static void DoAntiAddictionQuery(string uid, string token){
		androidPlugins.CallStatic("DoAntiAddictionQuery", uid, token);
	}
	
	// 充值
	public static void Pay(string token, string uid, string url,
			string productID, string productSubj, string amountMoney, string exchangeRatio,
			string appName, string teamName, string userID
	){
		androidPlugins.CallStatic("Pay", 
			token, uid, url,
			productID, productSubj, amountMoney, exchangeRatio, appName, teamName, userID);
	}
	
	// 切换账号
	public static void AccountManage(){
		androidPlugins.CallStatic("AccountManager");
	}
	
	// 释放资源
	public static void DestroyResource(){
		androidPlugins.CallStatic("Destroy");
	}
	
	// 离开公告
	public static void GamePauseExit(){		
		// The native call is made only on Android or iPhone players; on other platforms the key
		// press does nothing.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			 androidPlugins.CallStatic("GamePauseCallBack");
		}
	}
	#endregion
	
	#region Unity Callback
	// 登录结果回调
	void onLoginResult(string data){
		Debug.Log("onLoginResult" + data);
		// Expects "code;uid;session"; for example "0;7;s" stores "7" and "s" and starts the
		// anti-addiction timer. Codes "1" and "2" both raise connectionFailed, and any other code
		// is ignored.
		string[] obj = data.Split(';');
		
		switch(obj[0]) 
		{
			case "0" :
				str_UID = obj[1];
				str_SessionID = obj[2];
				IsUserLogin = true;
				
				// 打开防沉迷计数器
				Invoke("CallAntiAddctionQuery", 10800); // 第一次IP切换等等需要等待3小时

				if(getSessionIDSuccededEvent != null) {
					getSessionIDSuccededEvent(str_UID, str_SessionID);
				}
				break;
			
			case "1" :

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
	
	// 暂停回调
	void onPauseResult(string code){
		Debug.Log("onPauseResult" + code);
		
		switch(code) 
		{
			case "进入论坛" :
				break;
			
			// Only this answer quits the application; the other labels and unknown codes are
			// accepted and ignored.
			case "退出游戏" :
				Application.Quit();
				break;
			
			case "返回键/X 关闭":
				break;
						
			default:
				break;
		}	
	}
	
	private void OnPurchaseCancelled(string productID) {
		if(purchaseCancelled != null) {
			purchaseCancelled(productID);
		}
		Debug.Log("IAP Product purchase cancelled: ");
	}
	
	private void OnPurchaseFailed(string productID) {
		if(purchaseFailed != null) {
			purchaseFailed(productID);
		}
		Debug.Log("IAP Product purchase failed: ");
	}
	
	private void OnPurchaseSuccedded(string productID) {
		// send subscribers Successfull Purchase Event
		if(purchaseSucceded != null) {
			purchaseSucceded(productID);
		}
		// Runs after subscribers are notified, passing 5 to the base class helper.
		RepeatGetCoinCount(5);
		Debug.Log("IAP Product purchase succedded: ");
	}
	
	#endregion
	
	void OnApplicationQuit() {
		DestroyResource();
	}
	
	void Update(){
		// On Android the back key is reported as Escape, so pressing back opens the SDK's pause
		// dialog.
		if(Input.GetKeyDown(KeyCode.Escape)){
			GamePauseExit();	
		}
	}
}
