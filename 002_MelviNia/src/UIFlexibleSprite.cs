/*
 * Lays out a stretchable sprite from a body and two borders, driven by the width and height fields
 * and applied by CalcSize.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Fexible Sprite")]
public class UIFlexibleSprite : MonoBehaviour
{
	public SimpleSprite leftBorder;

	public SimpleSprite rightBorder;

	public SimpleSprite body;

	public float width;

	public float height;

	public void Hide(bool tf)
	{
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

	/// <summary>
	/// The borders keep their own widths but take the shared height and sit on the body's edges: a
	/// width of 100 puts them at x = -50 and 50.
	/// </summary>
	public void CalcSize()
	{
		body.SetSize(width, height);
		leftBorder.SetSize(leftBorder.width, height);
		rightBorder.SetSize(rightBorder.width, height);
		Vector3 localPosition = rightBorder.transform.localPosition;
		rightBorder.transform.localPosition = new Vector3(width / 2f, localPosition.y, localPosition.z);
		localPosition = leftBorder.transform.localPosition;
		leftBorder.transform.localPosition = new Vector3(0f - (width / 2f), localPosition.y, localPosition.z);
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
		CalcSize();
	}
}
