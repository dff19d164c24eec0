using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so these lists are filled in the inspector of whatever holds them.
/// </summary>
[System.Serializable]
public class HomePlayerNames
{
	/// <summary>
	/// The home player names panel.
	/// </summary>
	public UIPanel homePlayerNamesPanel;

	/// <summary>
	/// The player names.
	/// </summary>
	public List<PlayerName> playerNames;
}

[System.Serializable]
public class PlayerName
{
	/// <summary>
	/// name label
	/// </summary>
	public SpriteText name;
	public string facebookId;
}
