/// <summary>
/// Why XP was rewarded; each name is a key of "xprewards" in the match result.
/// </summary>
public enum XpRewardType
{
	Difficulty
}
