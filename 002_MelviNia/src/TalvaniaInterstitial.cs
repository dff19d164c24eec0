/*
 * Shows a full-screen promotional panel with a downloaded image, only in builds flagged
 * IsBuildForChinese. It can appear when the app resumes, at most once per 60 seconds of real time.
 * The image loads in a coroutine, and the panel's two buttons open the app link or close the
 * panel.
 */
using UnityEngine;
using System.Collections;

public class TalvaniaInterstitial : MonoBehaviour
{
    [SerializeField]
    private UISSSButton buttonClose;
    [SerializeField]
    private UISSSButton buttonApp;
    [SerializeField]
    private SimpleSprite image;

    private UIPanel panel;

    private string imageURL;
    
    private string ImageURL
    {
        get { return imageURL; }
        set { SetImageURL (value); }
    }

    private string AppURL { get; set; }

    /// <summary>
    /// Cooldown in seconds. A panel shown at realtime 100 blocks the next one until after 160.
    /// </summary>
    private float probation = 60f;

    private bool CanShow
    {
        get { return (GlobalParams.Instance.TimeToShowChineseInterstitial < Time.realtimeSinceStartup); }
    }
    
    private void Awake()
    {
        if (!GlobalParams.Instance.IsBuildForChinese)
		{
			// Other builds remove the object. Unity applies Destroy at the end of the frame, so
			// the rest of Awake still runs.
			Object.Destroy(gameObject);
		}
		
        panel = GetComponent<UIPanel>();
    }
    
    private void Start()
    {
        buttonApp.OnPressDelegate = GoToAppURL;
        buttonClose.OnPressDelegate = CloseInterstitial;
    }

    private void OnApplicationPause(bool pause)
    {
        if (!pause && CanShow)
        {
            ShowInterstitial(string.Empty, string.Empty);
        }
    }
    
    private void ShowInterstitial(string appUrl, string imageUrl)
    {
        AppURL = appUrl;
        ImageURL = imageUrl;
        
        panel.BringIn();
        GlobalParams.Instance.TimeToShowChineseInterstitial = Time.realtimeSinceStartup + probation;
    }

    private void SetImageURL(string value)
    {
        StartCoroutine(GetImageFromURL(value));
    }
    
    private IEnumerator GetImageFromURL(string value)
    {
        WWW tempURL = new WWW(value);
        
        yield return tempURL;
        
        // The image and imageURL change only after a successful download that yields a texture;
        // otherwise the previous image stays.
        if (tempURL.error == null && tempURL.texture != null)
        {
            imageURL = value;
            SetImageFromURL(tempURL);
        }
    }
    
    private void SetImageFromURL(WWW tempURL)
    {
        Texture2D texture = tempURL.texture;
        image.SetTexture(texture);
        image.UpdateUVs();
        
        image.SetColor(new Color(1, 1, 1, 1));
    }
    
    private void GoToAppURL()
    {
        UnityEngine.Application.OpenURL(AppURL);
        CloseInterstitial();
    }   
    
    private void CloseInterstitial()
    {
        // Closing makes the image fully transparent; SetImageFromURL restores full alpha when a
        // new image arrives.
        image.SetColor(new Color(1, 1, 1, 0));
        panel.Dismiss();
    }
}
