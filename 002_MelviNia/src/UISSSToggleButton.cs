/*
 * Toggle button that shrinks while held and raises callbacks when its state changes. Awake caches
 * the resting scale and registers an input handler and a value-changed handler. On each change
 * OnChangeDelegate runs, and OnPressDelegate runs only for an active state.
 */
using System;
using UnityEngine;

[AddComponentMenu("Talvania/UI/Toggle Button")]
public class UISSSToggleButton : UIStateToggleBtn
{
	public const int NORMAL = 0;

	public const int ACTIVE = 1;

	public const int DISABLED = 2;

	public const string ACTIVE_NAME_STATE = "Active";

	protected Vector3 originalPosition;

	protected Transform myTransform;

	protected Vector3 originalScale;

	protected bool wasPressed;

	protected UISSSToggleButton btn;

	protected float growScale = 0.85f;

	public String nameStateActive = "Active";
	public int activeIndexActive = ACTIVE;
	

	public Action OnPressDelegate { get; set; }

	public Action OnChangeDelegate { get; set; }

	public UISSSToggleButton Btn
	{
		get
		{
			return btn;
		}
	}

	public bool StartedPressThisFrame => wasPressed;

	protected override void Awake()
	{
		base.Awake();
		myTransform = base.transform;
		originalScale = myTransform.localScale;
		originalPosition = myTransform.localPosition;
		AddInputDelegate(ButtonInputDelegate);
		AddValueChangedDelegate(ButtonChangeDelegate);
	}

	public override void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		base.AddValueChangedDelegate(del);
	}

	public override void AddInputDelegate(EZInputDelegate del)
	{
		base.AddInputDelegate(del);
	}

	/// <summary>
	/// Also deactivates the GameObject while hidden and reactivates it when shown.
	/// </summary>
	public override void Hide(bool tf)
	{
		base.Hide(tf);
		base.gameObject.SetActive(!tf);
	}

	protected virtual void ButtonChangeDelegate(IUIObject obj)
	{
		// Caches the button that raised the change and exposes it through Btn.
		btn = obj.transform.GetComponent<UISSSToggleButton>();
		if (OnChangeDelegate != null)
		{
			OnChangeDelegate();
		}
		// Both the state number and the name must match: the number must be 1 or
		// activeIndexActive, and the name "Active" or nameStateActive. Example: with 3 and "On",
		// state 3 named "On" fires, but state 3 named "Off" does not.
		if (OnPressDelegate != null && ((btn.StateNum == ACTIVE || btn.StateNum == activeIndexActive) && (btn.StateName == ACTIVE_NAME_STATE || btn.StateName == nameStateActive)))
		{
			OnPressDelegate();
		}
	}

	protected virtual void ButtonInputDelegate(ref POINTER_INFO ptr)
	{
		// Unlike UISSSButton, input here only changes the scale. DRAG is ignored and no callback
		// fires.
		if (!Helpers.HasUITouched)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				ActivatePressedState(false);
			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			{
				ActivatePressedState(true);
			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				ActivatePressedState(false);
			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				ActivatePressedState(false);
			}
		}
	}

	protected virtual void ActivatePressedState(bool bPressed)
	{
		// Follows the held state, so StartedPressThisFrame is true for as long as the press lasts.
		wasPressed = bPressed;
		if (bPressed)
		{
			myTransform.localScale = originalScale * growScale;
		}
		else
		{
			myTransform.localScale = originalScale;
		}
	}
}
