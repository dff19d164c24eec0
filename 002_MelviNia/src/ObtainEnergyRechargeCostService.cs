using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Implements the behavior for obtaining the cost of recharging the energy.
/// </summary>
public class ObtainEnergyRechargeCostService : ServiceBase
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=User&f=getEnergyRechargeCost&p=";
    #endregion
    
    #region Public Ctors
    /// <summary>
    /// Initializes a new instance of the ObtainEnergyRechargeCostService class.
    /// </summary>
    public ObtainEnergyRechargeCostService()
        : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ObtainEnergyRechargeCostService class.
    /// </summary>
    /// <param name="_debugMode">The debug mode.</param> 
    public ObtainEnergyRechargeCostService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Starts the service.
    /// </summary>
	/// <param name="caller">The Monobehaviour that makes the request.</param>
    public void StartService(MonoBehaviour caller)
    {
        RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
    }

    protected override void ProcessWebServiceResults(System.Object results, string url)
    {
        // The cost is only kept in info for the caller.
        info = new EnergyRechargeCost();
        info.LoadFromHashtable((Hashtable)results);
    }

    /// <summary>
    /// Empty: reading the cost changes no local state.
    /// </summary>
    protected override void SyncLocalDataWithWebServiceResults()
    {
    }
    #endregion
}
