/*
 * Lets the player pick a game server before the start level loads. It shows a loading message,
 * then fetches a server list JSON whose path is built from the domain path and the bundle version.
 * It creates one list item per entry; picking an item stores that server's URL, name and ID in
 * static fields and loads StartLevel. On failure a connection error appears, and its accept button
 * retries the request.
 */
using UnityEngine;
using MelviNia.Config;

public class SelectServerPrecinct : MonoBehaviour
{
	public GameObject contentUI;	
	public UIScrollList list;	
	public ItemSelectPrecinct itemSelectPrecinct;		
	private SelectPrecinctService selectPrecinctService;
	/// <summary>
	/// These fields are static so the chosen server is still readable through the static properties
	/// after the level load in OnSelect; they stay empty or zero until a server is picked.
	/// </summary>
	private static string serverURL = string.Empty;
	private static string serverName = string.Empty;
	public static bool isGetDomainByServer;
	private static int serverID;

	public static string currentServerURL {
		get {
			return serverURL;
		}
	}

	public static string currentServerName {
		get {
			return serverName;
		}
	}
	
	public static int currentServerID {
		get {
			return serverID;
		}
	}
	
	void Start(){
		RequestForServerList();	
	}
	
	/// <summary>
	/// Handles a successful request: it detaches both handlers, shows the content and adds one item
	/// per server, with OnSelect as each item's callback.
	/// </summary>
	void Initialize() {		
		isGetDomainByServer = true;
		selectPrecinctService.SucceededEvent -= Initialize;
		selectPrecinctService.FailedEvent -= OnRequestServerListError;
		LoadingMessage.Instance.HideMessage ();
		
		contentUI.SetActive (true);
		LoadingMessage.Instance.HideMessage ();
		
		ServerPrecinctInfoList result = (ServerPrecinctInfoList)selectPrecinctService.Info;
		var count = result.serverPrecinctInfoList.Count;
		UnityLogger.LogS(count+" num items to Select Precinct",SupressedLogConfigKey.Services);
		
		for (var i = 0; i < count; i++) {
			
			var locale = result.serverPrecinctInfoList[i];
			var item = (ItemSelectPrecinct)GameObject.Instantiate (itemSelectPrecinct);
			item.OnSelectItem = OnSelect;
			// Set after instantiation, because the setter writes the name into the new item's
			// label.
			item.PrecinctInfo = locale;
			list.AddItem (item.GetComponent<UIListItemContainer>());
		}		
	}
	
	void OnSelect(ServerPrecinctInfo precinct){		
		serverURL = precinct.serverPrecinctURL;
		serverName = precinct.serverPrecinctName;
		serverID = precinct.serverPrecinctID;		
		Application.LoadLevel("StartLevel");
	}
	
	public void RequestForServerList(){		
		LoadingMessage.Instance.ShowMessage();
		contentUI.SetActive (false);
		LoadingMessage.Instance.ShowMessage();
		selectPrecinctService = new SelectPrecinctService();
		selectPrecinctService.SucceededEvent += Initialize;
		selectPrecinctService.FailedEvent +=OnRequestServerListError;
		selectPrecinctService.StartService(this, GlobalParams.Instance.DomainPath + Helpers.GetBundleVersion() + "_servers.json");
	}
	
	void OnRequestServerListError(WebServiceErrorCodes code, string _error)
	{
		selectPrecinctService.SucceededEvent -= Initialize;
		selectPrecinctService.FailedEvent -= OnRequestServerListError;
		AlertMessage.Instance.Show(AlertMessage.Instance.connectionError);		
		AlertMessage.Instance.connectionError.buttonAccept.TempPressDelegate = () => {			
			RequestForServerList();
		};
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))  
		{
			// If the current alert is the quit dialog, Escape quits; if another alert is visible,
			// Escape is ignored.
			if(AlertMessage.Instance.Descriptor != null)
			{
				if(AlertMessage.Instance.Descriptor ==  AlertMessage.Instance.quitApp)
					Application.Quit();
				else if(AlertMessage.Instance.IsVisible)
					return;
			}
				
			Loader loader = (Loader)FindObjectOfType(typeof(Loader));
			// The quit dialog opens only when no enabled Loader exists and Helpers.ClosePopUp
			// returns false.
			if((loader == null || loader.enabled == false) && !Helpers.ClosePopUp())
			{
				AlertMessage.Instance.Show(AlertMessage.Instance.quitApp);
				AlertMessage.Instance.quitApp.buttonAccept.TempPressDelegate = () => {
					Application.Quit();
				};
			}
		}
	}
}
