/// <summary>
/// Steps of MatchObjectCreator, in the order they run (the creator advances with ++).
/// </summary>
public enum ObjectCreationSteps
{
	None,
	Ball,
	LocalTeamPlayers,
	RivalPlayers,
	LastStep
}
