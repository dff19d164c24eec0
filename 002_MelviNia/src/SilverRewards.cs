/*
 * Fills a scroll list with one row per reward that includes silver coins and shows their total,
 * plus the double-rewards badge when that boost is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class SilverRewards : MonoBehaviour 
{
	public UIPanel panel;
	public string matchRewardsKey;
	public UIScrollList list;
	public SilverRewardsItem item;
	public SpriteText totalLabel;
	public SpriteText totalAmountLabel;
	public SpriteText rewardsTitleLabel;
	public SimpleSprite x2BoostSprite;
	public Transform[] winlabel;

	/// <summary>
	/// Turns every winlabel object on or off together.
	/// </summary>
	public void IsShow(bool isshow)
	{
		foreach (var win in winlabel)
		{
			win.gameObject.SetActive(isshow);
		}
	}	
	
	public void OnInitialize(List<CurrencyReward> _data, bool hasDoubleRewardsBoost)
	{
		// Any rows from an earlier call are removed first, so repeated calls do not pile up rows.
		list.ClearList(true);
		int totalAmount = 0;
		int amount = 0;
		
		// Put Input Bonus First....
		foreach (CurrencyReward data in _data)
		{
			if (CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, data.rewards) > 0)
        	{                      	
				// The first pass puts Difficulty and RuleTheCity rows at the top, labelled with
				// matchRewardsKey and with the bonus flag set.
				if (data.type == CurrencyRewardType.Difficulty
					|| data.type == CurrencyRewardType.RuleTheCity)
				{					
					SilverRewardsItem clone = Instantiate(item) as SilverRewardsItem;
					amount = CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, data.rewards);
					clone.SetData(matchRewardsKey, amount.ToString(), true);
					list.AddItem(clone.GetComponent<UIListItemContainer>());
					totalAmount += amount;
				}
			}
		}

		foreach (CurrencyReward data in _data)
		{
			if (CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, data.rewards) > 0)
        	{          
				// The second pass skips the two types already shown and both Challenge outcomes.
				// Challenge rewards therefore get no row and are left out of the total.
				if (data.type == CurrencyRewardType.ChallengeLost
					|| data.type == CurrencyRewardType.ChallengeWon
					|| data.type == CurrencyRewardType.Difficulty
					|| data.type == CurrencyRewardType.RuleTheCity)
				{
					continue;
				}
				
				SilverRewardsItem clone = Instantiate(item) as SilverRewardsItem;
				amount = CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, data.rewards);
				// Other rows are labelled with the upper-cased enum name of their reward type.
				clone.SetData(data.type.ToString().ToUpper(), amount.ToString(), false);
				list.AddItem(clone.GetComponent<UIListItemContainer>());
				totalAmount += amount;
			}
		}
			
		// The total sums only the rows added: for example, Difficulty 50 plus one other row of 30
		// shows 80.
		totalAmountLabel.Text = totalAmount.ToString();		
		x2BoostSprite.Hide(!hasDoubleRewardsBoost);
	}
}
