/// <summary>
/// The server sends these as "BotTypeID".
/// </summary>
public enum BotLevel
{
	Intermediate = 1,
	Advanced,
	Legend,
	Epic
}
