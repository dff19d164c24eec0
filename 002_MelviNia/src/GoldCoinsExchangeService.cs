/*
 * Sends the pack name, quantity and price along with the user id table. Processing parses the
 * returned balances, and the sync step applies them.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Buys a silver pack with gold coins. The reply's "currency" list holds the new balances.
/// </summary>
public class GoldCoinsExchangeService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=Store&f=exchangeGold&p=";

	public GoldCoinsExchangeService()
	{
	}

	public void StartService(MonoBehaviour caller, IAPProductID pack, int quantity, int price)
	{
		Hashtable sendData = Helpers.UserIdTable;
		sendData.Add("pack", pack.ToString());
		sendData.Add("quantity", quantity);
		sendData.Add("price", price);

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new CurrencyInfoList();
		// A reply without a "currency" key gives an empty list.
		info.LoadFromArrayList((ArrayList)Helpers.ReturnHashtableValue((Hashtable)results, "currency", new ArrayList()));
	}

	protected override void SyncLocalDataWithWebServiceResults()
	{
		// Balances change only here, after the reply has been parsed.
		GlobalParams.Instance.SetCurrency((CurrencyInfoList)info);
	}
}
