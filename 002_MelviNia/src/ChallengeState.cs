/// <summary>
/// State of a started challenge, read by name from the "state" key of the server's challenge data.
/// </summary>
public enum ChallengeState
{
	None,
	WaitingForAway,
	WaitingForHome,
	StuckAtAway,
	StuckAtHome
}
