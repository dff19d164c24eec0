/// <summary>
/// Why coins were rewarded; each name is a key of "currencyrewards" in the server's replies.
/// </summary>
public enum CurrencyRewardType
{
	Difficulty,
	ChallengeWon,
	ChallengeLost,
	RuleTheCity
}
