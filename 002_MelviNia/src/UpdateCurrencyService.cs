using UnityEngine;
using System.Collections;

/// <summary>
/// Update currency service.
/// </summary>
public class UpdateCurrencyService : ServiceBase
{
    /// <summary>
    /// Fixed query prefix naming the server class and function. The parameters table is passed
    /// alongside it to RequestOnlineService.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=User&f=updateAllCurrency&p=";
		
	/// <summary>
	/// Initializes a new instance of the UpdateCurrencyService class.
	/// </summary>
	public UpdateCurrencyService() : base() {}
	
	/// <summary>
	/// Initializes a new instance of the UpdateCurrencyService class.
	/// </summary>
	/// <param name="_debugMode">debug mode.</param>
	public UpdateCurrencyService(bool _debugMode)
	{
		debugMode = _debugMode;
	}
	

	/// <summary>
	/// Starts the service.
	/// </summary>
	/// <param name="caller">Caller.</param>
	public void StartService(MonoBehaviour caller)
	{
		Hashtable parameters = new Hashtable();
		
	
		// The id of the last locally stored user is sent as a string under the key brainzid.
		parameters.Add("brainzid",  LocalStorage.LastUsedUserId.ToString());		

		RequestOnlineService(caller, SERVICE_CALL_STRING, parameters);
	}

	/// <summary>
	/// Processes the web service results.
	/// </summary>
	/// <param name="results">Results.</param>
	/// <param name="url">URL.</param>
	protected override void ProcessWebServiceResults(object results, string url)
	{
		// Expects a Hashtable. Any other result type becomes null here.
		Hashtable resultTable = results as Hashtable;
		// Each balance changes only when its key is present, so a reply with only GoldCoins leaves
		// SilverCoins as it was. Non-integer text throws.
		if(resultTable.ContainsKey("GoldCoins"))
			GlobalParams.Instance.GoldCoins = int.Parse(resultTable["GoldCoins"].ToString());
		
		if (resultTable.ContainsKey("SilverCoins"))
			GlobalParams.Instance.SilverCoins = int.Parse(resultTable["SilverCoins"].ToString());

	}	
}
