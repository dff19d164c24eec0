using UnityEngine;

public class TalvaniaSpriteText : SpriteText
{
	public string localizationKey;
	[SerializeField]
        protected bool shouldUseSpecialFontForNonLatinLanguage = true;
	
	#region MonoBehaviour implementation

	/// <summary>
	/// Font assets are swapped before base.Awake runs. The swap is skipped when MainConfig is not
	/// loaded yet.
	/// </summary>
	protected override void Awake()
	{
            if (shouldUseSpecialFontForNonLatinLanguage && (MainConfig.Instance != null))
            {
                MainConfig.Instance.localizationAssetManager.SetTextAssets(this);
            }
		base.Awake();
		//only updates the text if the key is not null
		//ensures the text is properly updated on start,
		//even when the key is updated before awake
		if(!string.IsNullOrEmpty(localizationKey))
		{
			RefreshLocalizatedText();
		}
	}
	#endregion
	
	/// <summary>
	/// A missing or empty translation leaves the current text unchanged.
	/// </summary>
	public void RefreshLocalizatedText()
	{
		string text = Language.Get(localizationKey);
		if(text != null && text != string.Empty)
		{
			this.Text = text;
		}
	}
	
	public void RefreshLocalizatedText(string key)
	{
		// Stores the key as well as the text, so a later Awake or refresh uses the new key.
		this.localizationKey = key;
		RefreshLocalizatedText();
	}

}
