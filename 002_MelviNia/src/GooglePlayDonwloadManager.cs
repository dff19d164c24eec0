using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayDonwloadManager : MonoBehaviour
{
    #region Private

    private Action OnGooglePlayExpansionDownloaded = null;

    #endregion

    #region Public

    public void LoadGooglePlayExpansionFile(Action callback)
    {
        // Stored before the Android check, so on other platforms the callback is kept but never
        // run.
        OnGooglePlayExpansionDownloaded = callback;
        
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            Debug.LogWarning("Use GooglePlayDownloader only on Android device!");
            return;
        }

        string expPath = GooglePlayDownloader.GetExpansionFilePath();

        if (expPath == null)
        {
            Debug.LogError("External storage is not available!");
        }
        else
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (Debug.isDebugBuild)
            {
                Debug.Log("Main obb path: " + ((mainPath == null) ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)));
            }

            if (mainPath == null)
            {
                GooglePlayDownloader.FetchOBB();
            }

            StartCoroutine(StartSessionOnOBBLoaded(expPath, mainPath));
        }
    }

    #endregion

    #region Private

    IEnumerator StartSessionOnOBBLoaded(string expPath, string mainPath)
    {
        // Polls every half second until the downloader reports a main OBB path.
        while (mainPath == null)
        {
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (Debug.isDebugBuild)
            {
                Debug.Log("waiting mainPath " + mainPath);
            }
        }
        string uri = "file://" + mainPath;
        if (Debug.isDebugBuild)
        {
            Debug.Log("downloading " + uri);
        }
        // Loads the local OBB file through the WWW cache, using version 0.
        WWW www = WWW.LoadFromCacheOrDownload(uri, 0);

        yield return www;

        DownaloadedComplete(www);
    }

    void DownaloadedComplete(WWW www)
    {
        // The callback runs only when loading succeeded; an error is only logged.
        if (www.error != null)
        {
            Debug.LogError("StartSessionOnOBBLoaded-> www error: " + www.error);
        }
        else if (OnGooglePlayExpansionDownloaded != null)
        {
            OnGooglePlayExpansionDownloaded();
        }
    }

    #endregion
}
