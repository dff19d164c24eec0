/// <summary>
/// Item states, numbered from None (0) to Buy (3).
/// </summary>
public enum GearItemState
{
	None,
	Preview,
	Wear,
	Buy
}
