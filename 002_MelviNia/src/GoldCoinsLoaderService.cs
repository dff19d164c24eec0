using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the gold coin packs sold through the store.
/// </summary>
public class GoldCoinsLoaderService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=Store&f=getGoldPacks&p=";

	public GoldCoinsLoaderService()
	{
	}

	public void StartService(MonoBehaviour caller)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new PackInformation(CurrencyType.GoldCoins);
		info.LoadFromArrayList((ArrayList)results);
	}
}
