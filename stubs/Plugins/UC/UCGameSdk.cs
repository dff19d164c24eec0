// Stand-in for the UC game SDK's Unity bridge (UCGameSdk, UCConfig). The SDK answers by sending a JSON message
// {"callbackType":…,"code":…,"data":…} to OnUCGameSdkCallback on the game object named at init.
// Login succeeds as the device's UC user, whose session id the SDK keeps in the save (one per save); every
// payment is cancelled (code -500, "unpaid") unless a test has called UCGameSdk.SetNextPayPaid; the game's data of the last
// one asked for (its customInfo) is kept.
using System.Collections;
using UnityEngine;

public static class UCConfig
{
	public static bool logined;
}

public static class UCGameSdk
{
	static string receiver, sid = "";
	static bool payPaid;

	/// <summary>The game's own data of the last payment asked for (customInfo: its product and server).</summary>
	public static string LastPayCustomInfo { get; private set; }

	/// <summary>For tests only: the next payment succeeds.</summary>
	public static void SetNextPayPaid()
	{
		payPaid = true;
	}

	static void Answer(string type, int code, object data)
	{
		string json = MiniJSON.jsonEncode(new Hashtable { { "callbackType", type }, { "code", code }, { "data", data } });
		NativeCallbacks.Post(() =>
		{
			GameObject go = receiver == null ? null : GameObject.Find(receiver);
			if (go != null)
			{
				go.SendMessage("OnUCGameSdkCallback", json, SendMessageOptions.DontRequireReceiver);
			}
		});
	}

	public static void InitSDKEX(string gameObject, bool debugMode, int cpId, int gameId, int serverId, string serverName,
		bool enablePayHistory, bool enableLogout, int logLevel, int loginUISwitch, int orientation)
	{
		receiver = gameObject;
		Answer("InitSDK", 0, "init ok");
	}

	public static void login(bool enableGameAccount, string gameUserName)
	{
		sid = PlayerPrefs.GetString("UCGameSdk.sid", System.Guid.NewGuid().ToString("N"));
		PlayerPrefs.SetString("UCGameSdk.sid", sid);
		Answer("Login", 0, "login ok");
	}

	public static string getSid()
	{
		return sid;
	}

	public static void submitExtendData(string type, string data)
	{
		Debug.Log("UCGameSdk.submitExtendData " + type + ": " + data);
	}

	public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade,
		string customInfo, string notifyUrl)
	{
		LastPayCustomInfo = customInfo;
		if (!payPaid)
		{
			Answer("Pay", -500, "pay cancelled");
			return;
		}
		payPaid = false;
		Answer("Pay", 0, new Hashtable { { "orderId", System.Guid.NewGuid().ToString("N") }, { "payWayId", 1 }, { "payWayName", "test" }, { "orderAmount", amount } });
	}

	public static void createFloatButton() { }

	public static void showFloatButton(int x, int y, bool visible) { }

	public static void destroyFloatButton() { }

	public static void exitSDK() { }
}
