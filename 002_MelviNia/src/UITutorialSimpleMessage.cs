using System;
using UnityEngine;

/// <summary>
/// One tutorial box: a message with a title and OK button, or a highlight frame sized to the
/// element it points at. An always-visible message ignores Hide.
/// </summary>
public class UITutorialSimpleMessage : MonoBehaviour
{
	public TutorialMessageType type;

	public SpriteText title;

	public SpriteText text;

	public UISSSButton okButton;

	public SimpleSprite frame;

	private Action onOk;

	public bool IsAlwaysVisible { get; set; }

	public bool IsVisible { get; private set; }

	public void Show(string titleKey, string message, Action onOkPressed, Vector3 position)
	{
		title.Text = Language.Get(titleKey);
		text.Text = message;
		onOk = onOkPressed;
		okButton.OnPressDelegate = OkPressed;
		Show(position);
	}

	public void Show(Vector3 position, float width, float height)
	{
		frame.SetSize(width, height);
		Show(position);
	}

	private void Show(Vector3 position)
	{
		transform.position = new Vector3(position.x, position.y, transform.position.z);
		gameObject.SetActive(true);
		IsVisible = true;
	}

	public void Hide()
	{
		if (!IsAlwaysVisible)
		{
			gameObject.SetActive(false);
			IsVisible = false;
		}
	}

	private void OkPressed()
	{
		if (onOk != null)
		{
			onOk();
		}
	}
}
