namespace MelviNia.GameSimulation
{
	/// <summary>
	/// None (0) means no action. Idle and Error are other names of None: the checks that read them mean a player free to act.
	/// </summary>
	public enum PlayerAnimationActions
	{
		None,
		Idle = None,
		Error = None,
		Pass,
		Kick,
		GoldenGoal,
		UndefinedTackle,
		TackleWin,
		TackleLose,
		TackleDraw,
		TackleWithoutReceiver,
		DribbleWin,
		DribbleLose,
		DribbleDraw,
		UndefinedShotBlock,
		ShotBlockWin,
		ShotBlockLose,
		ShotBlockDraw,
		UndefinedPassBlock,
		PassBlockWin,
		PassBlockLose,
		PassBlockDraw,
		Slip,
		Knocked
	}
}
