namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Sent as a byte; None must stay 0.
	/// </summary>
	public enum BasicStates : byte
	{
		None,
		GamePreparation,
		InGame,
		End
	}
}
