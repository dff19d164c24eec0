/// <summary>
/// Categories of user interface sounds: common menu buttons and level-up.
/// </summary>
public enum UISoundCategory
{
	CommonMenuButton,
	LevelUp
}
