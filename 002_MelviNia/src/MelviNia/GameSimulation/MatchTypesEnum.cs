namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Names are sent to the server as the match type.
	/// </summary>
	public enum MatchTypesEnum
	{
		TutorialMatch,
		PlayForCashEasy,
		PlayForCashMedium,
		PlayForCashHard,
		RuleTheCity,
		PlayChallenge,
		PlayerVsPlayer
	}
}
