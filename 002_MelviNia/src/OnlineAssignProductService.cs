using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the captain's worn product ids (order Bottom, Hair, Head, Shoes, Top).
/// </summary>
public class OnlineAssignProductService : IAssignProductService
{
	private const string SERVICE_CALL_STRING = "c=User&f=assignProducts&p=";

	public OnlineAssignProductService()
	{
	}

	public override void StartService(MonoBehaviour caller, ActiveProducts _products)
	{
		Hashtable sendData = Helpers.UserIdTable;
		sendData.Add("products", _products.ConvertToIdArray());

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}
}
