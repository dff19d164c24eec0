[System.Serializable]
public class NavigationButtonInformation
{
	/// <summary>
	/// Localization key of the button text and the section title.
	/// </summary>
	public string label;
}
