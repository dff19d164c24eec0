/*
 * Touch button that shrinks while held and fires OnPressDelegate on release. Input reaches
 * ButtonInputDelegate, which ignores everything while Helpers.HasUITouched is set. WasPressed
 * gates firing so that each press fires at most once. A scroll-list button records its world
 * position on press and on release and does not fire if it moved 20 units or more.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ButtonSoundHelper))]
[AddComponentMenu("Talvania/UI/Button")]
public class UISSSButton : UIButton
{
	private const float DISTANCE_THRESHOLD = 20f;

	public bool isScrollListButton;

	protected Vector3 originalPosition;

	protected Transform myTransform;

	protected Vector3 originalScale;

	private int dragToleration;

	private bool wasPressed;

	private Vector3 startPos;

	private Vector3 endPos;

	protected SimpleSprite[] images;

	protected SpriteText[] texts;

	protected float growScale = 0.85f;

	/// <summary>
	/// True after one or two DRAG events. With none, or with more than two, RELEASE_OFF does not
	/// fire the delegate.
	/// </summary>
	private bool IsMinDragToleration => dragToleration > 0 && dragToleration <= 2;

	protected bool WasPressed
	{
		get
		{
			return wasPressed;
		}
		// For scroll-list buttons, setting true stores the press position and setting false stores
		// the release position, which DraggedDistance compares.
		set
		{
			if (isScrollListButton)
			{
				if (value)
				{
					startPos = base.transform.position;
				}
				else
				{
					endPos = base.transform.position;
				}
			}
			wasPressed = value;
		}
	}

	public Action OnPressDelegate { get; set; }

	public TalvaniaSpriteText TalvaniaSpriteText => spriteText as TalvaniaSpriteText;

	private float DraggedDistance => Vector3.Distance(startPos, endPos);

	protected override void Awake()
	{
		base.Awake();
		myTransform = base.transform;
		originalScale = myTransform.localScale;
		originalPosition = myTransform.localPosition;
		AddInputDelegate(ButtonInputDelegate);
	}

	public override void Start()
	{
		base.Start();
		images = GetComponentsInChildren<SimpleSprite>();
		texts = GetComponentsInChildren<SpriteText>();
	}

	/// <summary>
	/// Queries the children again so that this works even before Start has filled the arrays.
	/// </summary>
	public void HideAll()
	{
		myTransform.localScale = Vector3.zero;
		images = GetComponentsInChildren<SimpleSprite>();
		texts = GetComponentsInChildren<SpriteText>();
		foreach (SimpleSprite simpleSprite in images)
		{
			simpleSprite.Hide(true);
		}
		foreach (SpriteText spriteText in texts)
		{
			spriteText.Hide(true);
		}
	}

	public void ShowAll()
	{
		myTransform.localScale = originalScale;
		// Scale is restored first, but the parts stay hidden if neither Start nor HideAll has
		// filled the arrays.
		if (images == null)
		{
			return;
		}
		foreach (SimpleSprite simpleSprite in images)
		{
			simpleSprite.Hide(false);
		}
		foreach (SpriteText spriteText in texts)
		{
			spriteText.Hide(false);
		}
	}

	/// <summary>
	/// Drops a pending press so it cannot fire after the object is enabled again.
	/// </summary>
	protected override void OnDisable()
	{
		WasPressed = false;
	}

	protected virtual void ButtonInputDelegate(ref POINTER_INFO ptr)
	{
		if (!Helpers.HasUITouched)
		{
			// TAP presses and releases at once, firing the delegate. PRESS only shrinks the
			// button, and RELEASE fires while a press is pending.
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			{
				WasPressed = true;
				ActivatePressedState(false, true);
			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			{
				WasPressed = true;
				ActivatePressedState(true, false);
			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
			{
				dragToleration++;
			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			{
				ActivatePressedState(false, true);
			}
			else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				ActivatePressedState(false, IsMinDragToleration);
				dragToleration = 0;
			}
		}
	}

	protected virtual void ActivatePressedState(bool bPressed, bool executeDelegate)
	{
		if (bPressed)
		{
			myTransform.localScale = originalScale * growScale;
			return;
		}
		myTransform.localScale = originalScale;
		if (executeDelegate && WasPressed)
		{
			ExecuteButtonDelegate();
		}
		// Cleared after firing, so a second release for the same press does nothing.
		WasPressed = false;
	}

	protected virtual void ExecuteButtonDelegate()
	{
		WasPressed = false;
		// Example: a scroll-list button pressed at y = 0 and released at y = 15 fires, but
		// released at y = 25 it does not.
		if ((isScrollListButton && DraggedDistance < 20f) || !isScrollListButton)
		{
			if (OnPressDelegate != null)
			{
				OnPressDelegate.Invoke();
			}
		}
	}
}
