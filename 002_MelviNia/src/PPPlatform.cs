/*
 * Bridges a mobile payment and login SDK to the game on Android. Start stores the Java plugin
 * class in a static on the base class, clears the login flag, runs SDK init and schedules PPLogin
 * two seconds later. The SDK answers by sending messages to the U3D_ methods on this GameObject,
 * which turn login and payment results into the public events. A successful login is rewritten
 * into the semicolon-separated "code;UID;session" text that onLoginResult parses. Pay result codes
 * are sorted into success, cancel or failure handlers, and success also starts the base class's
 * coin refresh.
 */
using System;
using UnityEngine;

public class PPPlatform : ChinesePlatformBase {
	/// <summary>
	/// Static, so every instance shares it. The login callback sets it and the log-off callback
	/// clears it, and closing the SDK page reads it to decide whether to show login again.
	/// </summary>
	public static bool islogin = false;

	#region Platform release events
	/// <summary>
	/// Raised after a successful login with the user ID in both string slots and the fixed third
	/// value 17.
	/// </summary>
	public event Action<string, string, int> connectionSuccededEvent;
	public event Action connectionFailed;
	public event Action<string> purchaseSucceded;
	public event Action<string> purchaseFailed;
	public event Action<string> purchaseCancelled;
	#endregion	Platform release events
	
	public static PPPlatform Instance{get;private set;}
	
	/// <summary>
	/// Numeric codes that the pay callback text is parsed against. Only Succeed (0) and Cancel (12)
	/// are singled out; every other value is handled as a failure.
	/// </summary>
	public enum PPPayResultCode{
		/**
         * 判断成功
         */
	    PPPayResultCodeSucceed = 0, 
		
	    /**
         * 支付请求被禁止
         */
	    PPPayResultCodeForbidden = 1, 
		
	    /**
         * 用户不存在
         */
	    PPPayResultCodeUserNotExist = 2, 
		
	    /**
         * 参数丢失
         */
	    PPPayResultCodeParamLost = 3, 
		
	    /**
         * 余额不足
         */
	    PPPayResultCodeNotSufficientFunds = 4, 
		
	    /**
         * 游戏充值信息不存在
         */
	    PPPayResultCodeGameDataNotExist = 5, 
		
	    /**
         * 开发者不存在
         */
	    PPPayResultCodeDeveloperNotExist = 6, 
		
	    /**
         * 区服信息不存在
         */
	    PPPayResultCodeZoneNotExist = 7, 
		
	    /**
         * 系统错误
         */
	    PPPayResultCodeSystemError = 8, 
		
	    /**
         * 失败
         */
	    PPPayResultCodeFail = 9, 
		
	    /**
         * 通信失败
         */
	    PPPayResultCodeCommunicationFail = 10, 
		
	    /**
         * 未处理订单号
         */
	    PPPayResultCodeUntreatedBillNo = 11, 
		
	    /**
         * 用户取消订单
         */
	    PPPayResultCodeCancel = 12,
		
	    /**
         * 用户不在线
         */
	    PPPayResultCodeUserOffLine = 88,
	}
	
	
	void Awake()
	{
	    
		// Only the first instance becomes the singleton. Later copies leave Instance untouched but
		// still run their own Start.
		if(Instance == null)
	    {
	        Instance = this; 
	    }
		
	}
	// Use this for initialization
	void Start () {
		// Must be assigned before any plugin call. It is a static on the base class, so it is
		// shared with anything else that reads that field.
		ChinesePlatformBase.androidPlugins = new UnityEngine.AndroidJavaClass("com.pp.pp.PPPlugin");
		IsUserLogin = false;
		// str_appID must parse as an integer, or int.Parse throws and the rest of Start, including
		// the scheduled login, never runs. The GameObject's name is passed as the object that
		// receives SDK notifications.
		PPInitSDK(int.Parse(str_appID),str_AppKey,name);
		// Invoke finds PPLogin by its name as a string, so renaming that method quietly stops the
		// delayed login.
		Invoke("PPLogin", 2);

	}
	//PP初始化
	public static void PPInitSDK( int paramAppId, string paramAppKey, string paramSendMsgNotiClass)
	{}
	
	//PP登陆
	public void PPLogin()
	{}
	
	//显示个人中心
	public static void showCenterView()
	{
		
	}
	
