/*
 * A language options section. On wake it moves the arrow to the current language's button row and
 * binds each button to switch language. A successful switch saves the code and restarts into the
 * main menu level.
 */
using System;
using UnityEngine;

public class LanguageSelector : GameOptionsBase {

	public UISSSButton spanishBtn;
	public UISSSButton englishBtn;
	public UISSSButton portugueseBtn;	

	public SimpleSprite arrowSprite;


	void Awake()
	{
		Vector3 pos = GetArrowPosition(arrowSprite.transform.position);
		arrowSprite.transform.position = pos;

		englishBtn.OnPressDelegate = () => OnSetLanguage(LanguageCode.EN, "EN");
		spanishBtn.OnPressDelegate = () => OnSetLanguage(LanguageCode.ES, "ES");
		portugueseBtn.OnPressDelegate = () => OnSetLanguage(LanguageCode.PT, "PT");
	}

	Vector3 GetArrowPosition(Vector3 pos)
	{

		if (Language.CurrentLanguage() == LanguageCode.PT) {
			pos.y = portugueseBtn.transform.position.y;

		} else if (Language.CurrentLanguage() == LanguageCode.ES) {
			pos.y = spanishBtn.transform.position.y;
		} else {
			pos.y = englishBtn.transform.position.y;
		}

		return pos;
	}
		


	void OnSetLanguage (LanguageCode code, String langCode)
	{
		if (Language.SwitchLanguage(code)) {
			LocalStorage.SelectedLanguage = langCode;
			LevelLoader.Instance.RestartGameInMainMenuLevel();
		}
	}

	public override void Initialize(){}
}
