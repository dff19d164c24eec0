// Stand-in for the localization asset (Language, LanguageCode): strings of the current language by key.
// Each language's strings come from the text resource "Languages/<CODE>", one "KEY=text" a line;
// a key with no string gives the key itself. The start language is the one saved under "LanguageSettings",
// read again when the host points persistentDataPath at another save (a new start), as PlayerPrefs does.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode { EN, ES, PT, ZH }

public static class Language
{
	static LanguageCode current;
	static Dictionary<string, string> strings;
	static string loadedFor;

	public static LanguageCode CurrentLanguage()
	{
		if (strings == null || loadedFor != Application.persistentDataPath)
		{
			LanguageCode saved;
			Load(Enum.TryParse(PlayerPrefs.GetString("LanguageSettings", "EN"), out saved) ? saved : LanguageCode.EN);
		}
		return current;
	}

	public static bool SwitchLanguage(LanguageCode code)
	{
		Load(code);
		return true;
	}

	public static string Get(string key)
	{
		CurrentLanguage();
		string s;
		return key != null && strings.TryGetValue(key, out s) ? s : key;
	}

	static void Load(LanguageCode code)
	{
		current = code;
		loadedFor = Application.persistentDataPath;
		strings = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Languages/" + code, typeof(TextAsset)) as TextAsset;
		if (asset == null || asset.text == null)
		{
			return;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
			{
				strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}
}
