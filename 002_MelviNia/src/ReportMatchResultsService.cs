/*
 * Reports a finished match to the Game insertMatch call and applies the returned XP, gang,
 * currency balances and story-mode flag to GlobalParams. StartService builds a "results" table
 * from MatchResultServiceParameters. It wraps that table with the local user id and with the
 * opponent id and match type read from LevelLoader.Instance.MatchInitInfo, so that match info must
 * be set before the call. ProcessWebServiceResults parses the reply into a MatchResultInformation,
 * which the Info property exposes. The sync step copies it to local state unless debugMode is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MelviNia;
using MelviNia.GameSimulation;
using UnityEngine;

public abstract class IReportMatchResultsService : ServiceBase
{
    /// <summary>
    /// Hides the base Info with a typed view. The hard cast throws if info holds another type, and
    /// it returns null before any result has been stored.
    /// </summary>
    public new MatchResultInformation Info { get { return (MatchResultInformation)info; } }

    public static IReportMatchResultsService CreateService(bool _debugMode)
    {
        if (_debugMode)
        {
            return new OnlineReportMatchResultsService(_debugMode);
        }

        return CreateService();
    }
	
	public static IReportMatchResultsService CreateService()
	{	
		IReportMatchResultsService service = new OnlineReportMatchResultsService();
		return service;
	}
	
	public abstract void StartService(MonoBehaviour caller, MatchResultServiceParameters _data);
}

public class OnlineReportMatchResultsService : IReportMatchResultsService
{
    #region Private Constant Fields
    private const string SERVICE_CALL_STRING = "c=Game&f=insertMatch&p=";
    #endregion

    #region Public Ctors
    public OnlineReportMatchResultsService()
        : base()
    {
    }

    public OnlineReportMatchResultsService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Reports the results of the finished match.
    /// </summary>
    /// <param name="caller">The caller.</param>
    /// <param name="_data">The match result data.</param>
    public override void StartService(MonoBehaviour caller, MatchResultServiceParameters _data)
    {
		Hashtable resultsData = new Hashtable();
		resultsData.Add("localgoals", _data.goalsPlayerTeam);
		resultsData.Add("visitorgoals", _data.goalsRivalTeam);
		resultsData.Add("skillboxes", _data.powerUpsUsedByPlayerTeam);
		resultsData.Add("difficulty", _data.difficulty);
		
		Hashtable spouHashtable = new Hashtable();
		foreach (SpecialPowerUpUsage spou in _data.specialPowerUpsUsed)
		{
			// Entries are keyed by the power-up's enum name, so Hashtable.Add throws
			// ArgumentException if two usages name the same specialPowerUp.
			spouHashtable.Add(spou.specialPowerUp.ToString(), spou.activationCount);
		}
		// The specialpowerups entry is left out when no power-ups were used. Boosts, by contrast,
		// are always sent, possibly as an empty list.
		if (spouHashtable.Count > 0)
			resultsData.Add("specialpowerups", spouHashtable);

        List<string> boostTypesArray = new List<string>();
        foreach (BoostType boost in _data.boostTypesUsed)
        {
            boostTypesArray.Add(boost.ToString());
        }
        // Boost types are sent as their enum names inside an ArrayList.
        resultsData.Add("boosts", new ArrayList(boostTypesArray.ToArray()));
		
		Hashtable serviceTable = new Hashtable();
		serviceTable.Add("lbrainzid", GlobalParams.Instance.UserID);
		// In a match against the CPU, the visitor id is sent as an empty string instead of an
		// opponent id.
		if (LevelLoader.Instance.MatchInitInfo.IsAgainstCpu)
		{
            serviceTable.Add("vbrainzid", string.Empty);
		}
		else
		{
			serviceTable.Add("vbrainzid", LevelLoader.Instance.MatchInitInfo.OpponentTalvaniaId);
		}
        serviceTable.Add("matchtype", LevelLoader.Instance.MatchInitInfo.Type.ToString());
        serviceTable.Add("results", resultsData);

        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }

    protected override void ProcessWebServiceResults(object results, string url)
    {
        info = new MatchResultInformation();
        info.LoadFromHashtable((Hashtable)results);
    }

    protected override void SyncLocalDataWithWebServiceResults()
    {
        // In debug mode the reply is still parsed into info, but GlobalParams is left unchanged.
        if (!debugMode)
        {
        	GlobalParams.Instance.UserXP = (info as MatchResultInformation).totalXp;
			GlobalParams.Instance.CurrentGang = (info as MatchResultInformation).gang;
        
	        // Each returned amount replaces the local balance for its currency type rather than
	        // being added to it.
	        foreach (CurrencyInfo currencyInfo in (info as MatchResultInformation).currency)
	        {
	            GlobalParams.Instance.SetCurrencyByType(currencyInfo.currencyType, currencyInfo.amount);
	        }
			GlobalParams.Instance.RuleTheCityEnded = (info as MatchResultInformation).hasFinnishStoryMode;
        }
    }
    #endregion
}
