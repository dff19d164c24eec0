using System;
using UnityEngine;

/// <summary>
/// Shows the tutorial's message boxes and the highlight, one box per message type.
/// </summary>
public class UITutorial : MonoBehaviour
{
	public UITutorialSimpleMessage[] messages;

	public static UITutorial Instance { get; private set; }

	/// <summary>
	/// The message box shown last.
	/// </summary>
	public UITutorialSimpleMessage Current { get; private set; }

	public UITutorialSimpleMessage Hightlight
	{
		get
		{
			return Get(TutorialMessageType.Highlight);
		}
	}

	private void Awake()
	{
		Instance = this;
		foreach (UITutorialSimpleMessage message in messages)
		{
			message.Hide();
		}
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Show(TutorialMessageType type, string titleKey, string text, Action onOk, Vector3 position)
	{
		if (Current != null)
		{
			Current.Hide();
		}
		Current = Get(type);
		Current.Show(titleKey, text, onOk, position);
	}

	public void Show(TutorialMessageType type, Vector3 position, float width, float height)
	{
		Get(type).Show(position, width, height);
	}

	/// <summary>
	/// Hides the current message box.
	/// </summary>
	public void Hide()
	{
		if (Current != null)
		{
			Current.Hide();
		}
	}

	public void Hide(TutorialMessageType type)
	{
		Get(type).Hide();
	}

	private UITutorialSimpleMessage Get(TutorialMessageType type)
	{
		return Array.Find(messages, message => message.type == type);
	}
}