	public static void Pay(double paramPrice, string paramBillNo, string paramBillTitle, string paramRoleId, int paramZoneId)
	{
		
	}
	
	#region  系统回调主线程方法
	//登陆回调方法
	void U3D_loginCallBack(string paramNoti)
	{
		Debug.Log("Login Succed!\n");
		string userid= GetUserID();
		// Builds the success form "0;uid;uid", so onLoginResult stores the same value as both UID
		// and session ID. For example, a user ID of "0" yields "0;0;0".
		string data = "0" + ';' + userid + ';' + userid;
		onLoginResult(data);
		
		islogin =true;
	}
	
	//支付回调方法
	void U3D_payResultCallBack(string paramNoti)
	{
		// The notification is the result code as text. "0" leads to success, "12" to cancel, and
		// anything else, such as "4", to failure. Non-numeric text makes int.Parse throw before
		// any event fires.
		if(int.Parse(paramNoti) == (int)PPPayResultCode.PPPayResultCodeSucceed)
		{
			OnPurchaseSuccedded(paramNoti);
		}
		else if(int.Parse(paramNoti) == (int)PPPayResultCode.PPPayResultCodeCancel)
		{
			OnPurchaseCancelled(paramNoti);
		}
		else
		{
			OnPurchaseFailed(paramNoti);
		}
		System.Console.WriteLine("U3D_payResultCallBack-"+paramNoti);
	}
	
	//关闭SDK界面回调方法
	void U3D_closeWebViewCallBack(string paramNoti)
	{
		//支付回调处理正在充值界面
		OnPurchaseCancelled(paramNoti);
	}
	

	// 获取ID
	public static  string GetUserID()
	{
		return "0";
	}
	
	//登陆结果
	 //0:成功 UID UID_SESSIONID
	//1:失败
	//2:取消
	void onLoginResult(String data)
	{
		Debug.Log("onLoginResult_____________" + data);
		// Only the first field chooses the branch. The success branch needs at least three fields,
		// or the indexing throws. A first field other than 0, 1 or 2 is ignored without any event.
		string[] strproductIDList = data.Split(';');
		switch(strproductIDList[0])
		{
		case "0":
			str_UID = strproductIDList[1];
			str_SessionID = strproductIDList[2];
			IsUserLogin = true;
			if (connectionSuccededEvent != null)
				connectionSuccededEvent(str_UID, str_UID, 17);
			break;
		case "1":
			if (connectionFailed != null)
				connectionFailed();
			break;
		// Cancel (2) is reported to listeners the same way as failure (1).
		case "2":
			if (connectionFailed != null)
				connectionFailed();
			break;
		}
	}
	
	//支付cancel
	protected void OnPurchaseCancelled(string param)
	{
		if(purchaseCancelled != null)
			purchaseCancelled(param);
		
		Debug.Log("IAP Product purchase cancelled: ");
	}
	//支付失办
	protected void OnPurchaseFailed(string param)
	{
		if(purchaseFailed != null)
			purchaseFailed(param);
		
		Debug.Log("IAP Product purchase failed: ");
	}
		
	//支付成功
	protected void OnPurchaseSuccedded(string param)
	{
		if(purchaseSucceded != null)
			purchaseSucceded(param);
		
		// Runs the base class's refresh with 5, after listeners have been notified.
		RepeatGetCoinCount(5);
		
		Debug.Log("IAP Product purchase succedded: ");
	}
	
	
	//关闭平台界面
	void U3D_closePageViewCallBack(string paramNoti)
	{
		// Closing the SDK page before any login has been recorded starts login again.
		if(!islogin)
			PPLogin();
		
		
		System.Console.WriteLine("U3D_closePageViewCallBack-"+paramNoti);
	}
	
	//注销
	void U3D_logOffCallBack()
	{
		// Only the static flag is cleared. IsUserLogin and the stored IDs keep their values.
		islogin = false;
		System.Console.WriteLine("U3D_logOffCallBack-");
	}
	
	void U3D_currentUserName(string paramCurrentUserName)
	{
		System.Console.WriteLine("paramCurrentUserName-"+paramCurrentUserName);
	}
	
	void U3D_ppVerifyingUpdatePassCallBack()
	{
		System.Console.WriteLine("U3D_ppVerifyingUpdatePassCallBack-");
	}

	#endregion
		
}
