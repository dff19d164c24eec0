using System;
using UnityEngine;

/// <summary>
/// Base of the menu popups. Load opens the popup (subclasses may fetch data first and open it
/// from Initialize); the close button or the back key closes it and runs onClosed once.
/// </summary>
public class PopUpMessage : MonoBehaviour
{
	public UIPanel panel;
	public UISSSButton closeButton;

	/// <summary>
	/// Run once when the popup is next closed.
	/// </summary>
	public Action onClosed;

	private bool isVisible;

	public virtual bool IsVisible
	{
		get { return isVisible; }
		set
		{
			isVisible = value;
			if (value)
			{
				panel.BringIn();
			}
			else
			{
				panel.Dismiss();
			}
		}
	}

	protected virtual void Awake()
	{
		closeButton.OnPressDelegate = CloseButtonPressed;
	}

	public virtual void Load()
	{
		Initialize();
	}

	public virtual void Initialize()
	{
		IsVisible = true;
	}

	public void CloseButtonPressed()
	{
		IsVisible = false;
		Action closed = onClosed;
		onClosed = null;
		if (closed != null)
		{
			closed();
		}
	}
}
