/*
 * Shows newly unlocked items as thumbnails in a scroll list, one per texture name. The popup
 * closes through the continue button, which runs onClosePopup and then destroys the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockItem : UIListItemContainer 
{
	public UIPanel buttonGold;
	public UIPanel buttonSilver;
	public SpriteText buttonGoldLabel;
	public SpriteText buttonSilverLabel;
	public SimpleSprite iconCheck;
	public SimpleSprite thumbnail;
	
	public override void Start()
	{
		base.Start();
		buttonGold.Dismiss();
		buttonSilver.Dismiss();
		// The check icon starts collapsed and hidden, and the gold and silver buttons start
		// dismissed.
		iconCheck.SetSize(0, 0);
		iconCheck.Hide(true);
	}
	
	public void SetTexture(string textureName)
	{
		// The texture is loaded from Resources by name; if no Texture2D has that name, the cast
		// gives null.
		thumbnail.SetTexture(Resources.Load(textureName, typeof(Texture2D)) as Texture2D);
		thumbnail.UpdateUVs();
	}		
}

public class UnlockPopup : MonoBehaviour 
{
	public UIScrollList list;
	public UISSSButton continueButton;
	public List<string> textures = new List<string>();
	public UnlockItem item;
	public System.Action onClosePopup;

	public void Init()
	{
		// Wired first, so the continue button works even when items are added.
		continueButton.OnPressDelegate = OnPopupClose;
		
		// With no textures and a close callback set, the popup closes at once. With no textures
		// and no callback, it stays open and empty until continue is pressed.
		if (textures == null || textures.Count <= 0)
		{		
			if (onClosePopup != null)
			{
				OnPopupClose();
				return;					
			}
		}

		foreach (string t in textures)
		{
			UnlockItem clone = Instantiate(item) as UnlockItem;
			clone.SetTexture(t);
			list.AddItem(clone);			
		}
	}
	
	private void OnPopupClose()
	{		
		if (onClosePopup != null)
		{
			// The callback runs before this GameObject is destroyed.
			onClosePopup();
		}
		
		Destroy(gameObject);	
	}
}
