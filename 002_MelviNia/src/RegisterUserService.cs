/*
 * Registers the current user by POSTing GlobalParams UserID as brainzid. The reply's naid and
 * access token are parsed into a RegisterUserResult and, outside debugMode, stored as the global
 * PrivetorUserData.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Service to register the user
/// </summary>
public class RegisterUserService : ServiceBase {
    private const string SERVICE_CALL_STRING = "";

    public RegisterUserService() {

    }

    public RegisterUserService(bool _debugMode) {
        debugMode = _debugMode;
    }

    /// <summary>
    /// Uses the service-path domain with base "user/register?" and no version parameter.
    /// </summary>
    public void StartService(MonoBehaviour caller) {
		isVersionIgnored = true;
		useServicePath = true;
		// These fields stay set on the instance, so later requests from the same object keep this
		// base. A server URL from SelectServerPrecinct still replaces both domain and base.
		servicePredefinedBaseURL = "user/register?";

		WWWForm form = new WWWForm();
		form.AddField("brainzid", GlobalParams.Instance.UserID);
		// The null table adds no p= payload, so only the token and last user id follow the base.
		RequestOnlineService(caller, SERVICE_CALL_STRING, null, form);
	}
	
    protected override void ProcessWebServiceResults(object results, string url) {
        info = new RegisterUserResult();

        info.LoadFromHashtable((Hashtable)results);
	}
    
    
    protected override void SyncLocalDataWithWebServiceResults() {
		// In debugMode nothing is stored, and the global credentials stay as they were.
		if(!debugMode){
			PrivetorUserData privetorUserData = new PrivetorUserData();
			// A reply without naid or access_token still gets stored, as 0 and an empty string.
			privetorUserData.Naid = (info as RegisterUserResult).naid;
			privetorUserData.AccessToken = (info as RegisterUserResult).access_token;
			GlobalParams.Instance.PrivetorUserData = privetorUserData;
		}
    }
	
	protected override void ProcessWebServiceRollbackData(Hashtable rollbackData) {
	
    }
}
