using System;
using UnityEngine;


/// <summary>
/// Abstract Service to Assign User Product Flag
/// </summary>
[Serializable]
public abstract class IAssignProductService : ServiceBase {
	
	/// <summary>
	/// Factory base for assigning product flags; there is no debug overload.
	/// </summary>
	public abstract void StartService(MonoBehaviour caller, ActiveProducts _products);
	
	/// <summary>
	/// Always returns a new OnlineAssignProductService.
	/// </summary>
	public static IAssignProductService CreateService(){
		IAssignProductService tmpService;
		
		tmpService = new OnlineAssignProductService();
		
		return tmpService;
	}
	
}
