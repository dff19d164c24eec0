/// <summary>
/// Button whose text is looked up from localizationKey on Awake or on refresh. A null or empty
/// result keeps the current text.
/// </summary>
public class UILocalizedButton : UIButtonFlex
{
	public string localizationKey;

	protected override void Awake()
	{
		base.Awake();
		RefreshLocalizatedText();
	}

	public void RefreshLocalizatedText()
	{
		string text = Language.Get(localizationKey);
		if (text != null && text != string.Empty)
		{
			base.Text = text;
		}
	}

	public void RefreshLocalizatedText(string key)
	{
		localizationKey = key;
		RefreshLocalizatedText();
	}
}
