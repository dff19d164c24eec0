/// <summary>
/// Base of the team and captain tab contents. While shown, its section is the main menu's
/// CurrentSection.
/// </summary>
public abstract class PanelInformation : UISectionContentBase
{
	public MainMenuSections section;

	public override bool IsVisible
	{
		get
		{
			return base.IsVisible;
		}
		set
		{
			if (MainMenuManager.Instance != null && (value || MainMenuManager.Instance.CurrentSection == section))
			{
				MainMenuManager.Instance.CurrentSection = value ? section : MainMenuSections.None;
			}
			base.IsVisible = value;
		}
	}

	/// <summary>
	/// Nothing is shared; subclasses set themselves up after calling this.
	/// </summary>
	public override void Initialize()
	{
	}
}
