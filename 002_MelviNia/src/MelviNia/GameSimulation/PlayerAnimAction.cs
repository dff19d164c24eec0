using MelviNia.Maths;

namespace MelviNia.GameSimulation
{
	/// <summary>
	/// An action a player plays, with its targets. A struct: a default one means no action.
	/// </summary>
	public struct PlayerAnimAction
	{
		public PlayerAnimationActions action;
		public Vector passTarget;
		public SimPlayer passReceiver;
		public Vector kickTarget;
		public SimPlayer tackleTarget;
		public SimPlayer blockedPlayer;
		public bool isSpecialKick;
	}
}
