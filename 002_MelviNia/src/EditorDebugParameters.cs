using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings read in place of the device's when the game runs in the editor: the servers, a
/// simulated connection and Facebook user, test data for the stores and social network, and
/// match options.
/// </summary>
public class EditorDebugParameters : MonoBehaviour
{
	[Serializable]
	public class Connection
	{
		public string DomainPath = "http://localhost:8888/";
		public string ServiceDomainPath = "http://localhost:8888/";
		public string CampaignsPath = "http://localhost:8888";
		public ServerType Domain = ServerType.Testing;
		public RuntimePlatform EditorPlatform = RuntimePlatform.OSXEditor;
		public bool isInternetAvailable = true;
		public float webServiceResponseDelay;
		public bool hasLocalAssetResources = true;
		public bool allowAssetBundleDownload;
		public UserIds User;
		public bool isLoggedInToFacebook;
	}

	[Serializable]
	public class Game
	{
		public bool loadTutorial;
		public List<BoostType> playerTeamBoost = new List<BoostType>();
	}

	public Connection ConnectionParameters = new Connection();
	public Game GameParameters = new Game();
	public StartMatchInformation EditorMatchStartData;

	public List<IAPProduct> coinPacks = new List<IAPProduct>();
	public List<IAPProduct> coinPacks_cn1 = new List<IAPProduct>();

	public List<SocialNetworkFriend> friends = new List<SocialNetworkFriend>();
	public List<PhotoTestingInfo> femalePhotos = new List<PhotoTestingInfo>();
	public List<PhotoTestingInfo> malePhotos = new List<PhotoTestingInfo>();

	public static EditorDebugParameters Instance { get; private set; }

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}
}
