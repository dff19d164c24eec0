/// <summary>
/// The menu part on screen, read by the tutorial steps and the camera. None is the home screen.
/// </summary>
public enum MainMenuSections
{
	None,
	RuleTheCity,
	Challenge,
	Recruit,
	PlayForCash,
	Training,
	Upgrade,
	Clothes,
	Looks,
	Face
}
