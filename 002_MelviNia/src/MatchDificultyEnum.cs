/// <summary>
/// Values index the difficulty icon and label arrays.
/// </summary>
public enum MatchDificultyEnum
{
	Easy = 0,
	Medium = 1,
	Hard = 2
}
