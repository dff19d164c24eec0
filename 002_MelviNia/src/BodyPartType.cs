/// <summary>
/// Body parts, numbered 0 (Head) to 3 (Feet) in declaration order.
/// </summary>
public enum BodyPartType
{
	Head,
	Chest,
	Legs,
	Feet
}
