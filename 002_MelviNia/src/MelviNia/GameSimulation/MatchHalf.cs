/*
 * The two halves of a match; First is 0, the default value.
 */
namespace MelviNia.GameSimulation
{
	public enum MatchHalf
	{
		First,
		Second
	}
}
