using System.Collections;
using UnityEngine;
/// <summary>
/// Service to get All the player stuff information
/// </summary>
[System.Serializable]
public class ObtainSyncDataService : ServiceBase {
    private const string SERVICE_CALL_STRING = "c=User&f=getSyncData&p=";

    public new SyncDataInfo Info { get { return (SyncDataInfo)info; } }

    public ObtainSyncDataService() {
    }

    public ObtainSyncDataService(bool _debugMode) {
        debugMode = _debugMode;
    }

    /// <summary>
    /// The platform is sent by its enum name inside the JSON payload.
    /// </summary>
    public void StartService(MonoBehaviour caller,  IAPPlatformID platform) {
        Hashtable sendData = Helpers.UserIdTable;
		
		sendData.Add("platform", platform.ToString());
		
        RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
    }

    protected override void ProcessWebServiceResults(object results, string url) {
        info = new SyncDataInfo();

        info.LoadFromHashtable((Hashtable)results);
    }
	
	protected override void SyncLocalDataWithWebServiceResults() {
		
		// While daily rewards are pending, or when the reply has no daily reward, the whole response
		// is ignored: no data is replaced, the timer is unchanged and nothing is credited.
		if( GlobalParams.Instance.HasPendingDailyRewards || Info.dailyRewardInfo == null ){
		    return;
		}
		
		// Stored reward data is kept once a reward has been granted; otherwise it is replaced by
		// the server's.
		if( GlobalParams.Instance.DailyRewardData == null || !GlobalParams.Instance.DailyRewardData.hasGrantedReward ){
		    GlobalParams.Instance.DailyRewardData = ((SyncDataInfo)info).dailyRewardInfo;
		}
		
		// Converts seconds-left into an absolute realtime mark. For example, 120.5 since startup
		// plus 3600 left gives 3720.5.
		GlobalParams.Instance.NextRealTimeDailyReward = Time.realtimeSinceStartup + ((SyncDataInfo)info).dailyRewardInfo.timeleft;
		
		// The timer is already updated before this check, so a null list only skips crediting.
		if(((SyncDataInfo)info).dailyRewardInfo.dailyRewardList == null){
		    return;
		}
		
		// Every entry whose day equals currentDay is credited, so duplicate days are added more
		// than once.
		foreach (DailyReward item in ((SyncDataInfo)info).dailyRewardInfo.dailyRewardList) {
		    if (((SyncDataInfo)info).dailyRewardInfo.currentDay == item.day ) {   
		        int myAmount = GlobalParams.Instance.GetUserCurrencyByType( item.reward.currencyType);
		        GlobalParams.Instance.SetCurrencyByType(item.reward.currencyType, myAmount + item.reward.amount);
		    }
		}
	}
}
