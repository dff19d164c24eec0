namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Byte-backed: it is replicated boxed and read back unboxed as a byte.
	/// </summary>
	public enum InGameStates : byte
	{
		Match,
		Goal,
		HalfTime
	}
}
