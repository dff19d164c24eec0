namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Left is the goal at negative z.
	/// </summary>
	public enum GoalPosition
	{
		Left,
		Right
	}
}
