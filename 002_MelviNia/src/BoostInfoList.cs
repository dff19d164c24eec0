/*
 * Builds a fresh boost list from an ArrayList of Hashtables on each load, keeping only the entries
 * whose name resolved to a BoostType other than None.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MelviNia.GameSimulation;

public class BoostInfoList : BaseContainer
{
	public List<BoostInfo> boostList;
	
	#region EXPOSED_METHODS
	public BoostInfoList() : base()
	{

	}
	
	public override void LoadFromArrayList(ArrayList list)
	{
		boostList = new List<BoostInfo>();
		foreach (Hashtable table in list)
		{
			BoostInfo boostInfo = new BoostInfo();
			boostInfo.LoadFromHashtable(table);
			if (boostInfo.name != BoostType.None)
			{
				boostList.Add(boostInfo);
			}
		}
	}
	#endregion
	
}
