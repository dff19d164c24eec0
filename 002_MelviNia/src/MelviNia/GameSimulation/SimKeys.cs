namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Keys of a player's replicated data. CustomData shares a table with SimActor's key 1, so it is not 1.
	/// </summary>
	public static class SimKeys
	{
		public const byte CustomData = 2;
		public const byte AvatarID = 3;
		public const byte ActorNr = 4;
		public const byte TeamSide = 5;
		public const byte Direction = 6;
	}
}
