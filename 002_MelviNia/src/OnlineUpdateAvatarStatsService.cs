/*
 * Sends one stat name with the user id, reads the currency entry from the reply and writes that
 * amount into GlobalParams for its currency type.
 */
using UnityEngine;

public class OnlineUpdateAvatarStatsService : IUpdateAvatarStatsService {
	private const string SERVICE_CALL_STRING = "c=User&f=updateStat&p=";
	
	public OnlineUpdateAvatarStatsService() {
	}
	
	public override void StartService ( MonoBehaviour caller, string _stat ) {
		System.Collections.Hashtable sendData = Helpers.UserIdTable;
		
	    // Hashtable.Add throws if the table already holds a stat key.
	    sendData.Add( "stat", _stat);
		
		RequestOnlineService( caller, SERVICE_CALL_STRING, sendData ); 
	}
	
	protected override void ProcessWebServiceResults ( object results, string url ) {
	    info = new CurrencyInfo();
		
		// A missing currency key falls back to an empty table instead of null.
		info.LoadFromHashtable( (System.Collections.Hashtable)Helpers.ReturnHashtableValue ( (System.Collections.Hashtable)results , "currency", new System.Collections.Hashtable ()));
	}

	protected override void SyncLocalDataWithWebServiceResults () {
	    // The amount replaces the stored balance instead of being added to it.
	    GlobalParams.Instance.SetCurrencyByType(((CurrencyInfo)info).currencyType, ((CurrencyInfo)info).amount);
	}
}
