using UnityEngine;

/// <summary>
/// A button of a UINavigationBar. The selected mark shows while its tab is the selected one.
/// </summary>
[AddComponentMenu("Talvania/UI/Navigation Button")]
public class UINavigationButton : UISSSButton
{
	public SimpleSprite selectedMark;

	public bool Selected
	{
		set
		{
			if (selectedMark != null)
			{
				selectedMark.Hide(!value);
			}
		}
	}
}
