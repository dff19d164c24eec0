/*
 * Three-part button that switches each part's texture region between a selected and an unselected
 * lower-left pixel.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Fexible Size State Button")]
public class UIStateButtonFlex : UISSSButton
{
	public SimpleSprite left;

	public SimpleSprite center;

	public SimpleSprite right;

	public Vector2 selectedLeftLowerLeftPixel;

	public Vector2 selectedCenterLowerLeftPixel;

	public Vector2 selectedRightLowerLeftPixel;

	private Vector2 unselectedLeftLowerLeftPixel;

	private Vector2 unselectedCenterLowerLeftPixel;

	private Vector2 unselectedRightLowerLeftPixel;

	protected override void Awake()
	{
		base.Awake();
		// The coordinates present at Awake become the unselected ones that Select(false) restores,
		// so Select must not run before Awake.
		unselectedLeftLowerLeftPixel = left.lowerLeftPixel;
		unselectedCenterLowerLeftPixel = center.lowerLeftPixel;
		unselectedRightLowerLeftPixel = right.lowerLeftPixel;
	}

	public override void Start()
	{
		base.Start();
	}

	public void Select(bool flag)
	{
		if (flag)
		{
			// The selected coordinates come from the three public fields and are applied to all
			// parts together.
			left.SetLowerLeftPixel(selectedLeftLowerLeftPixel);
			center.SetLowerLeftPixel(selectedCenterLowerLeftPixel);
			right.SetLowerLeftPixel(selectedRightLowerLeftPixel);
		}
		else
		{
			left.SetLowerLeftPixel(unselectedLeftLowerLeftPixel);
			center.SetLowerLeftPixel(unselectedCenterLowerLeftPixel);
			right.SetLowerLeftPixel(unselectedRightLowerLeftPixel);
		}
	}
}
