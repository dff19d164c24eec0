/*
 * Drives a game SDK through its wrapper class. Start clears the login flag, calls InitSDK with the
 * inspector settings and the GameObject's name, then logs in two seconds later through DelayLogin.
 * Every SDK result arrives as one JSON string at OnUCGameSdkCallback. That method reads
 * callbackType, code and data and dispatches to one handler per type. A successful login stores
 * the session ID as both UID and session, shows the float button and raises
 * getSessionIDSuccededEvent. Pay results become the purchase events, and OnApplicationQuit shuts
 * the SDK down.
 */
using System;
using UnityEngine;
using LitJson;

public class UCPlatform : ChinesePlatformBase {
	
	/// <summary>
	/// cpid, gameid, serverid and servername are passed to InitSDK. Pay also reads serverid through
	/// Instance.
	/// </summary>
	public int cpid = 32634;
	
	public int gameid = 536195;
	
	public int serverid = 2895;
	
	public string servername = "soccerZQ";
	
	public bool isDebug = true;
	
	public int logLevel = 2;
	
	//set true if payment history is enabled in sdk
	public bool enablePayHistory = false;
	
	//set true if need show uc login view before game login
	public bool enableLogout = false;
	
	//应用支持的屏幕方向
	//0:横屏   1:竖屏
	public int orientation = 1;
	
	public bool isForInitSDK = false;
	
	#region Platform release events
	/// <summary>
	/// Raised with the UID and the session ID, which are the same string after a successful login.
	/// </summary>
	public event Action<string, string> getSessionIDSuccededEvent;
	public event Action<string, string, int> connectionSuccededEvent;
	public event Action connectionFailed;
	public event Action<string> purchaseSucceded;
	public event Action<string> purchaseFailed;
	public event Action<string> purchaseCancelled;
	#endregion	Platform release events
	
	public static UCPlatform Instance{get;private set;}
	
	
	
	
	#region REALIZED_BY_TOP_CLASS
	
			
	void Awake(){
		// Every instance overwrites Instance, so the last one to wake is the one whose serverid
		// Pay reads.
		Instance = this;
	}
	
	
	
	// Use this for initialization
	void Start () {
		IsUserLogin = false;
		// 0: the SDK's own login view.
		InitSDK(name, isDebug, cpid, gameid, serverid, servername, enablePayHistory, enableLogout, logLevel, 0, orientation);
		// DelayLogin is looked up by name through Invoke two seconds after init.
		Invoke("DelayLogin", 2);
	}
	
	
	
	public static void InitSDK(
		string strGameObject, 
		bool isdebug,
		int cpId, 
		int gameId,
		int serverId,
		string serverName,
		//set true if payment history is enabled in sdk
		bool enablePayHistory,
		//set true if enable uc login view
		bool enableLogout,
		int logLevel, 
		int loginUISwitch, 
		int orientation)
	{
			
		UCGameSdk.InitSDKEX(strGameObject, isdebug, cpId, gameId,
		        serverId, serverName,
				enablePayHistory, enableLogout,
		        logLevel, loginUISwitch, orientation);
	}
	
	
	public void DelayLogin()
	{
		LoginUC();
				
	}
	
	public static void LoginUC()
	{
		UCGameSdk.login(false, string.Empty);
	}
	
	
	/// <summary>
	/// Packs the role data into a JSON object and submits it under the fixed key "loginGameRole".
	/// For example, roleId "7" with zoneId 3 gives {"roleId":"7",...,"zoneId":3}, where zoneId
	/// stays a number.
	/// </summary>
	public static void SubmitExtendData(string roleId, string roleName, string roleLevel, int zoneId, string zoneName)
	{
		JsonData json = new JsonData();
		json["roleId"] = roleId;
		json["roleName"] = roleName;
		json["roleLevel"] = roleLevel;
		json["zoneId"] = zoneId;
		json["zoneName"] = zoneName;
		
		string extenStr = json.ToJson();
		
		Debug.Log(extenStr);
		
		UCGameSdk.submitExtendData("loginGameRole", extenStr);
	}
	
