/*
 * Shows a difficulty's localized name and icon, using the enum's integer value to index two
 * parallel arrays.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Difficulty Indicator")]
public class UIDifficultyIndicator : UIIconAndText
{
	public string[] localizedKeys;

	public Texture2D[] icons;

	public void Initialize(MatchDificultyEnum difficulty)
	{
		int index = (int)difficulty;
		string iconValue = Language.Get(localizedKeys[index]);
		Initialize(icons[index], iconValue);
	}
}
