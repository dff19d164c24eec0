/// <summary>
/// Result of a match seen from the player's team. The name is sent to analytics.
/// </summary>
public enum MatchResult
{
	PlayerWins,
	Draw,
	PlayerLoses
}
