/*
 * Button that hides and recolors every SimpleSprite and SpriteText under it, including those on
 * its own object, alongside the base button.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Button Mash")]
public class UIButtonMash : UISSSButton
{
	public override void Hide(bool tf)
	{
		base.Hide(tf);
		if (images != null)
		{
			foreach (SimpleSprite simpleSprite in images)
			{
				if (simpleSprite != null)
				{
					simpleSprite.Hide(tf);
				}
			}
		}
		if (texts == null)
		{
			return;
		}
		foreach (SpriteText spriteText in texts)
		{
			if (spriteText != null)
			{
				spriteText.Hide(tf);
			}
		}
	}

	/// <summary>
	/// Collects the parts once here, and the base Start queries them again. Parts added after that
	/// are not reached by Hide or SetColor.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		images = base.gameObject.GetComponentsInChildren<SimpleSprite>();
		texts = base.gameObject.GetComponentsInChildren<SpriteText>();
	}

	public override void SetColor(Color c)
	{
		base.SetColor(c);
		if (images != null)
		{
			foreach (SimpleSprite simpleSprite in images)
			{
				simpleSprite.SetColor(c);
			}
		}
		if (texts == null)
		{
			return;
		}
		foreach (SpriteText spriteText in texts)
		{
			spriteText.SetColor(c);
		}
	}
}
