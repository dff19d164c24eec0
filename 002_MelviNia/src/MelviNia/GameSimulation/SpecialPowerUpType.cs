namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Paid specials, named as the server names them; NO_SPECIAL (0) marks one not for sale.
	/// </summary>
	public enum SpecialPowerUpType
	{
		_Invalid = -1,
		NO_SPECIAL,
		GoldenGoal,
		ExtendTime
	}
}