	/// <summary>
	/// productIdentifier fills two of the SDK's argument slots. The server ID is read from
	/// Instance, so an instance must have awakened before this static call.
	/// </summary>
	public static void Pay(string serial, string productIdentifier, string productName, string productDescrip, int price, int quantity)
	{
		
		UCGameSdk.pay(true, price, Instance.serverid, productIdentifier, productName, productDescrip, productIdentifier, string.Empty);
	}
	#endregion	REALIZED_BY_TOP_CLASS
	
	/// <summary>
	/// on UC game sdk callback, all UC sdk event will callback here
	/// </summary>
	/// <param name='jsonstr'>
	/// json format string
	/// {
    ///    "callbackType" : "callback type",
    ///    "code" : code
    ///    "data" : "data info"
	/// }
	/// </param>
	public void OnUCGameSdkCallback(string jsonstr)
	{
		log(string.Format("UCCallbackMessage - OnUCGameSdkCallback message: jsonstr={0}", jsonstr));
		
		// JsonMapper throws on malformed text. The casts below throw if callbackType is not a
		// string or code is not an int.
		JsonData jsonMessage = JsonMapper.ToObject(jsonstr);
		
		string callbackType = (string)jsonMessage["callbackType"];
		
		int code = (int)jsonMessage["code"];
			
		// Kept as JsonData because its type depends on callbackType: a string for most types, an
		// object for Pay and GetUCVipInfo, and a bool for IsUCVip.
		JsonData jsonData = jsonMessage["data"];
		
		// An unknown callbackType matches no case and leaves only the log line above.
		switch (callbackType) {
		case "InitSDK":
			OnInitResult(code, (string)jsonData);
			break;
			
		case "Login":
			OnLoginResult(code, (string)jsonData);
			break;
						
		case "Logout":
			OnLogout(code, (string)jsonData);
			break;
						
		case "FloatMenu":
			OnFloatMenu(code, (string)jsonData);
			break;
			
		case "UserCenter":
			OnUserCenter(code, (string)jsonData);
			break;
			
		case "EnterUI":
			OnEnterUI(code, (string)jsonData);
			break;
			
		case "Pay":
			OnPayCallback(code, jsonData);
			break;
			
		case "UPointCharge":
			OnUPointCharge(code, (string)jsonData);
			break;
			
		case "IsUCVip":
			OnIsUCVipResult(code, (bool)jsonData);
			break;
		case "GetUCVipInfo":
			OnGetUCVipInfoResult(code, jsonData);
			break;
		}
	}
	
