/*
 * Wraps a platform SDK's Java plugin class on Android. Start creates the plugin class in every
 * build. Only when GlobalParams reports a Chinese build does it also clear the login flag,
 * initialize the SDK with this GameObject's name as the callback target, and start login. Each
 * static wrapper returns quietly while the plugin class is still null, which is the case before
 * Start has run. The SDK reports back through onLoginResult, onPayFinish and onLoginOutResult,
 * which raise the public events. Every resume from pause raises zqInterfaceClosed.
 */
using UnityEngine;
using System;

public class SoltatoPlatform : MonoBehaviour {
	
	public string str_gameID="100";
	public string str_gamemark="ss";
	public string str_AppKey="YOUR_APP_KEY";
	public string str_TXappID="YOUR_TX_APP_ID";
	public string str_TXappSecret="YOUR_TX_APP_SECRET";
	public string str_WXappID="YOUR_WX_APP_ID";
	public string str_SinaAppSecret="";
	
	public static SoltatoPlatform Instance{get;private set;}
	
	public bool IsUserLogin{get;private set;}
	
	private string str_passID;
	
	private string str_account;

	
	
	public event Action<string, string, int> connectionSuccededEvent;
	public event Action connectionFailed;
	public event Action purchaseSucceeded;
	public event Action zqInterfaceClosed;
	
	/// <summary>
	/// Static so the static wrappers can reach it. It is null until Start, and every wrapper checks
	/// it first.
	/// </summary>
	private static AndroidJavaClass soltatoPlugins = null;
	void Awake()
	{
	    if(Instance == null)
	    {
	        Instance = this;
	    }
		
	}
	
	
	// Use this for initialization
	void Start () 
	{
		soltatoPlugins = new AndroidJavaClass("com.soltato.jietouzuqiu.SoltatoPlatform");
		if (GlobalParams.Instance.IsBuildForChinese)
		{
			IsUserLogin = false;
			// Only the game ID, game mark and app key come from the inspector fields. The advert,
			// remark and screen arguments are fixed here.
			Soltato_Init(name, str_gameID, "100005034984", str_gamemark, str_AppKey,"0",0);
			LoginSoltatoPlatform();
		}
			
			
			
			
	}
	
	private static string CaptureScreenshot()
	{
		string screenshotFilename = "Screenshot.png";
		Application.CaptureScreenshot(screenshotFilename);
		return screenshotFilename;
	}
	
	public void LoginSoltatoPlatform()
	{
		Soltato_login(0,false,false);
	}
	
	/////////////SDK接口方法////////////////
	public static void Soltato_Init(string unityCallBackGameObject, string gameId,string advert,string gameMark, string appkey, string remark,int screen)
    {
        if(soltatoPlugins == null)
            return;
        soltatoPlugins.CallStatic("Soltato_Init", unityCallBackGameObject, gameId, advert, gameMark, appkey,remark, screen);
    }
	
	public static void Soltato_login(int aniStates,bool isAlertLogin,bool ifIgnoreAtoLogin)
	{
		  if(soltatoPlugins == null)
            return;
        soltatoPlugins.CallStatic("Soltato_login", aniStates, isAlertLogin,ifIgnoreAtoLogin);
	}
	
	public static void Soltato_pay(string account,string areaId,string payRemark)
	{
		  if(soltatoPlugins == null)
            return;
        soltatoPlugins.CallStatic("Soltato_pay", account, areaId, payRemark);
	}
	
	public static void Soltato_OpenURL(string url)
	{
		  if(soltatoPlugins == null)
            return;
        // The Java method name ends in "OpenUrl" with a lowercase "rl", unlike the C# wrapper's
        // name.
        soltatoPlugins.CallStatic("Soltato_OpenUrl", url);
	}
	
	
	//登陆回调
	//userinfo=0：成功 + passID + account 1：失败 2：取消
	void onLoginResult(String data)
	{
		Debug.Log("onLoginResult" + data);
		string[] strproductIDList = data.Split(';');
		// The data is "code;passID;account", and success needs three fields. Cancel (2) raises no
		// event at all, unlike failure (1), so a listener waiting for a result hears nothing on
		// cancel.
		switch(strproductIDList[0])
		{
			case "0":
				str_passID = strproductIDList[1];
				str_account = strproductIDList[2];
				IsUserLogin = true;
				if (connectionSuccededEvent != null)
					connectionSuccededEvent(str_account, str_passID, 4);
				break;
			case "1":
				if (connectionFailed != null)
					connectionFailed();
				break;
			case "2":
				break;
		}
	}
	
	/// <summary>
	/// Returning from pause (isPause false) raises zqInterfaceClosed on every resume, whether or
	/// not an SDK screen was open.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if (!isPause)
		{
			Resume();
		}
	}
	void Resume()
	{
		if (zqInterfaceClosed != null)
			zqInterfaceClosed();
	}
	
	void onLoginOutResult()
	{
		Debug.Log("onLoginOutResult");
	}
	
	
	/// <summary>
	/// The callback carries no order data, so purchaseSucceeded fires with no arguments.
	/// </summary>
	void onPayFinish()
	{
		Debug.Log("the purchase has been completed");
		if (purchaseSucceeded != null)
			purchaseSucceeded();
	}


}
