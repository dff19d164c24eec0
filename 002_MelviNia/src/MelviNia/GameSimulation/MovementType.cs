namespace MelviNia.GameSimulation
{
	/// <summary>
	/// None and Auto are one value: a bot left to its automatic behaviour, which counts as available.
	/// </summary>
	public enum MovementType
	{
		None,
		Auto = None,
		TowardPoint,
		TowardPointForReceivingPass,
		TowardPointForBlockingShot,
		TowardPointForBlockingPass
	}
}
