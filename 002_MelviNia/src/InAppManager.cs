/*
 * Declares the store identifiers and IAPManager, the scene singleton that picks one IIAPPlatform
 * in Awake and forwards purchase requests to it. In the editor, and in builds that GlobalParams
 * flags as Chinese, androidMarket picks one of the Chinese store classes. Otherwise it picks the
 * SamsungApps or GooglePlay class, or a dummy. Platform services are started with
 * IAPManager.Instance, and OnDisable passes the platform its Dispose call.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 应用商店配置类
/// </summary>
public enum IAPPlatformID
{
	SamsungApps,
	GooglePlay,
	
	ZQ,
	Nd91,
	UC,
	MI,
	WDJ,
	DUOKU,
	DOWNJOY,
	Qihu360,
	ANZHI,
	OPPO,
	KUAIYONG,
	HUAWEI,
	PP,
	StoreKit,
	Dummy,
	None,
	AppStore,
	TONGBUTUI,
}


public class IAPManager : MonoBehaviour 
{
	[SerializeField]
	private string googlePlayPublicKey;
	
	[SerializeField]
	private IAPPlatformID androidMarket;
	public IAPPlatformID AndroidMarket
	{
		get{ return androidMarket;}
	}

	public string Prefix {get {return "co.talvania.sssoccer.";} }
	
	public void SetAndroidMarket(IAPPlatformID id)
	{
		androidMarket = id;
	}
	
	private static IAPManager instance;
	public static IAPManager Instance {
		get {
			return instance;
		}
	}
	
	private IIAPPlatform iapPlatform;
	public IIAPPlatform IAPPlatform {
		get {
			return iapPlatform;
		}
	}

	public bool AreProductsLoaded
	{
		// Counts the platform's loaded list, so this turns true only after RequestAllProductData
		// has succeeded.
		get { return iapPlatform.Products.Count > 0; }
	}
	
	public bool PurchaseProduct(IAPProductID id)
	{	
		if(iapPlatform.CanMakePayments)
		{
			if (AreProductsLoaded) {
				// True means the request was handed on, not that the purchase went through.
				// Outcomes arrive later as platform events, and the quantity is always 1.
				iapPlatform.CallPurchaseProduct(id, 1);
				return true;
			} 
			else 
			{	Debug.Log ("Purchase of " + id + " failed because product list is not loaded yet.");
				return false;
			}
		}
		else
		{
			Debug.Log ("Purchase of " + id + " failed because purchases are forbidden on this device.");
			return false;
		}
	}
	
	private void Awake()
	{
		// Only the first IAPManager becomes Instance and picks a platform. Any later one keeps
		// iapPlatform null.
		if (instance == null) {			
			instance = this;
			if (Application.isEditor) {
				// The editor always takes the Chinese path, whatever IsBuildForChinese says.
				iapPlatform = GetChineseAndroidMarket();
			} else {
				iapPlatform = GetStoreForMobile();
			}
		}
	}
	
	private IIAPPlatform GetStoreForMobile()
	{
		return GetAndroidIIAPP();
	}
	private IIAPPlatform GetAndroidIIAPP()
	{
		if(GlobalParams.Instance.IsBuildForChinese)
		{
			return GetChineseAndroidMarket(); 
		}
		else
		{
			return GetAndroidMarket();
		}
	}
	private IIAPPlatform GetChineseAndroidMarket()
	{
		// Any id without a case below, such as GooglePlay or None, keeps this EditorIAPPlatform.
		IIAPPlatform iap = new EditorIAPPlatform();
		
		switch(androidMarket)
		{
			case IAPPlatformID.ZQ:
				iap = new ZQStorePlatform();
				break;
			case IAPPlatformID.DUOKU:
				iap = new DuokuStorePlatform();
				break;
			case IAPPlatformID.DOWNJOY:
				iap = new DownJoyStorePlatform();
				break;
			case IAPPlatformID.MI:
				iap = new MIStorePlatform();
				break;
			case IAPPlatformID.Nd91:
				iap = new Nd91StorePlatform();
				break;
			case IAPPlatformID.UC:
				iap = new UCStorePlatform();
				break;
			case IAPPlatformID.WDJ:
				iap = new WandoujiaStorePlatform();
				break;
			case IAPPlatformID.Qihu360:
				iap = new QihuooStorePlatform();
				break;
			
			case IAPPlatformID.ANZHI:
				iap = new AnZhiStorePlatform();
				break;
			case IAPPlatformID.OPPO:
				iap = new OPPOStorePlatform();
				break;
			case IAPPlatformID.KUAIYONG:
				iap = new KuaiYongStorePlatform();
				break;
			case IAPPlatformID.HUAWEI:
				iap = new HuaWeiStorePlatform();
				break;
			case IAPPlatformID.PP:
				iap = new PPStorePlatform();				
				break;
		}
		return iap;
	}
	
	private IIAPPlatform GetAndroidMarket()
	{

		if (androidMarket == IAPPlatformID.SamsungApps) {
			return new SamsungPlasmaPlatform();
		} else if (androidMarket == IAPPlatformID.GooglePlay) {
			return new GoogleIABPlatform(googlePlayPublicKey);
		} else {
			// Every id other than SamsungApps and GooglePlay, including the Chinese ones, gets
			// DummyIAPPlatform here.
			return new DummyIAPPlatform();
		}
	}
	
	private void OnDisable()
	{
		iapPlatform.Dispose();		
	}
	
	private void RegisterCallbacks()
	{
		iapPlatform.ProductListReceived += OnProductListReceived;
		iapPlatform.ProductListRequestFailed += OnProductListRequestFailed;
		iapPlatform.PurchaseCancelled += OnPurchaseCancelled;
		iapPlatform.PurchaseFailed += OnPurchaseFailed;
		iapPlatform.PurchaseSuccedded += OnPurchaseSuccedded;
	}
	
	private void OnProductListReceived(IAPPlatformID id)
	{
		Debug.Log("IAP Product list received (" + iapPlatform.Products.Count + " products loaded)");
	}

	void OnProductListRequestFailed (IAPPlatformID id, string error)
	{
		Debug.Log("IAP Product list request failed: " + error);
	}

	void OnPurchaseCancelled (IAPProductID prodId, IAPPlatformID platId, string error)
	{
		Debug.Log("IAP Product purchase cancelled: " + error);
	}

	void OnPurchaseFailed (IAPProductID prodId, IAPPlatformID platId, string error)
	{
		Debug.Log("IAP Product purchase failed: " + error);
	}	
	
	void OnPurchaseSuccedded (IAPProductID id, int quantity,IAPPlatformID platId,System.Collections.Hashtable transactionData)
	{
		Debug.Log("IAP Product purchase succedded: " + id);
	}
}
