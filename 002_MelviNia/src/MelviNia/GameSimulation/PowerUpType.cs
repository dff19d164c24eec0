namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Exactly the values 0 to 8: the simulator creates one power-up per value through the factory.
	/// </summary>
	public enum PowerUpType
	{
		Unreachable,
		TheWall,
		TheChosenOne,
		PinBall,
		OilyMess,
		Taken,
		DrivenBy,
		GoldenGoal,
		ExtendTime
	}
}
