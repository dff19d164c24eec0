using System.Collections;
using UnityEngine;

/// <summary>
/// Service to register a user purchase
/// </summary>
public class RegisterPurchaseService : ServiceBase {
    /// <summary>
    /// Empty because the path comes from servicePredefinedBaseURL.
    /// </summary>
    private const string SERVICE_CALL_STRING = "";

    public RegisterPurchaseService() {

    }

    public RegisterPurchaseService(bool _debugMode) {
        debugMode = _debugMode;
    }

    /// <summary>
    /// Every value in userPurchaseData goes into the POST form via ToString, so a null value throws
    /// here. The URL gets no JSON "p" payload, because the params table is empty.
    /// </summary>
    public void StartService(MonoBehaviour caller, Hashtable userPurchaseData) {
		// No "&v=" version is appended. The domain is GlobalParams.ServiceDomain followed by
		// "user/purchase?", unless a precinct server URL overrides it.
		isVersionIgnored = true;
		useServicePath = true;
		servicePredefinedBaseURL = "user/purchase?";

		WWWForm form = new WWWForm();
		foreach (object key in userPurchaseData.Keys){
			form.AddField(key.ToString(), userPurchaseData[key].ToString());
		}

        RequestOnlineService(caller, string.Empty,  new Hashtable(), form);
    }
	
    protected override void ProcessWebServiceResults(object results, string url) {
		// Logs the full decoded response before parsing.
		UnityLogger.LogS("Process Web Service Results === " + this + "\n" + MiniJSON.jsonEncode(results), MelviNia.Config.SupressedLogConfigKey.Services );

        info = new RegisterPurchaseResult();
	
        info.LoadFromHashtable((Hashtable)results);
	}
    
    
    protected override void SyncLocalDataWithWebServiceResults() {
        
    }
	
	protected override void ProcessWebServiceRollbackData(Hashtable rollbackData) {
	
    }
}
