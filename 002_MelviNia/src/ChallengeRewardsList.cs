/*
 * Appends one ChallengeClaimedRewards per Hashtable in the given ArrayList. The list is not
 * cleared, so repeated loads accumulate entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ChallengeRewardsList : BaseContainer 
{	
	public List<ChallengeClaimedRewards> challengeRewards = new List<ChallengeClaimedRewards>();
	
	public ChallengeRewardsList() : base()
	{
		
	}
	
	public override void LoadFromArrayList(ArrayList list)
	{
		foreach (Hashtable table in list)
		{
			ChallengeClaimedRewards challenge = new ChallengeClaimedRewards();
			
			challenge.LoadFromHashtable(table);
			
			challengeRewards.Add(challenge);
		}	
	}
}
