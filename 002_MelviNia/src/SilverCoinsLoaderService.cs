/*
 * Asks the server's store for the user's silver coin packs and, when the reply arrives, builds the
 * pack information from the returned list.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the silver coin packs, bought with gold coins.
/// </summary>
public class SilverCoinsLoaderService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=Store&f=getSilverPacks&p=";

	public SilverCoinsLoaderService()
	{
	}

	public void StartService(MonoBehaviour caller)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new PackInformation(CurrencyType.SilverCoins);
		// The results must be an ArrayList, or this cast throws.
		info.LoadFromArrayList((ArrayList)results);
	}
}
