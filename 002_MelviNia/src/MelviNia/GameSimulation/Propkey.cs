namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Keys of the replicated game data, cast to byte.
	/// </summary>
	public enum Propkey : byte
	{
		GameState,
		CustomValues,
		Ball
	}
}
