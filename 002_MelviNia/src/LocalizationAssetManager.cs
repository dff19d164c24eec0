/*
 * Holds per-language font assets set in the inspector. In a non-Latin-language build it switches
 * the game to specialFontLanguageCode and gives text objects that language's font and materials.
 * In any other build, both methods do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LanguageAssetsConainer
{
	[SerializeField]
	private LanguageCode languageCode;
	[SerializeField]
	private TextAsset font;
	[SerializeField]
	private Material[] fontMaterials;
	
	public LanguageCode LanguageCode
	{
		get
		{
			return languageCode;
		}
	}
	public TextAsset LanguageFont
	{
		get
		{
			return font;
		}
	}
	public Material[] FontMaterials
	{
		get
		{
			return fontMaterials;
		}
	}
}

[Serializable]
public class LocalizationAssetManager
{
	[SerializeField]
	private bool isANonLatinLanguageBuild = false;
	[SerializeField]
	private LanguageCode specialFontLanguageCode;
	[SerializeField]
	private LanguageAssetsConainer[] languagesAssets;
	public List<string> teamNamesForChinese = new List<string>();
	
	public bool IsNonLatinLanguageBuild
	{
		get
		{
			return isANonLatinLanguageBuild;
		}
	}
	
	public void SetSpecialFontLanguage()
	{
		if (isANonLatinLanguageBuild)
		{
			Language.SwitchLanguage(specialFontLanguageCode);
		}
	}
	
	public void SetTextAssets(TalvaniaSpriteText t)
	{
		if (isANonLatinLanguageBuild)
		{
			foreach (LanguageAssetsConainer laconatiner in languagesAssets)
			{
				// The first container whose code matches is used. If none matches, the text keeps
				// its current font and materials.
				if (laconatiner.LanguageCode == specialFontLanguageCode)
				{
					t.font = laconatiner.LanguageFont;
					t.renderer.materials = laconatiner.FontMaterials;
					break;
				}
			}
		}	
	}
}
