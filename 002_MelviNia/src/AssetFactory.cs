using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads asset bundles one after another, from the server or from the local resources, and
/// reports each as loaded (with its instantiated root object) or failed.
/// </summary>
public class AssetFactory : MonoBehaviour
{
	public LocalAssetInfoContainer localAssetInfo;

	public event Action<AssetBundle, GameObject, string> AssetLoaded;
	public event Action<string, string> AssetLoadFailed;

	public static AssetFactory Instance { get; private set; }

	private DownloaderAssetBundle downloader;
	private List<AssetBundleToGet> pendingAssets = new List<AssetBundleToGet>();
	private bool isLoading;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		localAssetInfo.Initialize();
	}

	/// <summary>
	/// Queues the bundles; they are loaded in order after any queued before.
	/// </summary>
	public void LoadAssets(List<AssetBundleToGet> assets)
	{
		pendingAssets.AddRange(assets);
		if (!isLoading)
		{
			StartCoroutine(LoadPendingAssets());
		}
	}

	private IEnumerator LoadPendingAssets()
	{
		isLoading = true;
		if (downloader == null)
		{
			downloader = new DownloaderAssetBundle(this, !GlobalParams.Instance.HasLocalAssetResources);
			downloader.AssetLoaded = OnAssetLoaded;
			downloader.AssetLoadFailed = OnAssetLoadFailed;
		}
		// The downloader empties the list as it goes, including entries queued meanwhile.
		while (pendingAssets.Count > 0)
		{
			yield return StartCoroutine(downloader.LoadAssetBundleList(pendingAssets));
		}
		isLoading = false;
	}

	private void OnAssetLoaded(AssetBundle bundle, GameObject root, string url)
	{
		if (AssetLoaded != null)
		{
			AssetLoaded(bundle, root, url);
		}
	}

	private void OnAssetLoadFailed(string url, string error)
	{
		if (AssetLoadFailed != null)
		{
			AssetLoadFailed(url, error);
		}
	}
}
