using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Implements the behavior for using the Golden Goal.
/// </summary>
[Serializable]
public abstract class IUseGoldenGoalService : ServiceBase
{
    /// <summary>
    /// Creates the service.
    /// </summary>
    /// <returns>Useservice instance</returns>
    public static IUseGoldenGoalService CreateService()
	{
        IUseGoldenGoalService service = new OnlineUseGoldenGoalService();
		return service;
	}

    /// <summary>
    /// Starts the service.
    /// </summary>
    /// <param name="caller">The caller.</param>
    /// <param name="goldenGoldCost">The golden goal cost.</param>
    public abstract void StartService(MonoBehaviour caller, int goldenGoldCost);
}

/// <summary>
/// Implements the service for using the golden goal
/// </summary>
public class OnlineUseGoldenGoalService : IUseGoldenGoalService
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=User&f=useGoldenGold&p=";
    #endregion

    /// <summary>
    /// Initializes a new instance of the OnlineUseGoldenGoalService class.
    /// </summary>
    public OnlineUseGoldenGoalService()
        : base()
    {
    }

    /// <summary>
    /// <see cref="IUseGoldenGoalService.StartService"/>
    /// </summary>
    /// <param name="caller">The caller.</param>
	/// <param name="goldenGoldCost">The golden goal cost.</param>
	public override void StartService(MonoBehaviour caller, int goldenGoldCost)
    {     
        Hashtable serviceTable = Helpers.UserIdTable;
        // The cost is sent under "goldcoincost".
        serviceTable.Add("goldcoincost", goldenGoldCost);

        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }

    /// <summary>
    /// Empty override, so the base loading behaviour does not run for this call.
    /// </summary>
    protected override void ShowLoadingService()
    {
    }

	protected override void ProcessWebServiceResults(object results, string url)
	{
	}
	
	/// <summary>
	/// The cost is not deducted from local balances by this class.
	/// </summary>
	protected override void SyncLocalDataWithWebServiceResults()
	{
	}
}
