using System;
using UnityEngine;

/// <summary>
/// This class calls for the social netowrk login and calls to the get userid service. Afterwards it calls to the SetSocialService
/// </summary>
public abstract class ConnectorSocialNetworkHelper {

    /// <summary>
    /// Resource path of the prefab that carries the DualityDetection component shown when two
    /// profiles conflict.
    /// </summary>
    protected const string DUALITY_PREFAB_NAME = "Duality";

    /// <summary>
    /// Event that is triggered when the flow succeeded and there is nothing to update in the client
    /// </summary>
    public Action SucceededEvent;
    /// <summary>
    /// Event that is triggered when the flow succeeded and there is something to update in the client
    /// </summary>
    private Action SceneReloadEvent;
    /// <summary>
    /// Event that is triggered when something fails in the flow. The string contains the cause of failure
    /// </summary>
    public Action<string> FailedEvent;
    
    protected MonoBehaviour caller;

    /// <summary>
    /// Guards ResolveDuality so the resolve service starts at most once for each duality message
    /// shown.
    /// </summary>
    private bool hasResolvedDuality;

    protected GetUserIDBySessionID getUserIDBySessionID;
    protected SetSocialNetworkIDService setSocialNetowrkIDService;
    protected ResolveUserDualityService resolveUserDualityService;

    protected GetServerSystemMessage getServerSystemMessage;

    protected ConnectorSocialNetworkHelper() {
    }


    protected abstract string GetCurrentUserID();

    protected abstract void OnFailed(string error);

    /// <summary>
    /// Show the user feedback if a duality is detected
    /// </summary>
    protected void ShowDualityMessage() {

        var duality = DualityMessage();

        if(duality != null) {
            // Cleared before the callback is wired, so the first choice made on this message
            // reaches the service.
            this.hasResolvedDuality = false;
            duality.selectedOption = ResolveDuality;
            // The cast requires Info to hold a SessionInformation. It supplies profile B, while
            // profile A comes from GlobalParams.
            duality.SetDualityData((SessionInformation)this.setSocialNetowrkIDService.Info);
        }
        else {
            Debug.LogError("Could not instantiate duality object");
            this.OnFailed("Could not instantiate duality object");
        }
    }

    private DualityDetection DualityMessage() {
        GameObject loadedObject = Resources.Load(DUALITY_PREFAB_NAME) as GameObject;
        var dualityObject = UnityEngine.Object.Instantiate(loadedObject) as GameObject;
        DualityDetection dualityDetection = dualityObject.GetComponent<DualityDetection>();
        return dualityDetection;
    }

    protected virtual void ResolveDuality(string selectedUserId, string discardedUserId) {
        this.ResolveDuality(selectedUserId, discardedUserId, string.Empty);
    }
    /// <summary>
    /// Call the ResolveDuality webservice
    /// </summary>
    protected virtual void ResolveDuality(string selectedUserId, string discardedUserId, string userIdSocialNetwork) {
        // Both duality buttons end up here. Only the first press for each shown message starts the
        // service.
        if(this.hasResolvedDuality == false) {
            resolveUserDualityService = new ResolveUserDualityService();
            resolveUserDualityService.SucceededEvent += OnResolveDualitySucceded;
            resolveUserDualityService.FailedEvent += OnResolveDualityFailed;
            resolveUserDualityService.internalErrorHandling = false;
            UnityLogger.LogS("Resolve duality service ---- " + caller + " --- " + selectedUserId + " ----- " + discardedUserId + " ---- " + userIdSocialNetwork, MelviNia.Config.SupressedLogConfigKey.Services);
            resolveUserDualityService.StartService(caller, selectedUserId, discardedUserId, userIdSocialNetwork);
            this.hasResolvedDuality = true;
        }
    }

    private void OnResolveDualitySucceded() {
        // Both handlers are detached on either outcome, so this service instance triggers nothing
        // more here.
        resolveUserDualityService.SucceededEvent -= OnResolveDualitySucceded;
        resolveUserDualityService.FailedEvent -= OnResolveDualityFailed;

        //we have to restart after changing the userId
        if(resolveUserDualityService.SelectedUserId != GlobalParams.Instance.UserID) {
            // Global params and energy are reloaded from the social network session, and then the
            // main menu reloads so every screen shows the kept profile.
            GlobalParams.Instance.Initialize(((SessionInformation)setSocialNetowrkIDService.Info));
            Energy.Instance.UpdateData(((SessionInformation)setSocialNetowrkIDService.Info).energyInfo);

            if(SceneReloadEvent != null) {
                SceneReloadEvent();
            }

            LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.None));
        }
        else if(SucceededEvent != null) {
            SucceededEvent();
        }
    }

    private void OnResolveDualityFailed(WebServiceErrorCodes code, string error) {
        resolveUserDualityService.SucceededEvent -= OnResolveDualitySucceded;
        resolveUserDualityService.FailedEvent -= OnResolveDualityFailed;
        this.OnFailed(error);
    }


    protected virtual void OnSocialNetworkSucceeded() {
        ChineseNetworksManager.isConnectChineseNetwork = true;        
        SessionInformation sessionInformation = this.setSocialNetowrkIDService.Info as SessionInformation;
        UnityLogger.LogS("Needs resolve duality ========== " + sessionInformation.needsToResolveDuality, MelviNia.Config.SupressedLogConfigKey.Services);
        // A pending duality takes precedence. Both the reload and SucceededEvent wait until the
        // player picks a profile.
        if(sessionInformation.needsToResolveDuality) {
            this.ShowDualityMessage();
        }
        else if(this.setSocialNetowrkIDService.userIdHasChanged) {
            if(SceneReloadEvent != null)
                SceneReloadEvent();

            LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.None));
        }
        else if(SucceededEvent != null) {
            SucceededEvent();
        }
    }
}
