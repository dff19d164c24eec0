/*
 * A badge that shows a number and reveals its panel only while the count is above zero.
 */
using UnityEngine;

[AddComponentMenu( "Talvania/UI/Badge Count" )]
public class UIBadgeCount : MonoBehaviour
{
	private UIBistateInteractivePanel container;
	private SpriteText label;

	private int count = 0;
	private bool isVisible = false;

	public bool IsVisible
	{
		get { return isVisible; }
		set
		{
			isVisible = value;
			if ( isVisible )
				container.Reveal();
			else
				container.Hide();
		}
	}

	public int Count
	{
		get { return count; }
		set
		{
			// Negative values are stored as 0, which hides the badge.
			count = Mathf.Clamp( value, 0, int.MaxValue );
			label.Text = count.ToString();
			UpdateVisibility();
		}
	}

	private void Awake()
	{
		// IsVisible and Count rely on these two lookups.
		container = this.GetComponent<UIBistateInteractivePanel>();
		label = this.GetComponentInChildren<SpriteText>();
	}

	private int prevCount = -1;
	private void OnEnable()
	{
		// Resetting to -1 makes the next LateUpdate reapply visibility after the badge is
		// re-enabled.
		prevCount = -1;
	}

	private void LateUpdate()
	{
		if ( prevCount != count )
		{
			prevCount = count;
			UpdateVisibility();
		}
	}

	private void UpdateVisibility()
	{
		this.IsVisible = this.count > 0;
	}
}
