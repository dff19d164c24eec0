using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements the service's behavior to get the bots and their information for a user.
/// </summary>
[Serializable]
public abstract class IGetBotsService : ServiceBase
{
    /// <summary>
    /// The current list of bots
    /// </summary>
    public List<BotBasicInfo> botsList = new List<BotBasicInfo>();
	
	public static IGetBotsService CreateService()
	{
		IGetBotsService getBotsService = new GetBotsService();
		return getBotsService;
	}

    /// <summary>
    /// Starts the service.
    /// </summary>
    /// <param name="caller">
    /// The Monobehaviour that makes the request.
    /// </param>
    public abstract void StartService(MonoBehaviour caller);
}

/// <summary>
/// Implements the IGetBotsService to get the bots from the webserver
/// </summary>
public class GetBotsService : IGetBotsService
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
	private const string SERVICE_CALL_STRING = "c=Bot&f=getBots";
	#endregion
	
    /// <summary>
    /// Initializes a new instance of the GetBotsService class.
    /// </summary>
    public GetBotsService()
    {
    }
	
    /// <summary>
    /// <see cref="IGetBotsService.StartService"/>
    /// </summary>
	public override void StartService(MonoBehaviour caller)
    {
		// No parameter table is sent, and unlike the other bot calls the call string has no "&p="
		// suffix.
		RequestOnlineService(caller, SERVICE_CALL_STRING);
    }
	
	protected override void ProcessWebServiceResults(System.Object results, string url)
	{
        // A reply that is not an ArrayList reaches LoadFromArrayList as null.
        ArrayList botArrayList = results as ArrayList;

        this.info = new BotsContainerInformation();
        this.info.LoadFromArrayList(botArrayList);
        // The list is replaced rather than merged, so references taken earlier still point to the
        // old list.
        this.botsList = (this.info as BotsContainerInformation).botsList;
    } 
}
