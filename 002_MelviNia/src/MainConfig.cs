using MelviNia.Config;
using UnityEngine;

/// <summary>
/// Responsabilities:
/// Just having global configurations in one place so it can be seen
/// very easily and changed from the Unity Inspector.   
/// </summary>
public class MainConfig : MonoBehaviour {

	public LocalizationAssetManager localizationAssetManager;
	
	public int playersPerTeam = 4;
	
	public float difficultyUpperLevel = 0.7f;
	public float difficultyLowerLevel = 1.5f;
	
	public int extraTimeForTimeGatesInSeconds = 10;
	
	public int maxUserLevel = 30;
	public int maxUserStatsLevel = 30;
	
	public int serviceTimeoutSeconds = 30;
	public int facebookTimeoutSeconds = 30;
	
	public static MainConfig Instance { get; private set; }

	
	/// <summary>
	/// Only the first instance becomes Instance and sets the special font language. Later copies
	/// are left in place but ignored.
	/// </summary>
	private void Awake() 
	{
		if (Instance == null) 
		{
			Instance = this;
			localizationAssetManager.SetSpecialFontLanguage();	
		}
	}
}
