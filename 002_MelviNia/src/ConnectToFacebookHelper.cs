/*
 * Connects the player to Facebook and then registers the Facebook user id with the game server.
 * Connect hooks the connection events and starts Facebook. On success a new
 * SetSocialNetworkIDService sends the id, and each callback unhooks its own handlers before
 * passing the result on. A failure logs the error and shows the Facebook error alert. The alert's
 * accept button retries Connect with the same caller, and its close button raises FailedEvent.
 */
using UnityEngine;
using MelviNia.Config;

public class ConnectToFacebookHelper : ConnectorSocialNetworkHelper
{
    public void Connect(MonoBehaviour _caller)
    {
        // The caller is kept so a retry from the alert can reuse it, and the id service runs on
        // it.
        caller = _caller;

        // With no internet connection, the failure alert is shown without contacting Facebook.
        if (GlobalParams.Instance.IsInternetConnectionAvailable)
        {
            SocialNetworkManager.Instance.Facebook.ConnectionSucceededEvent += OnFacebookConnectionSucceeded;
            SocialNetworkManager.Instance.Facebook.ConnectionFailedEvent += OnFacebookConnectionFailed;
            SocialNetworkManager.Instance.Facebook.Connect();
        }
        else
        {
            OnFailed("Internet connection is down.");
        }
    }

    private void OnFacebookConnectionSucceeded(SocialNetworkBase network)
    {
        network.ConnectionSucceededEvent -= OnFacebookConnectionSucceeded;
        network.ConnectionFailedEvent -= OnFacebookConnectionFailed;
        UnityLogger.LogS("the connection has been succeded =======>", SupressedLogConfigKey.SocialNetwork);
        setSocialNetowrkIDService = new SetSocialNetworkIDService();
        
        setSocialNetowrkIDService.SucceededEvent += OnSocialNetworkSucceeded;
        setSocialNetowrkIDService.FailedEvent += OnFacebookIdServiceFailed;
        setSocialNetowrkIDService.internalErrorHandling = false;
        
        // The result comes back to OnSocialNetworkSucceeded or OnFacebookIdServiceFailed.
        setSocialNetowrkIDService.StartService(caller, 1, SocialNetworkManager.Instance.Facebook.UserData.id);
    }

    private void OnFacebookConnectionFailed(SocialNetworkBase network, string error)
    {
        network.ConnectionSucceededEvent -= OnFacebookConnectionSucceeded;
        network.ConnectionFailedEvent -= OnFacebookConnectionFailed;
        UnityLogger.LogS("the connection cannot completed =======>"+error, SupressedLogConfigKey.SocialNetwork);
        OnFailed(error);
    }

    protected override void ResolveDuality(string selectedUserId, string discardedUserId)
    {
        // Adds the current Facebook user id as the third argument of the base resolution.
        base.ResolveDuality(selectedUserId, discardedUserId, GetCurrentUserID());
    }

    protected override string GetCurrentUserID()
    {
        return SocialNetworkManager.Instance.Facebook.UserData.id;
    }

    protected override void OnSocialNetworkSucceeded()
    {
        setSocialNetowrkIDService.SucceededEvent -= OnSocialNetworkSucceeded;
        setSocialNetowrkIDService.FailedEvent -= OnFacebookIdServiceFailed;
        base.OnSocialNetworkSucceeded();
    }

    private void OnFacebookIdServiceFailed(WebServiceErrorCodes code, string error)
    {
        setSocialNetowrkIDService.SucceededEvent -= OnSocialNetworkSucceeded;
        setSocialNetowrkIDService.FailedEvent -= OnFacebookIdServiceFailed;
        OnFailed(error);
    }

    protected override void OnFailed(string error)
    {
        Debug.LogError(error);
        AlertMessage.Instance.Show(AlertMessage.Instance.facebookConnectionError);
        // Retrying calls Connect again, which hooks the Facebook events again.
        AlertMessage.Instance.facebookConnectionError.buttonAccept.TempPressDelegate = () => Connect(caller);
        AlertMessage.Instance.facebookConnectionError.buttonClose.TempPressDelegate = () =>
        {
            // FailedEvent is raised only when the user closes the alert, not when the failure
            // happens.
            if (FailedEvent != null)
            {
                FailedEvent(error);
            }
        };
    }
}
