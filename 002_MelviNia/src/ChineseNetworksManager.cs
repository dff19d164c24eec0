/*
 * Connects whichever Chinese store platform singleton is present to the game's account service.
 * The constructor subscribes to the events of exactly one platform. A login that yields IDs goes
 * straight to OnConnectionSuccededHandler. One that yields only a session first goes through
 * GetUserIDBySessionID. Either way, the IDs are stored in LocalStorage and then registered through
 * SetSocialNetworkID. A failed or closed login waits 1.5 seconds and restarts that platform's
 * login if the user is still signed out. Coroutines and services run on the MonoBehaviour given to
 * the constructor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChineseNetworksManager : ConnectorSocialNetworkHelper
{
    public static bool isConnectChineseNetwork = false;

    /// <summary>
    /// The current user is the stored ZqId, which OnConnectionSuccededHandler fills from the
    /// platform's passID.
    /// </summary>
    public static string UserID
    {
        get { return LocalStorage.ZqId; }
    }

    /// <summary>
    /// The caller is kept because this class is not a MonoBehaviour: it hosts the retry coroutine
    /// and is handed to each service started here. Subscribing in the constructor means only a
    /// platform whose singleton already exists when the manager is built is heard.
    /// </summary>
    public ChineseNetworksManager(MonoBehaviour _caller)
    {
        caller = _caller;

        AddEventsToSocialNetworks();
    }

    void AddEventsToSocialNetworks()
    {
        // Only the first non-null singleton in this chain is wired, so any later platform object
        // in the same scene is ignored. Platforms raising getSessionIDSuccededEvent supply two
        // strings that still have to be traded for a user ID. Platforms raising
        // connectionSuccededEvent hand over the IDs directly.
        if (SoltatoPlatform.Instance)
        {
            SoltatoPlatform.Instance.connectionSuccededEvent += OnConnectionSuccededHandler;
            // Closing the SoltatoPlatform login interface counts as a failure, so it also triggers
            // the delayed re-login.
            SoltatoPlatform.Instance.zqInterfaceClosed += CheckIfUserHasConnect;
            SoltatoPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (Nd91PlatformManager.Instance)
        {
            Nd91PlatformManager.Instance.connectionSuccededEvent += OnConnectionSuccededHandler;
            Nd91PlatformManager.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (UCPlatform.Instance)
        {
            UCPlatform.Instance.getSessionIDSuccededEvent += OnGetSessionIDSuccededHandler;
            UCPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (MIPlatform.Instance)
        {
            MIPlatform.Instance.connectionSuccededEvent += OnConnectionSuccededHandler;
            MIPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (WandoujiaPlatform.Instance)
        {
            WandoujiaPlatform.Instance.getSessionIDSuccededEvent += OnGetSessionIDSuccededHandler;
            WandoujiaPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (DuoKuPlatform.Instance)
        {
            DuoKuPlatform.Instance.connectionSuccededEvent += OnConnectionSuccededHandler;
            DuoKuPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (DownJoyPlatform.Instance)
        {
            DownJoyPlatform.Instance.getSessionIDSuccededEvent += OnGetSessionIDSuccededHandler;
            DownJoyPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (QihooPlatform.Instance)
        {
            QihooPlatform.Instance.getSessionIDSuccededEvent += OnGetSessionIDSuccededHandler;
            QihooPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (AnZhiPlatform.Instance)
        {
            AnZhiPlatform.Instance.connectionSuccededEvent += OnConnectionSuccededHandler;
            AnZhiPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (TongBuTuiPlatform.Instance)
        {
            TongBuTuiPlatform.Instance.getSessionIDSuccededEvent += OnGetSessionIDSuccededHandler;
            TongBuTuiPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (OPPOPlatform.Instance)
        {
            OPPOPlatform.Instance.connectionSuccededEvent += OnConnectionSuccededHandler;
            OPPOPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (KuaiYongPlatform.Instance)
        {
            KuaiYongPlatform.Instance.getSessionIDSuccededEvent += OnGetSessionIDSuccededHandler;
            KuaiYongPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (HuaweiPlatform.Instance)
        {
            HuaweiPlatform.Instance.getSessionIDSuccededEvent += OnGetSessionIDSuccededHandler;
            HuaweiPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
        else if (PPPlatform.Instance)
        {
            PPPlatform.Instance.connectionSuccededEvent += OnConnectionSuccededHandler;
            PPPlatform.Instance.connectionFailed += CheckIfUserHasConnect;
        }
    }

    void CheckIfUserHasConnect()
    {
        // Failure events are plain callbacks, so the timed wait must run as a coroutine on the
        // caller.
        caller.StartCoroutine(StartCheckIfUserConnect());
    }

    IEnumerator StartCheckIfUserConnect()
    {
        // After the pause, the login of the first platform singleton found is started again, but
        // only while its IsUserLogin is still false. A user who signed in during the pause is left
        // alone. If the new attempt fails, the failure event leads back here, so login is offered
        // again until one succeeds.
        yield return new WaitForSeconds(1.5f);

        if (SoltatoPlatform.Instance)
        {
            if (!SoltatoPlatform.Instance.IsUserLogin)
            {
                SoltatoPlatform.Instance.LoginSoltatoPlatform();
            }
        }
        else if (Nd91PlatformManager.Instance)
        {
            if (!Nd91PlatformManager.Instance.IsUserLogin)
            {
                Nd91PlatformManager.Init_Login();
            }
        }
        else if (UCPlatform.Instance)
        {
            if (!UCPlatform.Instance.IsUserLogin)
            {
                UCPlatform.LoginUC();
            }
        }
        else if (MIPlatform.Instance)
        {
            if (!MIPlatform.Instance.IsUserLogin)
            {
                MIPlatform.Login();
            }
        }
        else if (WandoujiaPlatform.Instance)
        {
            if (!WandoujiaPlatform.Instance.IsUserLogin)
            {
                WandoujiaPlatform.Login();
            }
        }
        else if (DuoKuPlatform.Instance)
        {
            if (!DuoKuPlatform.Instance.IsUserLogin)
            {
                DuoKuPlatform.Login();
            }
        }
        else if (DownJoyPlatform.Instance)
        {
            if (!DownJoyPlatform.Instance.IsUserLogin)
            {
                DownJoyPlatform.Login();
            }
        }
        else if (AnZhiPlatform.Instance)
        {
            if (!AnZhiPlatform.Instance.IsUserLogin)
            {
                AnZhiPlatform.Login();
            }
        }
        else if (QihooPlatform.Instance)
        {
            if (!QihooPlatform.Instance.IsUserLogin)
            {
                QihooPlatform.Login();
            }
        }
        else if (TongBuTuiPlatform.Instance)
        {
            if (!TongBuTuiPlatform.Instance.IsUserLogin)
            {
                TongBuTuiPlatform.Login();
            }
        }
        else if (OPPOPlatform.Instance)
        {
            if (!OPPOPlatform.Instance.IsUserLogin)
            {
                OPPOPlatform.Login();
            }
        }
        else if (KuaiYongPlatform.Instance)
        {
            if (!KuaiYongPlatform.Instance.IsUserLogin)
            {
                KuaiYongPlatform.Login();
            }
        }
        else if (HuaweiPlatform.Instance)
        {
            if (!HuaweiPlatform.Instance.IsUserLogin)
            {
                HuaweiPlatform.Login();
            }
        }
        else if (PPPlatform.Instance)
        {
            if (!PPPlatform.Instance.IsUserLogin)
            {
                PPPlatform.Instance.PPLogin();
            }
        }
    }


    protected override void ResolveDuality(string selectedUserId, string discardedUserId)
    {
        // The base overload also receives the active ZqId alongside the selected and discarded
        // IDs.
        base.ResolveDuality(selectedUserId, discardedUserId, GetCurrentUserID());
    }


    void OnGetSessionIDSuccededHandler(string sessionID, string token)
    {
        // Both parameters take whatever the platform sends: HuaweiPlatform passes its UID and
        // token, KuaiYongPlatform its UID and session ID. The lookup also carries the numeric code
        // from Helpers.GetPlatform. Success enters the normal connection path and failure runs the
        // delayed re-login. A new service object replaces the field on every call.
        getUserIDBySessionID = new GetUserIDBySessionID();
        getUserIDBySessionID.internalErrorHandling = false;
        getUserIDBySessionID.GetSessionIDSuccededEvent += OnConnectionSuccededHandler;
        getUserIDBySessionID.GetSessionIDFaildEvent += CheckIfUserHasConnect;
        getUserIDBySessionID.StartService(caller, sessionID, token, (int)Helpers.GetPlatform());
    }

    void OnConnectionSuccededHandler(string snuid, string passID, int snid)
    {
        // This three-argument form lets the handler bind to the Action<string, string, int>
        // events, which a method with an optional fourth parameter cannot do. It stores an empty
        // platform token.
        OnConnectionSuccededHandler(snuid, passID, snid, "");
    }

    void OnConnectionSuccededHandler(string snuid, string passID, int snid, string token = "")
    {
		// Clearing first leaves no field of an earlier ZQ user beside the new one. MIPlatform and
		// Nd91PlatformManager send the same UID as snuid and passID, so ZqId and ZqUserId end up
		// equal for them.
		LocalStorage.ClearZQUser();
		
        LocalStorage.ZqId = passID;
        LocalStorage.ZqUserId = snuid;
		LocalStorage.PlatformToken = token;

        SetSocialNetworkID(snuid, passID, snid);
    }

    bool HasSettedZQUser()
    {
        return !string.IsNullOrEmpty(LocalStorage.ZqId) &&
                !string.IsNullOrEmpty(LocalStorage.ZqUserId);
    }

    bool IsDifferentZqUser(string snuid, string passID)
    {
        // Both IDs must differ: with the same snuid and a new passID the result is false.
        return snuid != LocalStorage.ZqUserId &&
                LocalStorage.ZqId != passID;
    }

    void SetSocialNetworkID(string snuid, string password, int snid)
    {
        // AppStarter is flagged as authenticated through a Chinese platform before the request
        // starts. The service takes the network code first, then the user ID, then the passID as
        // password, and success goes to OnSocialNetworkSucceeded.
        AppStarter.Instance.isAuthChinesePlatform = true;
        setSocialNetowrkIDService = new SetSocialNetworkIDService();
        setSocialNetowrkIDService.SucceededEvent += OnSocialNetworkSucceeded;
        setSocialNetowrkIDService.internalErrorHandling = false;
        setSocialNetowrkIDService.StartService(caller, snid, snuid, password);
    }

    protected override string GetCurrentUserID()
    {
        return UserID;
    }

    protected override void OnFailed(string error)
    {
        // Every failure shows the shared serviceError message; the error text itself is not
        // displayed.
        AlertMessage.Instance.Show(AlertMessage.Instance.serviceError);
    }    
}