	private void OnInitResult(int code, string msg)
	{
		log(string.Format("UCCallbackMessage - OnInitResult: code={0}, msg={1}", code, msg));
		// SendMessage calls setMessage on every component of this GameObject. With no options
		// passed, Unity logs an error if no component has that method.
		SendMessage("setMessage",string.Format("UCCallbackMessage - OnInitResult: code={0}, msg={1}", code, msg));
		
		if (code == 0) {
			log(string.Format("init succeeded"));
			
			// The float button is created only after a successful init. OnLoginResult shows it and
			// OnLogout destroys it.
			UCGameSdk.createFloatButton();
		} else {
			log(string.Format("Failed initing UC game sdk, code={0}, msg={1}", code, msg));
		}
	
	}
	
	
	private void OnLoginResult(int code, string msg)
	{
		log(string.Format("OnLoginResult: code={0}, msg={1}", code, msg));
		
		SendMessage("setMessage",string.Format("UCCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg));
		
		if (code == 0) {
			
			// The session ID stands in as the UID, so both fields get the same value.
			str_SessionID = str_UID =  UCGameSdk.getSid();
						
			log(string.Format("login succeeded: sid={0}", str_UID));
				
			// Sets the shared flag on UCConfig, which OnLogout clears again.
			UCConfig.logined = true;
				
			UCGameSdk.showFloatButton(100, 20, true);
				
			IsUserLogin = true;
			
			if (getSessionIDSuccededEvent != null){
				getSessionIDSuccededEvent(str_UID, str_SessionID);
			}
			
		} else if (code == -600) {
			// Failure is raised only if no earlier login succeeded. Closing the login UI while
			// already logged in leaves the state untouched.
			log(string.Format("login UI exit, back to game UI"));
			
			if (!IsUserLogin && connectionFailed != null) {
				connectionFailed();
			}
			
			
		} else {
			// Any other nonzero code clears the login flag and raises connectionFailed.
			log(string.Format("Failed login, code={0}, msg={1}", code, msg));
			IsUserLogin = false;
			
			if (connectionFailed != null) {
				connectionFailed();
			}
		}
	
	}
	
	private void OnLogout(int code, string msg)
	{
		log(string.Format("UCCallbackMessage - OnLogout: code={0}, msg={1}", code, msg));
		
		// Only code 0 clears the login state, the config flag and the float button. Other codes
		// are just logged.
		if (code == 0) {
			IsUserLogin = false;
			
			UCConfig.logined = false;
			
			UCGameSdk.destroyFloatButton();
		} else {
			log(string.Format("unknown error: code={0}, msg={1}", code, msg));
		}
	
	}
	
	
	
	#region OTHER_CALLBACK_HANDLER
	private void OnFloatMenu(int code, string msg)
	{
		log(string.Format("UCCallbackMessage - OnFloatMenu: code={0}, msg={1}", code, msg));
		
		if (code == -700) {
			log(string.Format("user opened the SDK UI"));
		} else if (code == -701) {
			log(string.Format("user closed the SDK UI, backed to game UI"));
		}
	}
	
	private void OnPurchaseCancelled(string orderId)
	{
		if(purchaseCancelled != null)
			purchaseCancelled(orderId);
		    
		Debug.Log("IAP Product purchase cancelled: ");
	}
	
	private void OnPurchaseFailed(string orderId)
	{
		if(purchaseFailed != null)
			purchaseFailed(orderId);
		
		Debug.Log("IAP Product purchase failed: ");
	}
	
	private void OnPurchaseSuccedded(string orderId)
	{
		if(purchaseSucceded != null)
			purchaseSucceded(orderId);
		
		RepeatGetCoinCount(5);
		
		Debug.Log("IAP Product purchase succedded: ");
	}
	
	private void OnPayCallback(int code, JsonData jsonOrder)
	{
		log(string.Format("UCCallbackMessage - OnPayCallback: code={0}", code));
		
		// On success the data is an order object. On failure, listeners receive only the code as
		// text.
		if (code == 0) {
			string orderId = (string)jsonOrder["orderId"];
			int payWayId = (int)jsonOrder["payWayId"];
			string payWayName = (string)jsonOrder["payWayName"];
			float orderAmount = 0;
			JsonData jsonAmount = jsonOrder["orderAmount"];
			// The amount may arrive as an int, a double or a numeric string; for example, "6.00"
			// becomes 6.0f. Anything that cannot be read leaves 0 and is only logged. The amount
			// feeds only the log line below.
			switch (jsonAmount.GetJsonType()) {
			case JsonType.Int:
				orderAmount = (int)jsonAmount;
				break;
			case JsonType.Double:
				orderAmount = (float)(double)jsonAmount;
				break;
			case JsonType.String:
				try {
					orderAmount = (float)Convert.ToDouble((string)jsonAmount);
				} catch (Exception e) {
					log("order amount is not a valid number" + e.ToString());
				}
				break;
			default:
				log("order amount is not a valid json number");

				break;
			}
			
			log(string.Format("UCCallbackMessage - received order info: code={0}, orderId={1}, orderAmount={2:0.00}, payWayId={3}, payWayName={4}", code, orderId, orderAmount, payWayId, payWayName));
			
			// Listeners get the order ID, not the amount or the pay method.
			OnPurchaseSuccedded(orderId);
			
		// https://uc.ucweb.com/upps/guide-gbk.html#errorCode
		} else if (code == -500) {
			// Code -500 is handled as a cancel and passes "-500" as the argument.
			OnPurchaseCancelled(code.ToString());
		} else {
			OnPurchaseFailed(code.ToString());
		}
	
	}
	
	private void OnUserCenter(int code, string msg)
	{
		log (string.Format("UCCallbackMessage - OnUserCenter: code={0}, msg={1}", code, msg));

		if (code == 0) {
			log (string.Format("user closed the user center UI, backed to game UI"));
		} else {
			log (string.Format("unknown error: code={0}, msg={1}", code, msg));
		}
	}
	
	private void OnUPointCharge(int code, string msg)
	{
		log (string.Format("UCCallbackMessage - OnUPointCharge: code={0}, msg={1}", code, msg));
		
		// Codes -701, -10 and -11 each get their own log message; any other code is logged as
		// unknown.
		if (code == -701) {			
			log (string.Format("user closed the user center UI, backed to game UI"));
		} else if (code == -10) {
			log (string.Format("not inited"));
		} else if (code == -11) {
			log (string.Format("not logined"));
		} else {
			log (string.Format("unknown error: code={0}, msg={1}", code, msg));
		}
		
	}
	
	private void OnEnterUI(int code, string msg)
	{
		log(string.Format("UCCallbackMessage - OnEnterUI: code={0}, msg={1}", code, msg));
		
	}
		
	private void OnIsUCVipResult(int code, bool isUCVip)
	{
		log(string.Format("UCCallbackMessage - OnIsUCVipResult: code={0}, isUCVip={1}", code, isUCVip));
		
		if (code == 0) {
			
		} else {
			log(string.Format("failed get whether or not current user is a UC VIP member: code={0}", code));
		}
		
	}
	
	private void OnGetUCVipInfoResult(int code, JsonData jsonUCVipInfo) {
		log(string.Format("UCCallbackMessage - OnGetUCVipInfoResult: code={0}, data={1}", code, jsonUCVipInfo.ToJson()));
		
		// On success the handler only logs status, grade, dates and each privilege, and stores
		// nothing. A missing key or a different value type makes a cast throw.
		if (code == 0) {			
			
			/*	sample
  "data":{  
    "status":1,
    "grade":1,
    "validFrom":"2012-09-24",
    "validTo":"2013-10-24",
    "pId":6,
    "pName":"免费试玩工具",
    "privilegeList":[  
      {  
        "pId":1,
        "pName":"java游戏免费送",
        "enjoy":1
      },
      {  
        "pId":2,
        "pName":"android游戏免费送",
        "enjoy":1
      },
      {  
        "pId":3,
        "pName":"goApp游戏免费送",
        "enjoy":1
      },
      {  
        "pId":4,
        "pName":"iphone游戏免费送",
        "enjoy":1
      },
      {  
        "pId":5,
        "pName":"Wap震动音效生活服务",
        "enjoy":1
      },
      {  
        "pId":6,
        "pName":"免费试玩工具",
        "enjoy":1
      },
      {  
        "pId":7,
        "pName":"无电话费大厅",
        "enjoy":1
      },
      {  
        "pId":8,
        "pName":"免费WiFi海量资源",
        "enjoy":1
      },
      {  
        "pId":9,
        "pName":"商务网盘无限空间",
        "enjoy":1
      },
      {  
        "pId":10,
        "pName":"拇指玩信息流量抵扣包",
        "enjoy":1
      }
	*/
			
			int status = (int)jsonUCVipInfo["status"];
			
			int grade = (int)jsonUCVipInfo["grade"];
			
			string validFrom= (string)jsonUCVipInfo["validFrom"];
			
			string validTo = (string)jsonUCVipInfo["validTo"];
			
			log(string.Format("status={0}, grade={1}, validFrom={2}, validTo={3}",
				status, grade, validFrom, validTo));
			
			JsonData jsonPList = jsonUCVipInfo["privilegeList"];
			
			// The privilege list is walked only if it is an array. Each entry must hold integer
			// enjoy and pId values.
			if(jsonPList.IsArray){
							
				int count = jsonPList.Count;
				
				JsonData jsonPrivilege;
							
				int enjoy = 0;
				
				int pId = 0;
				
				for (int i = 0; i < count; i++) {
					jsonPrivilege = jsonPList[i];
					
					enjoy = (int)jsonPrivilege["enjoy"];
					
					pId = (int)jsonPrivilege["pId"];
					
					log(string.Format("privilege list[{0}]: enjoy={1}, pId={2}",
						  i, enjoy, pId));
				}
				
			}

		} else {
			log(string.Format("failed get current user's UC VIP member info: code={0}", code));
		}
	}
	#endregion	OTHER_CALLBACK_HANDLER

	
	private void OnApplicationQuit()
	{
		// Shuts the SDK down when the application quits.
		UCGameSdk.exitSDK();
	}

			
	private void log(string msg)
	{
		// MonoBehaviour.print writes to the Unity log.
		print(msg);
	}
}
