/*
 * Android bridge whose Java class is created in Awake, outside the editor. When GlobalParams marks
 * a Chinese build, the plugin is initialized with a login at once. Login outcomes arrive in
 * onLoginResult as numeric codes; on success, the UID is fetched from the plugin and raised
 * through connectionSuccededEvent. Purchase callbacks receive "serial|productId" and pass on only
 * the product ID.
 */
using UnityEngine;
using System;

public class Nd91PlatformManager : ChinesePlatformBase
{

    public event Action<string, string, int> connectionSuccededEvent;
    public event Action connectionFailed;

    public event Action<string> purchaseSucceded;
    public event Action<string> purchaseFailed;
    public event Action<string> purchaseCancelled;

    public const string SERVER = "http://203.0.113.10/";

    public string str_appID_IOS = "YOUR_APP_ID";
    public string str_appKey_IOS = "YOUR_APP_KEY";

    public bool isDebug = true;

    /// <summary>
    /// Each Awake overwrites it; Instance and instance refer to the same object.
    /// </summary>
    static Nd91PlatformManager instance;

    public static Nd91PlatformManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        IsUserLogin = false;
        instance = this;

        // In the editor, Awake stops before creating the plugin class and before any login starts.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            return;

        ChinesePlatformBase.androidPlugins = new AndroidJavaClass("com.nd91.nd91.Nd91Plugins");

        if (GlobalParams.Instance.IsBuildForChinese)
            Init_Login();
    }


    public static void Init_Login()
    {
        // ChineseNetworksManager calls this again after a failed login, so each retry initializes
        // the plugin anew. str_appID must be an integer string, or int.Parse throws.
        androidPlugins.CallStatic("Init", Instance.name, int.Parse(Instance.str_appID), Instance.str_AppKey, instance.isDebug);
    }

    public static void Logout()
    {
        // The flag is cleared before the plugin call, so the user reads as signed out even if that
        // call throws.
        instance.IsUserLogin = false;
        androidPlugins.CallStatic("Logout");
    }
	
    public static void ShowToolBar()
    {
    }
	
    public static void HideToolBar()
    {
    }

    public void PurchaseProduct(string serial, string productIdentifier, string productName, string productDescrip, int price, int quantity)
    {
    }

    public void PurchaseProductAsyn(string serial, string productIdentifier, string productName, string productDescrip, int price, int quantity)
    {
    }
	
    public static void GamePause() //暂停
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
        }
    }
	
    public static void GamePauseBeforeCallBack() //暂停Before
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }
        }
    }
	
    public static void GamePauseExit() //退出弹出框
    {
    }

    public string GetUserID()
    {
        string DHID = string.Empty;
        // The current uin is fetched from the plugin synchronously.
        DHID = androidPlugins.CallStatic<string>("GetUin");
        return DHID;
    }
	
    public string GetSesionID()
    {
        string DHID = string.Empty;
        // The Java method name is passed exactly as written and has to match the plugin.
        DHID = androidPlugins.CallStatic<string>("GetSesisonID");
        return DHID;
    }

    //拿取uid sessionID
    void onSetUIDAndSessionID(string UidAndSessionID)
    {
        Debug.Log("UidAndSessionID:" + UidAndSessionID);
        // Expects "uid;session"; without ';' the second index throws.
        string[] uidAndSessionID = UidAndSessionID.Split(';');
        str_UID = uidAndSessionID[0];
        str_SessionID = uidAndSessionID[1];
    }
	
	public void ExistGame(string str)//退出游戏
	{
		Application.Quit();	
	}
	
    void OnApplicationPause(bool b_isPause)
    {
        // Resuming (false) calls GamePause, and pausing (true) calls GamePauseBeforeCallBack.
        if (b_isPause == false)
        {
            GamePause();
        }
        else
        {
            GamePauseBeforeCallBack();
        }
    }

    public string GetSerial()
    {
        // Random.Range with ints excludes the upper bound, so serials run from "100" to "999999".
        // Nothing stops two calls from returning the same serial.
        return UnityEngine.Random.Range(100, 1000000).ToString();
    }

    void Update()
    {
		// On Android the back button arrives as Escape.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GamePauseExit();
		}
    }

    #region Callbacks

    void onLoginResult(string code)
    {
        Debug.Log("onLoginResult: " + code);
        // Non-numeric codes throw. Code 0 reads the UID from the plugin and raises success with it
        // as both snuid and passID under TwentyNineEleven. Code -2 does nothing. Code -12 marks
        // the user signed out and raises connectionFailed, which ChineseNetworksManager answers
        // with a delayed re-login. Other codes are ignored.
        switch (int.Parse(code))
        {
            case 0://成功
                str_UID = GetUserID();
                IsUserLogin = true;
                if (connectionSuccededEvent != null)
                {
                    connectionSuccededEvent(str_UID, str_UID, (int)SocialNetworksIDs.TwentyNineEleven);
                }
                break;
            case -2:
                break;
            case -12:
                IsUserLogin = false;
                if (connectionFailed != null)
                {
                    connectionFailed();
                }
                break;
        }
    }

    void onExistGame(string code)
    {
        Debug.Log("onExistGame: " + code);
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

    string[] GetSerialAndProductIdentifier(string str)
    {
        // For "482|coins_100" the result is ["482", "coins_100"], and the callers below use index
        // 1.
        return str.Split('|');
    }

    void OnPurchaseCancelled(string serialproductIdentifier)
    {
        if (purchaseCancelled != null)
        {
            // The split runs only when a listener exists; text without '|' then throws on index 1.
            purchaseCancelled(GetSerialAndProductIdentifier(serialproductIdentifier)[1]);
        }
        Debug.Log("IAP Product purchase cancelled: ");
    }
    void OnPurchaseFailed(string serialproductIdentifier)
    {
        if (purchaseFailed != null)
        {
            purchaseFailed(GetSerialAndProductIdentifier(serialproductIdentifier)[1]);
        }
        Debug.Log("IAP Product purchase failed: ");
    }
    void OnPurchaseSuccedded(string serialproductIdentifier)
    {
        if (purchaseSucceded != null)
        {
            purchaseSucceded(GetSerialAndProductIdentifier(serialproductIdentifier)[1]);
        }
        // RepeatGetCoinCount gets 5 after listeners are told.
        RepeatGetCoinCount(5);
        Debug.Log("IAP Product purchase succedded: ");
    }
    void OnPurchaseSucceddedSerial(string Serial)
    {
        Debug.Log("IAP Product purchase succedded: ");
    }
    #endregion
}
