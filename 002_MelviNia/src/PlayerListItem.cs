using System;
using UnityEngine;

/// <summary>
/// A row of a players list: picture, name, level, a view button (the row itself) and an action
/// button. The highlight marks the row being viewed.
/// </summary>
[RequireComponent(typeof(UIListItemContainer))]
public class PlayerListItem : MonoBehaviour, IRivalsScrollItem
{
	public SimpleSprite icon;

	public SpriteText nameLabel;

	public SpriteText levelLabel;

	public SimpleSprite highlight;

	public UISSSButton viewButton;

	public UISSSButton selectButton;

	public Action<IRivalsScrollItem> ViewItemButtonActionEvent;

	public Action<IRivalsScrollItem> SelectItemButtonActionEvent;

	public object ItemData { get; private set; }

	private void Start()
	{
		viewButton.OnPressDelegate = () => Raise(ViewItemButtonActionEvent);
		selectButton.OnPressDelegate = () => Raise(SelectItemButtonActionEvent);
	}

	public void SetItemData(object data, string name, string level, string buttonKey)
	{
		ItemData = data;
		nameLabel.Text = name;
		levelLabel.Text = level;
		selectButton.Text = Language.Get(buttonKey);
		SetActiveViewingElement(false);
	}

	public void SetActiveViewingElement(bool active)
	{
		highlight.Hide(!active);
	}

	public void SetElementIcon(Texture2D texture)
	{
		icon.SetTexture(texture);
		icon.UpdateUVs();
	}

	private void Raise(Action<IRivalsScrollItem> buttonEvent)
	{
		if (buttonEvent != null)
		{
			buttonEvent(this);
		}
	}
}
