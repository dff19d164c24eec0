/*
 * Builds a fresh RewardInfo list from an array of hashtables, one reward per entry.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class RewardsContainerInformation : BaseContainer
{
    public List<RewardInfo> rewardList = new List<RewardInfo>();
	public override void LoadFromArrayList( ArrayList list )
	{
		rewardList = new List<RewardInfo>();
		foreach (Hashtable obj in list) {
			rewardList.Add( CreateActivityInfo( obj ) );
		}
	}
	
	public RewardInfo CreateActivityInfo( Hashtable data )
	{
		return new RewardInfo()
		{
			CurrencyName 	= (string)Helpers.ReturnHashtableValue( data, "CurrencyName", string.Empty ),
			Amount 		 	= Int32.Parse(Helpers.ReturnHashtableValue( data, "Amount", 0 ).ToString())
		};
	}
}
