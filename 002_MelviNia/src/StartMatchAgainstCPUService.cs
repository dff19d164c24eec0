/*
 * Chooses how a match against the CPU is started. The parameterless factory returns
 * EditorUserStartMatchAgainstCpuService when running in the Unity editor as the editor user, and
 * OnlineStartMatchAgainstCpuService otherwise. The debug overload returns the online class
 * whenever its flag is true. The editor version makes no request: it takes preset start data from
 * EditorDebugParameters, syncs it and reports success at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelviNia.GameSimulation;

[Serializable]
public abstract class IStartMatchAgainstCpuService : StartMatchService
{
	public new MatchStartInfoAgainstCpu Info { get { return (MatchStartInfoAgainstCpu)info; } }

	public static IStartMatchAgainstCpuService CreateService(bool _debugMode)
	{
        if(_debugMode)
        {
            return new OnlineStartMatchAgainstCpuService(_debugMode);
        }

        return CreateService();
	}
	
	public static IStartMatchAgainstCpuService CreateService()
	{
		IStartMatchAgainstCpuService service;
		if(UnityEngine.Application.isEditor && EditorDebugParameters.Instance.ConnectionParameters.User == UserIds.EditorUser)
		{
			service = new EditorUserStartMatchAgainstCpuService();
		}
		else
		{
			service = new OnlineStartMatchAgainstCpuService();
		}
		return service;
	}

    public abstract void StartService(MonoBehaviour caller, List<BoostType> boosts);
}

public class EditorUserStartMatchAgainstCpuService : IStartMatchAgainstCpuService
{
	public EditorUserStartMatchAgainstCpuService() : base()
	{
	}
	
	public override void StartService(MonoBehaviour caller, List<BoostType> boosts)
	{
		StartMatchInformation info = EditorDebugParameters.Instance.EditorMatchStartData;
		this.info = info;
		// Sync runs before OnServiceSucceeded so local data is already updated when success is
		// signalled. The boosts argument is not used here.
		SyncLocalDataWithWebServiceResults();
		
		OnServiceSucceeded(string.Empty);
	}
}
