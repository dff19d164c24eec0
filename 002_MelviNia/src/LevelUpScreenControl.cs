/*
 * Shows the old and new player level once match results with level-up data arrive. Update polls
 * until then and fills the labels a single time.
 */
using UnityEngine;

public class LevelUpScreenControl : MonoBehaviour
{
	[SerializeField]
	SpriteText oldLevel;
	
	[SerializeField]
	SpriteText newLevel;
	
	[SerializeField]
	FinalMatch finalMatch;
	
	/// <summary>
	/// -1 marks that the labels have not been filled; after the first fill they are not touched
	/// again.
	/// </summary>
	int newLevelValue = -1;
	
	private MatchResultInformation MatchResultsInfomation
	{
		get
		{			
			if (finalMatch.matchResultsService != null
				&& finalMatch.matchResultsService.Info != null)
			{
				return (MatchResultInformation)finalMatch.matchResultsService.Info;
			}
			
			return null;
		}
	}
	
	private bool HasPlayerLevelUp
	{
		get
		{
			return MatchResultsInfomation != null
				&& MatchResultsInfomation.levelUpData != null;
		}
	}
	
	void Update ()
	{
		if (HasPlayerLevelUp && newLevelValue == -1)
		{
			newLevelValue = MatchResultsInfomation.levelUpData.newLevel;
			newLevel.Text = newLevelValue.ToString();
			// The old level is derived as new minus one, so a new level of 7 shows 6 as the old
			// level.
			oldLevel.Text = (newLevelValue - 1).ToString();
		}
	}
}
