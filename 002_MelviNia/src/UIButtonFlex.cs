/*
 * Sizes a three-part button around its label. Setting Text calls Resize, which stretches the body
 * to the label width and places both borders 15 units inside its edges. It then sets the button's
 * own size from the parts plus padding.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Fexible Size Button")]
public class UIButtonFlex : UISSSButton
{
	public SimpleSprite leftBorder;

	public SimpleSprite rightBorder;

	public SimpleSprite body;

	public Vector2 padding;

	private float widthBody;

	public bool automaticResize = true;

	private float minBorderWidth = 15f;

	public override string Text
	{
		get
		{
			return base.Text;
		}
		set
		{
			base.Text = value;
			Resize();
		}
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		if (leftBorder != null)
		{
			leftBorder.Hide(tf);
		}
		if (rightBorder != null)
		{
			rightBorder.Hide(tf);
		}
		if (body != null)
		{
			body.Hide(tf);
		}
	}

	public override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Runs only when a label exists and automaticResize is on, and body, leftBorder and
	/// rightBorder must then be assigned. Example: a TotalWidth of 200 gives a body width of 170,
	/// with the borders at x = 85 and -85.
	/// </summary>
	private void Resize()
	{
		if (!(spriteText == null) && automaticResize)
		{
			widthBody = spriteText.TotalWidth;
			body.width = widthBody - 2f * minBorderWidth;
			Vector3 localPosition = rightBorder.transform.localPosition;
			rightBorder.transform.localPosition = new Vector3(widthBody / 2f - minBorderWidth, localPosition.y, localPosition.z);
			localPosition = leftBorder.transform.localPosition;
			leftBorder.transform.localPosition = new Vector3((0f - widthBody) / 2f + minBorderWidth, localPosition.y, localPosition.z);
			body.CalcSize();
			base.width = leftBorder.width + body.width + rightBorder.width + padding.x * 2f;
			base.height = body.height + padding.y * 2f;
			CalcSize();
		}
	}
}
