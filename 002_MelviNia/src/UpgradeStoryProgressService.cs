using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Implements the behavior for upgrading the story mode progress to the next stage.
/// </summary>
public class UpgradeStoryProgressService : ServiceBase
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=Dev&f=UpgradeStoryProgress&p=";
    #endregion

    #region Public Ctors
    /// <summary>
    /// Initializes a new instance of the UpgradeStoryProgressService class.
    /// </summary>
    public UpgradeStoryProgressService()
        : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the UpgradeStoryProgressService class.
    /// </summary>
    /// <param name="_debugMode">The debug mode.</param> 
    public UpgradeStoryProgressService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }
    #endregion

    #region Public Methods
    public void StartService(MonoBehaviour caller)
    {
        RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
    }

    protected override void ProcessWebServiceResults(System.Object results, string url)
    {
        // The reply is read as a match result.
        info = new MatchResultInformation();
        info.LoadFromHashtable((System.Collections.Hashtable)results);
    }

    protected override void SyncLocalDataWithWebServiceResults()
    {
        // Only XP and gang are copied, not currency or the story-ended flag. Debug mode skips
        // both.
        if (!debugMode)
        {
            GlobalParams.Instance.UserXP = (info as MatchResultInformation).totalXp;
			GlobalParams.Instance.CurrentGang = (info as MatchResultInformation).gang;
        }
    }
    #endregion
}
