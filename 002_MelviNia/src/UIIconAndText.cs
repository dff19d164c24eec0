/*
 * Fills the first child icon and label. A null texture leaves the icon unchanged, while the text
 * is always set.
 */
using UnityEngine;

public class UIIconAndText : MonoBehaviour
{
	protected SimpleSprite icon;

	protected SpriteText text;

	private void Awake()
	{
		icon = GetComponentInChildren<SimpleSprite>();
		text = GetComponentInChildren<SpriteText>();
	}

	public void Initialize(Texture2D iconValue, string textValue)
	{
		if (iconValue != null)
		{
			icon.SetTexture(iconValue);
			icon.UpdateUVs();
		}
		text.Text = textValue;
	}
}
