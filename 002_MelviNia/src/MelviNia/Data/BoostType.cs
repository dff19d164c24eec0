global using BoostType = MelviNia.Data.BoostType;

namespace MelviNia.Data
{
	/// <summary>
	/// Names match the server's boost names and the boosts' Resources prefabs.
	/// </summary>
	public enum BoostType
	{
		None,
		DoubleSkills,
		DoubleSpeed,
		DoubleShooting,
		PowerUpMagnet,
		RemoveOpponent,
		DoubleXPAndSilver
	}
}
