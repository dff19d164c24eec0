using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Information panel in the boost step: energy cost, experience for a win, silver and gold rewards,
/// difficulty.
/// </summary>
public class UIMatchInformation : MonoBehaviour
{
	/// <summary>
	/// The difficulty.
	/// </summary>
	[SerializeField]
	public UIDifficultyIndicator difficulty;

	/// <summary>
	/// The energy cost label.
	/// </summary>
	[SerializeField]
	public SpriteText costLabel;
	
	/// <summary>
	/// The match reward label.
	/// </summary>
	[SerializeField]
	public UICurrencyIndicator reward;
	
	/// <summary>
	/// The match reward label.
	/// </summary>
	[SerializeField]
	public UICurrencyIndicator rewardGold;
	
	/// <summary>
	/// The xp for match won.
	/// </summary>
	[SerializeField]
	private SpriteText xpToGainToWinMatch;
	
	/// <summary>
	/// Initialize the specified energyCost, rewardSilver and difficulty.
	/// </summary>
	/// <param name="energyCost">Energy cost.</param>
	/// <param name="rewards">Reward.</param>
	/// <param name="difficulty">Difficulty.</param>
	public void Initialize (int energyCost, List<CurrencyInfo> rewards, MatchDificultyEnum difficulty)
	{
		costLabel.Text = energyCost.ToString ();
		xpToGainToWinMatch.Text = Helpers.GetXpForDifficulty( difficulty ).ToString();
		
		// Only silver and gold are shown. An indicator whose currency is absent from rewards is
		// not touched here.
		foreach (CurrencyInfo reward in rewards) 
		{
			if(reward.currencyType == CurrencyType.SilverCoins){
				this.reward.Initialize(reward.currencyType, reward.amount);
			}
			else if (reward.currencyType == CurrencyType.GoldCoins){
				rewardGold.Initialize(reward.currencyType, reward.amount);
			}
		}
		
		this.difficulty.Initialize ( difficulty );
	}
	
	/// <summary>
	/// Called when back leaves the boost step. It hides both reward indicators.
	/// </summary>
	public void Hide () {
		this.reward.Hide();
		this.rewardGold.Hide();
	}
}
