using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the product and the currency paid with; the reply's "currency" is the new balance of
/// that currency.
/// </summary>
public class OnlineBuyProductService : IBuyProductService
{
	private const string SERVICE_CALL_STRING = "c=User&f=buyProduct&p=";

	public OnlineBuyProductService()
	{
	}

	public override void StartService(MonoBehaviour caller, int _productId, CurrencyType currency)
	{
		productId = _productId;

		Hashtable sendData = Helpers.UserIdTable;
		sendData.Add("productid", _productId);
		sendData.Add("currencyname", currency.ToString());

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new CurrencyInfo();
		info.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue((Hashtable)results, "currency", new Hashtable()));
	}

	protected override void SyncLocalDataWithWebServiceResults()
	{
		GlobalParams.Instance.SetCurrencyByType(((CurrencyInfo)info).currencyType, ((CurrencyInfo)info).amount);
	}
}
