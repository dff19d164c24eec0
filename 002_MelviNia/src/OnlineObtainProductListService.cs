/*
 * Requests the product list for one gender: the user id table plus the gender's enum name go to
 * getProducts, and the reply table is loaded into a ProductListInfo kept in info.
 */
using System.Collections;
using UnityEngine;

public class OnlineObtainProductListService : IObtainProductListService
{
	private const string SERVICE_CALL_STRING = "c=User&f=getProducts&p=";

	public OnlineObtainProductListService(bool _debugMode)
	{
		debugMode = _debugMode;
	}

	/// <summary>
	/// The gender goes by enum name.
	/// </summary>
	public override void StartService(MonoBehaviour caller, GenderType gender)
	{
		Hashtable sendData = Helpers.UserIdTable;
		sendData.Add("gender", gender.ToString());

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new ProductListInfo();
		info.LoadFromHashtable((Hashtable)results);
	}
}
