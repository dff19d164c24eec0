/*
 * Fills one PvP leaderboard row from a LeaderBoardInfo record. Initialize stores the record, picks
 * the user or opponent layout, loads the team badge, and writes the name, rank and points.
 * Elements are shown and hidden by setting their localScale to one or zero rather than by
 * deactivating them. The rank is the zero-based index plus one, and only ranks 1 to 3 get a gold,
 * silver or bronze background and the top-three label colour.
 */
using UnityEngine;

public class ItemLeaderboardPvP : MonoBehaviour
{
	[SerializeField]
	private SimpleSprite bronzeBadge;
	[SerializeField]
	private SimpleSprite silverBadge;
	[SerializeField]
	private SimpleSprite goldBadge;
	[SerializeField]
	private SimpleSprite badge;
	[SerializeField]
	private SpriteText positionLabel;
	[SerializeField]
	private SysFontText teamNameLabel;
	[SerializeField]
	private SpriteText pointsLabel;
	[SerializeField]
	private Transform itemUser;
	[SerializeField]
	private Transform item;
	[SerializeField]
	private Color colorOneToThreePositionLabel;
	[SerializeField]
	private Color colorToOthersPositionsLabel;
	[SerializeField]
	private Color opponentsNameColor;
	[SerializeField]
	private Color playerNameColor;

	private LeaderBoardInfo info;

	/// <summary>
	/// These scales act as visibility switches: one shows an element and zero collapses it.
	/// </summary>
	private Vector3 sizeActive = Vector3.one;
	private Vector3 sizeInactive = Vector3.zero;

	/// <summary>
	/// Reads the stored record, so it is only valid once Initialize has set info.
	/// </summary>
	private bool IsUser
	{
		get 
		{
			return GlobalParams.Instance.UserID == info.talvaniaId;
		} 
	}

	public void Initialize(LeaderBoardInfo information)
	{
		info = information;
		// Exactly one of the two layouts is visible: itemUser when the row's talvaniaId matches
		// the signed-in UserID, item otherwise.
		itemUser.localScale = GetSizeItemUser();
		item.localScale = GetItemSize();
		SetBadge(info.badge);
		SetTeamNameInformation(info);
		SetInformationPosition(info);
	}

	private void SetTeamNameInformation(LeaderBoardInfo info)
	{
		teamNameLabel.Text = info.teamname;
		teamNameLabel.FontColor = SetColorToTeamNameLabel();
	}
	
	private Color SetColorToTeamNameLabel()
	{
		if (IsUser)
			return playerNameColor;

		return opponentsNameColor;
	}

	private void SetInformationPosition(LeaderBoardInfo info)
	{
		// GetPosition also sets the rank background badge as a side effect.
		positionLabel.Text = GetPosition(info.index);
		positionLabel.SetColor(SetColorToLabel(info.index));
		pointsLabel.Text = info.pvppoints.ToString();
	}
	
	private Color SetColorToLabel(int index)
	{
		// The index is zero-based, so 0 to 2 are ranks 1 to 3.
		if (index < 3)
			return colorOneToThreePositionLabel;

		return colorToOthersPositionsLabel;
	}

	private string GetPosition(int index)
	{
		// Index 0 gives "1." and the gold badge; index 3 gives "4." and no badge.
		int positionIndex = index + 1;
		SetBackgroundPosition(positionIndex);
		return positionIndex + ".";
	}
	
	private void SetBackgroundPosition(int currentIndex)
	{
		// Clearing all three first keeps a reused row from showing a previous rank's badge.
		DisabledAllBackgroundBadges();
		EnabledBackgroundBadge(currentIndex);
	}
	
	private void DisabledAllBackgroundBadges()
	{
		bronzeBadge.transform.localScale = sizeInactive;
		silverBadge.transform.localScale = sizeInactive;
		goldBadge.transform.localScale = sizeInactive;
	}
	
	private void EnabledBackgroundBadge(int currentIndex)
	{
		if(currentIndex == 1)
		{
			goldBadge.transform.localScale = sizeActive;
		}
		else if(currentIndex == 2)
		{
			silverBadge.transform.localScale = sizeActive;
		}
		else if(currentIndex == 3)
		{
			bronzeBadge.transform.localScale = sizeActive;
		}
	}

	private void SetBadge(int badgeIndex)
	{
        // An out-of-range badge index falls back to the first badge; with 5 badges, badge 7 shows
        // badge 0.
        int _index = badgeIndex < GlobalParams.Instance.TeamBadges.Count ? badgeIndex : 0;
        Texture2D badgeTex = GlobalParams.Instance.TeamBadges[_index].Logo;
        badge.SetTexture(badgeTex);
        badge.UpdateUVs();
	}

	private Vector3 GetSizeItemUser()
	{
		return IsUser ? sizeActive : sizeInactive;
	}
	
	private Vector3 GetItemSize()
	{
		return IsUser ? sizeInactive : sizeActive;
	}
}
