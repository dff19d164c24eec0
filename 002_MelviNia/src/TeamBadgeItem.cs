using UnityEngine;

/// <summary>
/// One badge of the team badge carousel, shown with the team's name. The frame marks the
/// selected badge.
/// </summary>
[RequireComponent(typeof(UIListItemContainer))]
public class TeamBadgeItem : MonoBehaviour
{
	public SimpleSprite logo;

	public SimpleSprite selectedFrame;

	public SpriteText teamName;

	public bool Selected
	{
		set
		{
			selectedFrame.Hide(!value);
		}
	}

	public void SetElementData(Texture2D logoTexture, int index)
	{
		gameObject.name = "Badge " + index;
		logo.SetTexture(logoTexture);
		logo.UpdateUVs();
		teamName.Text = GlobalParams.Instance.TeamName;
		Selected = false;
	}
}
