using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of buttons of which one is selected. Pressing a button or SetSelectedButton selects it
/// and raises OnSelect with its index.
/// </summary>
[AddComponentMenu("Talvania/UI/Navigation Bar")]
public class UINavigationBar : MonoBehaviour
{
	public SpriteRoot[] buttons;

	/// <summary>
	/// One entry per shown button, filled by the section before Start. A bar left without entries
	/// keeps its buttons as they are.
	/// </summary>
	public List<NavigationButtonInformation> buttonsInformation = new List<NavigationButtonInformation>();

	public Action<int> OnSelect;

	public int SelectedButton { get; private set; }

	public bool IsVisible
	{
		set
		{
			gameObject.SetActive(value);
		}
	}

	protected virtual void Awake()
	{
		SelectedButton = -1;
		for (int i = 0; i < buttons.Length; i++)
		{
			UISSSButton button = buttons[i].GetComponent<UISSSButton>();
			if (button != null)
			{
				int idx = i;
				button.OnPressDelegate += () => SetSelectedButton(idx);
			}
		}
	}

	protected virtual void Start()
	{
		if (buttonsInformation.Count == 0)
		{
			return;
		}
		for (int i = 0; i < buttons.Length; i++)
		{
			if (i < buttonsInformation.Count)
			{
				UISSSButton button = buttons[i].GetComponent<UISSSButton>();
				if (button != null && button.TalvaniaSpriteText != null)
				{
					button.TalvaniaSpriteText.RefreshLocalizatedText(buttonsInformation[i].label);
				}
			}
			else
			{
				buttons[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// An index outside the bar (-1) only clears the selection.
	/// </summary>
	public void SetSelectedButton(int idx)
	{
		bool valid = idx >= 0 && idx < buttons.Length;
		SelectedButton = valid ? idx : -1;
		for (int i = 0; i < buttons.Length; i++)
		{
			UINavigationButton button = buttons[i].GetComponent<UINavigationButton>();
			if (button != null)
			{
				button.Selected = i == SelectedButton;
			}
		}
		if (valid && OnSelect != null)
		{
			OnSelect(idx);
		}
	}
}
