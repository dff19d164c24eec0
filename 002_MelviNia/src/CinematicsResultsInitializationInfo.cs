/// <summary>
/// The outcome of a Rule the City match, for its results cinematic, and the menu section to open
/// after it.
/// </summary>
public class CinematicsResultsInitializationInfo
{
	public bool PlayerWon { get; private set; }
	public MainMenuSections LoadMenuSection { get; private set; }

	public CinematicsResultsInitializationInfo(bool playerWon, MainMenuSections menuFirstPanel)
	{
		PlayerWon = playerWon;
		LoadMenuSection = menuFirstPanel;
	}
}
