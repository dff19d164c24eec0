/// <summary>
/// The section the main menu opens with.
/// </summary>
public class MenuInitializationInfo
{
	public MainMenuSections LoadMenuSection { get; private set; }

	public MenuInitializationInfo(MainMenuSections section)
	{
		LoadMenuSection = section;
	}
}
