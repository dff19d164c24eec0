/*
 * Holds the state shared by the platform bridges: a static Android plugin handle that each
 * subclass assigns in Start, login fields, and a poll that refreshes currency after a purchase
 * until the totals change.
 */
using UnityEngine;

public class ChinesePlatformBase : MonoBehaviour
{
    public bool IsUserLogin { get; set; }
    public string str_appID;
    public string str_AppKey;
    protected UpdateCurrencyService updateUserDataService;
    protected string str_token ;
    protected string str_UID ;
    protected string str_SessionID;
    /// <summary>
    /// Static and protected, so whichever subclass assigns it last sets it for all of them.
    /// </summary>
    protected static AndroidJavaClass androidPlugins;

    public static void InitSdk(string unityCallBackGameObject, string gameId, string appkey, int screenOrien)
    {
        androidPlugins.CallStatic("InitSDK", unityCallBackGameObject, gameId, appkey,screenOrien);
    }

    protected int i_repeatRefreshCount = 5 ;

    protected void RepeatGetCoinCount(int repeatTime = 5)
    {
        i_repeatRefreshCount = repeatTime ;
        // Snapshots the coins as "silver|gold", for example "120|5", before polling starts.
        LocalStorage.CoinCount = GlobalParams.Instance.SilverCoins + "|" + GlobalParams.Instance.GoldCoins ;
        UpdaterCoinCount();
    }

    protected void UpdaterCoinCount()
    {   
        // While tries remain and the totals still match the snapshot, this requests an update and
        // checks again in 2 seconds; 5 tries means at most 5 requests over about 10 seconds.
        if(i_repeatRefreshCount > 0 && LocalStorage.CoinCount== (GlobalParams.Instance.SilverCoins + "|" + GlobalParams.Instance.GoldCoins) )
        {
            updateUserDataService = new UpdateCurrencyService();
            updateUserDataService.StartService(IAPManager.Instance);
            i_repeatRefreshCount -- ;
            base.Invoke("UpdaterCoinCount",2f);
        }
        else
        {
            // The alert appears only if the totals changed; running out of tries ends silently.
            if(LocalStorage.CoinCount != GlobalParams.Instance.SilverCoins + "|" + GlobalParams.Instance.GoldCoins)
            {
                AlertMessage.Instance.Show (AlertMessage.Instance.purchaseSuccess) ;
            }
            base.CancelInvoke("UpdaterCoinCount");
            PlayerPrefs.DeleteKey("CoinCount");
        }
    }
}
