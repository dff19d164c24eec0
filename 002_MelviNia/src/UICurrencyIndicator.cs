/*
 * Shows a currency amount with its icon and starts collapsed to zero scale. Update then holds the
 * original scale while IsVisible is true and zero scale otherwise.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Currency Indicator")]
public class UICurrencyIndicator : UIIconAndText
{
	public Texture2D softTexture;

	public Texture2D hardTexture;

	private Transform myTransform;

	private Vector3 initialSize;

	public bool IsVisible { get; set; }

	private void Start()
	{
		myTransform = base.transform;
		initialSize = myTransform.localScale;
		myTransform.localScale = Vector3.zero;
	}

	public void Initialize(CurrencyType type, int value)
	{
		IsVisible = true;
		// GoldCoins uses hardTexture, and every other type uses softTexture.
		Texture2D iconValue = ((type != CurrencyType.GoldCoins) ? softTexture : hardTexture);
		Initialize(iconValue, value.ToString());
	}

	private void Update()
	{
		if (IsVisible)
		{
			myTransform.localScale = initialSize;
		}
		else
		{
			myTransform.localScale = Vector3.zero;
		}
	}

	public void Hide()
	{
		IsVisible = false;
		myTransform.localScale = Vector3.zero;
	}
}
