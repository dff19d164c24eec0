/*
 * Works through a queue of asset bundle entries one at a time and reports each result through
 * AssetLoaded or AssetLoadFailed. Each entry comes either from a coroutine download run on the
 * given MonoBehaviour or, when server assets are off, from the local store. The per-entry fields
 * below are reset and then filled by those paths before FinishDownload reads them, so one instance
 * should run only one LoadAssetBundleList at a time.
 */
using MelviNia.Config;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This downloads an assetBundle and returns it's root object.
/// </summary>
public class DownloaderAssetBundle
{
    /// <summary>
    /// Invoked when the latest AssetBundle has been Downloaded
    /// </summary>
    public Action<UnityEngine.AssetBundle, GameObject, string> AssetLoaded;
    /// <summary>
    /// Invoked when the latest AssetBundle has been Downloaded
    /// </summary>
    public Action<string, string> AssetLoadFailed;

    private MonoBehaviour controller;
    private UnityEngine.Object loadedObj;
    /// <summary>
    /// The caller's own list. Entries are removed from it as they finish, so it is empty when the
    /// loop ends.
    /// </summary>
    private List<AssetBundleToGet> assetList;
    private string error;
    private AssetBundle objBundle;
    private Coroutine download;

    /// <summary>
    /// The entry at the head of the list, which the download, URL and unload steps all read.
    /// </summary>
    private AssetBundleToGet asset;
    private bool hasServerAssets;


    public DownloaderAssetBundle( MonoBehaviour controller, bool hasServerAssets )
    {
        this.controller = controller;
        this.hasServerAssets = hasServerAssets;
    }

    /// <summary>
    /// This methods begins downloading all assets in the asset list passed in (recursive) and 
    /// sends them off to the AssetFactory when they are downloaded.
    /// </summary>
    /// <param name="assetList"> A list of AssetBundles to download.</param>
    /// <returns></returns>
    public IEnumerator LoadAssetBundleList( List<AssetBundleToGet> assetList )
    {
        this.assetList = assetList;
    
        // Index 0 stays the current entry until it is removed after FinishDownload, so the helpers
        // can rely on asset.
        while ( assetList.Count > 0 )
        {
            asset = assetList[0];
            // Cleared so that a result or error from the previous entry cannot be reported for
            // this one.
            loadedObj = null;
            objBundle = null;
            error = null;
            download = null;
            
            SetDownloadSystem();
            // A started download is waited for before the entry is finished.
            if ( download != null )
            {
                yield return download;
            }
            FinishDownload();

            yield return new WaitForSeconds( 0.01f );
            // Removed only after the short wait.
            assetList.RemoveAt( 0 );
        }
    }

    private void SetDownloadSystem()
    {
        if ( hasServerAssets )
        {
            StartDownloadAssetBundle();
        }
        else 
        {
            GetAssetBundlesFromLocalStore();
        }
    }

    private void GetAssetBundlesFromLocalStore()
    {
        AssetBundleLocalGetter localGetter = new AssetBundleLocalGetter();
        // This path is synchronous and yields no bundle, so nothing is unloaded afterwards.
        loadedObj = localGetter.LoadNextLocalResource( asset.url );
        objBundle = null;
    }

    private void StartDownloadAssetBundle()
    {
        if ( CanDownloadAssetBundle )
        {
            download = controller.StartCoroutine( DownloadAssetBundle() );
        }
        else
        {
            // No coroutine is started, so download stays null and FinishDownload reports this
            // message as the error.
            error = "Asset not found in local resources: " + asset.url;
        }
    }

    private void FinishDownload()
    {
        // Success is judged only by whether an object was loaded. A local lookup that returns null
        // reports failure with a null error.
        if ( loadedObj == null )
        {
            DownloadFailed();
        }
        else
        {
            DownloadCompleted();
        }

        // Runs after the callbacks. Unload(false) frees the bundle but keeps objects already
        // loaded or instantiated from it.
        if ( asset.unloadBundle && objBundle != null )
        {
            objBundle.Unload( false );
        }
    }

    private void DownloadFailed()
    {
        if ( AssetLoadFailed != null )
        {
            // Both the log and the event happen only when a handler is attached.
            UnityLogger.LogS( "Failed to Download " + asset.url + " Asset", SupressedLogConfigKey.Download );
            AssetLoadFailed( asset.url, error );
        }
    }

    private void DownloadCompleted()
    {
        if ( AssetLoaded != null )
        {
            GameObject obj = null;
            if ( loadedObj != null )
            {
                // The handler receives an instantiated copy, and the bundle argument is always
                // null.
                obj = (GameObject)(UnityEngine.Object.Instantiate( loadedObj ));
            }
            AssetLoaded( null, obj, asset.url );
        }
    }

    private IEnumerator DownloadAssetBundle()
    {
        string urlWithDomain = GetAssetBundleURL(asset);
        CheckAssetBundleCache( asset, urlWithDomain);

        // Uses the cached copy when this exact version is cached; otherwise it downloads and
        // caches it.
        WWW wwwAsset = WWW.LoadFromCacheOrDownload( urlWithDomain, asset.version );
        yield return wwwAsset;

        error = GetError( urlWithDomain, wwwAsset );
        objBundle = GetAssetBundle( wwwAsset );
    }

    private AssetBundle GetAssetBundle( WWW wwwAsset )
    {
        if ( wwwAsset.assetBundle == null )
        {
            loadedObj = null;
        }
        else
        {
            // The bundle's main asset becomes the root object for this entry.
            loadedObj = wwwAsset.assetBundle.mainAsset;
        }

        return wwwAsset.assetBundle;
    }

    private string GetError( string urlWithDomain, WWW wwwAsset )
    {
        if ( wwwAsset.error != null )
        {
            Debug.LogError( "Error loading " + urlWithDomain + ": " + wwwAsset.error );
        }

        return wwwAsset.error;
    }

    private void CheckAssetBundleCache( AssetBundleToGet asset, string urlWithDomain )
    {
        if ( Caching.IsVersionCached( urlWithDomain, asset.version ) )
        {
            UnityLogger.LogS( "Loading "+urlWithDomain+" From Cache", SupressedLogConfigKey.Download );
        }
        else
        {
            UnityLogger.LogS( "Downloading "+urlWithDomain+" Asset", SupressedLogConfigKey.Download  );
        }
    }

    private string GetAssetBundleURL( AssetBundleToGet asset )
    {
        if ( asset.urlAlreadyIncludesDomainPath == false )
        {
            // For example, a DomainPath of "D", a folder of "F/" and a url of "a.bundle" give
            // "DF/a.bundle".
            return GlobalParams.Instance.DomainPath + GlobalParams.Instance.AssetBundleFolder + asset.url;
        }
        else
        {
            return asset.url;
        }
    }

    private bool CanDownloadAssetBundle
	{
		get
        {
	        return loadedObj == null && CanDownloadAssetBundleInEditor;
		}
	}

	private bool CanDownloadAssetBundleInEditor
	{
	    get
        {
	        // Outside the editor this is always true; in the editor, downloads need the debug
	        // flag.
	        return Application.isEditor == false || EditorDebugParameters.Instance.ConnectionParameters.allowAssetBundleDownload;
	    }
	}
}
