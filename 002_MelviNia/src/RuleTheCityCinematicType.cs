/// <summary>
/// Which Rule the City cinematic a GangCinematic scene plays.
/// </summary>
public enum RuleTheCityCinematicType
{
	Intro,
	PlayerWins,
	PlayerLoses
}
