/// <summary>
/// Achievement identifiers, numbered 0 to 2 in declaration order.
/// </summary>
public enum AchievementID
{
	SSS_King_of_Tuffingham,
	SSS_Merciless,
	SSS_We_Are_Not_Alone,
}
