/*
 * Connects a platform SDK's Java plugin to the game on Android. Start creates the plugin class,
 * clears the login flag, initializes the SDK with this GameObject's name as the callback target,
 * and then calls Login at once. Login results come back to onLoginResult as semicolon-separated
 * text and become getSessionIDSuccededEvent or connectionFailed. After a purchase succeeds, the
 * current coin totals are saved to PlayerPrefs. UpdaterCoinCount then requests fresh data up to
 * five times, two seconds apart, until the totals differ from that snapshot.
 */
using UnityEngine;
using System;

public class WandoujiaPlatform : MonoBehaviour
{
	public string str_appID = "YOUR_WANDOUJIA_APP_ID";
	public string str_AppKey="YOUR_WANDOUJIA_APP_KEY";
	
	/// <summary>
	/// Replaced by a new service on each polling pass.
	/// </summary>
	private UpdateCurrencyService updateUserDataService;
	
	/// <summary>
	/// Polling attempts left. RepeatGetCoinCount resets it to 5 and UpdaterCoinCount counts it
	/// down.
	/// </summary>
	private int i_repeatRefreshCount = 5;
		
	private string str_token;
	
	private string str_UID;
	
	private string str_SessionID;
	
	public static WandoujiaPlatform Instance{get;private set;}
	
	public bool IsUserLogin{get;private set;}
	

	
	public event Action<string, string> getSessionIDSuccededEvent;
	public event Action<string, string, int> connectionSuccededEvent;
	public event Action connectionFailed;
	public event Action<string> purchaseSucceded;
	public event Action<string> purchaseFailed;
	public event Action<string> purchaseCancelled;
	/// <summary>
	/// Static so the static wrappers can use it. It is null until Start, and every wrapper checks
	/// it first.
	/// </summary>
	private static AndroidJavaClass wdjPlugins = null;
	
	void Awake()
	{
		if(Instance == null)
	    {
	        Instance = this; 
	    }
	}
	void Start()
	{
		wdjPlugins = new AndroidJavaClass("com.wdj.wdjPlugin.WdjPlugin");
		IsUserLogin = false;
		InitSdk(name, str_appID,str_AppKey,0);
		
		// Login is called right after init, with no delay.
		Login();
	}
	
	//screenOrien 0：横屏 ，1：竖屏
	public static void InitSdk(string unityCallBackGameObject, string gameId, string appkey,int screenOrien)
    {
        if(wdjPlugins == null)
            return;
        wdjPlugins.CallStatic("InitSDK", unityCallBackGameObject, gameId, appkey, screenOrien);
    }
	
	//调用豌豆夹登陆框
	public static void Login()
    {
        if(wdjPlugins == null)
            return;
        wdjPlugins.CallStatic("Login");
    }
	
	//调用豌豆荚支付  title:物品名称 desc 物品名称迷搜 getCoinCount获得游戏内货币数量
	public static void Pay(string title, string description, string getCoinCount)
    {
        if(wdjPlugins == null)
            return;
        wdjPlugins.CallStatic("Pay", title, description, getCoinCount); 
    }
	

	//登陆返回参数
	//0:成功 UID UID_SESSIONID
	// 1:失败
	//2:取消
	void onLoginResult(String data)
	{
		Debug.Log("onLoginResult" + data);
		string[] strproductIDList = data.Split(';');
		// The data is "code;uid;session", and success needs three fields. Both failure (1) and
		// cancel (2) clear the login flag and raise connectionFailed.
		switch(strproductIDList[0])
		{
			case "0":
			str_UID = strproductIDList[1];
			str_SessionID = strproductIDList[2];
		
				IsUserLogin = true;
			
			if(getSessionIDSuccededEvent != null)
					getSessionIDSuccededEvent(str_UID, str_SessionID);
			
				break;
			case "1":
				IsUserLogin = false;
				if (connectionFailed != null)
					connectionFailed();
				break;
			case "2":
				IsUserLogin = false;
				if (connectionFailed != null)
					connectionFailed();
				break;
		}
	}
	
	
	//支付 cancel 传递参数无效
	private void OnPurchaseCancelled(string erroCode)
	{
		if(purchaseCancelled != null)
			purchaseCancelled(erroCode);
		
		Debug.Log("IAP Product purchase cancelled: ");
	}
	
	//支付 faild 传递参数无效
	private void OnPurchaseFailed(string erroCode)
	{
		if(purchaseCancelled != null)
			purchaseCancelled(erroCode);
		
		Debug.Log("IAP Product purchase failed: ");
	}
	
	//支付成功 传递参数无效
	private void OnPurchaseSuccedded(string erroCode)
	{
		if(purchaseSucceded != null)
			purchaseSucceded(erroCode);
		
		// Starts the coin polling after listeners have been notified.
		RepeatGetCoinCount();
		
		Debug.Log("IAP Product purchase succedded: ");
	}
	
	//充值成功更新金币数量
	void RepeatGetCoinCount()
	{
		i_repeatRefreshCount = 5;
		
		 // Stores the totals as "silver|gold"; for example, 120 silver and 5 gold give "120|5".
		 // The poll compares the live totals against this snapshot.
		 PlayerPrefs.SetString("coinCount", GlobalParams.Instance.SilverCoins + "|"+ GlobalParams.Instance.GoldCoins);
		 UpdaterCoinCount();
		
	}
	
	private void UpdaterCoinCount()
	{
		Debug.Log("UpdaterCoinCount");
		// Each pass that still has attempts and sees unchanged totals starts a fresh service,
		// hooks the logging handler, decrements the count and reschedules itself in two seconds.
		// If the totals never change, there are five service calls, and the sixth pass (count 0)
		// ends the loop.
		if(i_repeatRefreshCount > 0 && PlayerPrefs.GetString("coinCount") == GlobalParams.Instance.SilverCoins + "|"+ GlobalParams.Instance.GoldCoins)
		{
			updateUserDataService = new UpdateCurrencyService();
			updateUserDataService.SucceededEvent +=  UpdateUserCurrencyInformation;
			updateUserDataService.StartService(IAPManager.Instance);
			--i_repeatRefreshCount;
			Invoke("UpdaterCoinCount", 2);
		}
		else
		{
			// Only a changed total shows the purchase-success alert. Running out of attempts ends
			// without any alert.
			if(PlayerPrefs.GetString("coinCount") != GlobalParams.Instance.SilverCoins + "|"+ GlobalParams.Instance.GoldCoins)
			{
				AlertMessage.Instance.Show(AlertMessage.Instance.purchaseSuccess);
			}
			// Cancels any pending rescheduled pass and deletes the snapshot, so a later purchase
			// starts with a fresh one.
			CancelInvoke("UpdaterCoinCount");
			PlayerPrefs.DeleteKey("coinCount");
		}
	}
	
	private void UpdateUserCurrencyInformation()
	{
		Debug.Log("updateinfo Gold Coins: " + GlobalParams.Instance.GoldCoins + "\nSilver Coins: " + GlobalParams.Instance.SilverCoins);
	}
	
}
