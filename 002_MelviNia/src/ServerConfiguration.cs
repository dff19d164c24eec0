/*
 * Resolves server base URLs and the asset-bundle folder for the running build. Each getter checks
 * the editor first, taking values from EditorDebugParameters, then the web player, which uses its
 * own dataPath. iOS and Android map the ServerType chosen at build time through the private
 * switches, and other platforms fall back to fixed live addresses. GetServerType maps a domain
 * string back to a ServerType.
 */
using UnityEngine;


public class ServerConfiguration {

	#region Constructor
	public ServerConfiguration () {
	}
    #endregion

    #region Public Methods
	/// <summary>
	/// The whole string must match exactly, scheme, port and trailing slash included; any string
	/// not listed, such as a listed domain without its trailing slash, counts as Live.
	/// </summary>
	public ServerType GetServerType(string domain) {
		switch (domain) {
			case "http://dev.gamestudio.example/" :
            case "https://dev.gamestudio.example/" :
				return ServerType.Development;

			case "http://test.gamestudio.example/" :
            case "https://test.gamestudio.example/" :
			case "https://test.gamestudio.example:444/" :
            case "http://localhost:8888/":
			case "http://10.0.1.50/sss/" :
				return ServerType.Testing;

			default :
				return ServerType.Live;
		}
	}

	public string GetDomain( ServerType mobileBuiltServer ) {
		// The editor check comes first, so the editor debug settings win over any platform value.
		if ( Application.isEditor ) {
			return EditorDebugParameters.Instance.ConnectionParameters.DomainPath;
		} else if ( Application.isWebPlayer ) {
			return Application.dataPath + "/";
		} else if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) {
			return GetDomainForMobiles( mobileBuiltServer );
		} else {
			return "http://www.streetgame.example/";
		}
	}

	public string GetServiceDomain(ServerType mobileBuiltServer ) {
		if ( Application.isEditor ) {
			return EditorDebugParameters.Instance.ConnectionParameters.ServiceDomainPath;
		} else if ( Application.isWebPlayer ) {
			return Application.dataPath + "/";
		} else if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) {
			return GetServerDomainForMobiles( mobileBuiltServer );
		} else {
			return "http://api.streetgame.example/";
		}
	}

	/// <summary>
	/// The brand campaigns' server, with no trailing slash. The editor takes it from the debug
	/// parameters.
	/// </summary>
	public string GetCampaignsURL( ServerType mobileBuiltServer ) {
		if ( Application.isEditor ) {
			return EditorDebugParameters.Instance.ConnectionParameters.CampaignsPath;
		} else {
			return GetCampaingsURLForMobiles( mobileBuiltServer );
		}
	}

	public string GetAssetBundleFolder() {
		if ( Application.isEditor ) {
			return GetAssetBundleFolderForEditor();
		} else {
			return GetAssetBundleFolderPlatform();
		}
	}

	public bool IsInternetConnectionAvailable() {
		// Needs device reachability above NotReachable; in the editor it also needs the
		// isInternetAvailable debug flag, so setting that flag to false makes the editor report no
		// connection even while online.
		return (Application.internetReachability > NetworkReachability.NotReachable) && (!Application.isEditor || EditorDebugParameters.Instance.ConnectionParameters.isInternetAvailable );
	}

    #endregion

    #region Private Methods

    string GetDomainForMobiles( ServerType mobileBuiltServer ) {
		switch ( mobileBuiltServer ) {
		case ServerType.Development :
			return "http://dev.gamestudio.example/";

		case ServerType.Testing :
			return "http://test.gamestudio.example/";

		// Both China server types return the same domain, and only this mapping separates them
		// from Live: the service and campaigns mappings send them to their live defaults.
		case ServerType.ChinaLive:
			return "http://203.0.113.23/";

		case ServerType.ChinaTest:
			return "http://203.0.113.23/";

		default :
			return "http://www.streetgame.example/";
		}
	}

	string GetServerDomainForMobiles( ServerType mobileBuiltServer ) {
		switch ( mobileBuiltServer ) {
		case ServerType.Development :
			return "http://api.dev.gamestudio.example/";

		case ServerType.Testing :
			return "http://api.test.gamestudio.example/";

		default :
			return "http://api.streetgame.example/";
		}
	}


	/// <summary>
	/// Unlike the other domains these have no trailing slash; Development and Testing share the dev
	/// campaigns server.
	/// </summary>
	string GetCampaingsURLForMobiles( ServerType mobileBuiltServer ) {
		switch ( mobileBuiltServer ) {
			case ServerType.Development:
			case ServerType.Testing:
				return "http://campaigns-dev.gamestudio.example";
			case ServerType.Live:
			default:
				return "http://campaigns.gamestudio.example";
		}
	}

	/// <summary>
	/// Picks the folder for the platform chosen in the editor debug parameters rather than the
	/// editor's own platform; OSXEditor and every unlisted platform get the web folder.
	/// </summary>
	string GetAssetBundleFolderForEditor() {
		if ( EditorDebugParameters.Instance.ConnectionParameters.EditorPlatform == RuntimePlatform.OSXEditor ) {
			return "Webgameassets/";
		} else if ( EditorDebugParameters.Instance.ConnectionParameters.EditorPlatform == RuntimePlatform.IPhonePlayer ) {
			return "IOSgameassets/";
		} else if ( EditorDebugParameters.Instance.ConnectionParameters.EditorPlatform == RuntimePlatform.Android ) {
			return "Androidgameassets/";
		} else{
			return "Webgameassets/";
		}
	}

	string GetAssetBundleFolderPlatform() {
		if ( Application.isWebPlayer ) {
			return "Webgameassets/";
		} else if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
			return "IOSgameassets/";
		} else if ( Application.platform == RuntimePlatform.Android ) {
			return "Androidgameassets/";
		} else {
			return "Webgameassets/";
		}
	}

	#endregion
}
