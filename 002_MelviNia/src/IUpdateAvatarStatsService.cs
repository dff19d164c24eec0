/*
 * Abstract stat-update service; CreateService always returns an OnlineUpdateAvatarStatsService,
 * which sends the stat string and applies the returned currency.
 */
using UnityEngine;

[System.Serializable]
public abstract class IUpdateAvatarStatsService : ServiceBase {

	public abstract void StartService( MonoBehaviour caller, string _stat);
	
	public static IUpdateAvatarStatsService CreateService(){
		IUpdateAvatarStatsService tmpService;
		
		tmpService = new OnlineUpdateAvatarStatsService();
		
		return tmpService;
	}

}
