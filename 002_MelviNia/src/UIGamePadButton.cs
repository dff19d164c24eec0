/*
 * Button that can be hit-tested by a screen point, shows a selected overlay only while pressed,
 * and exposes a short-lived press flag.
 */
using UnityEngine;

public class UIGamePadButton : UISSSButton
{
	[SerializeField]
	private SimpleSprite selectedState;

	private Rect positionInPixels;

	private SpriteText[] labels;

	private bool currentHiding;

	public bool StartedPressThisFrame => base.WasPressed;

	protected override void Awake()
	{
		base.Awake();
		images = GetComponentsInChildren<SimpleSprite>();
		labels = GetComponentsInChildren<SpriteText>();
		selectedState.Hide(true);
	}

	/// <summary>
	/// Clears the flag on each Update, so StartedPressThisFrame stays true only until the next
	/// Update after a press.
	/// </summary>
	private void Update()
	{
		if (base.WasPressed)
		{
			base.WasPressed = false;
		}
	}

	public override void Start()
	{
		base.Start();
		// The screen rectangle is computed once, from the world position and the button's width
		// and height. Later moves do not change what IsPointInsideButton tests.
		Vector3 screenPosition = UIManager.instance.rayCamera.WorldToScreenPoint(myTransform.position);
		positionInPixels.width = width;
		positionInPixels.height = height;
		positionInPixels.center = new Vector2(screenPosition.x, screenPosition.y);
	}

	public void Hide()
	{
		myTransform.localScale = Vector3.zero;
	}

	public void Show()
	{
		myTransform.localScale = originalScale;
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		// Children are toggled only when the hidden state changes, and the selected overlay is
		// hidden either way.
		if (currentHiding != tf)
		{
			UpdateHide(tf);
		}
	}

	private void UpdateHide(bool tf)
	{
		currentHiding = tf;
		foreach (SimpleSprite simpleSprite in images)
		{
			simpleSprite.Hide(tf);
		}
		foreach (SpriteText spriteText in labels)
		{
			spriteText.Hide(tf);
		}
		selectedState.Hide(true);
	}

	public bool IsPointInsideButton(Vector2 point)
	{
		return positionInPixels.Contains(point);
	}

	protected override void ActivatePressedState(bool bPressed, bool executeDelegate)
	{
		base.ActivatePressedState(bPressed, executeDelegate);
		selectedState.Hide(!bPressed);
	}
}
