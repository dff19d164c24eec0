/*
 * Holds the menu avatars in three roles, a captain, an optional preview and an ordered list of
 * teammates, and keeps their GameObject names in step with their role. Whenever one avatar
 * replaces another, the newcomer first copies the old avatar's section setup and then the old one
 * is destroyed. AllAvatars includes captain and preview only when set, while AllAvatarsInTeam
 * always starts with the captain entry even if null. PreSetup clears every avatar's setup flag
 * before sections are laid out again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MainMenuAvatars
{
	public const string PREFIX_AVATAR_NAMES = "Avatar - Teammate ";

	public List<MainMenuAvatar> AllAvatars { get { return GetAllAvatars(); } }

	private List<MainMenuAvatar> GetAllAvatars()
	{
		List<MainMenuAvatar> allAvatars = new List<MainMenuAvatar>();
		if ( captain != null )
			allAvatars.Add( captain );
		if ( preview != null )
			allAvatars.Add( preview );
		allAvatars.AddRange( teamMates );
		return allAvatars;
	}

	public List<MainMenuAvatar> AllAvatarsInTeam
	{
		get
		{
			List<MainMenuAvatar> values = new List<MainMenuAvatar>();
			values.Add( captain );
			values.AddRange( teamMates );
			return values;
		}
	}

	private MainMenuAvatar captain;
	public MainMenuAvatar Captain
	{
		get { return captain; }
		set
		{
			if ( value != null )
				SetCapitan( value );
			else
				Debug.LogWarning( "can't remove captain avatar" );
		}
	}

	/// <summary>
	/// The first captain keeps its own setup; later ones take the previous captain's setup before
	/// it is destroyed.
	/// </summary>
	private void SetCapitan( MainMenuAvatar value )
	{
		if ( captain != null )
		{
			value.SetupForSection( captain );
			captain.Destroy();
		}

		captain = value;
		captain.gameObject.name = "Avatar - Captain";
	}

	private MainMenuAvatar preview;
	public MainMenuAvatar Preview
	{
		get { return preview; }
		set { SetPreviewAvatar( value ); }
	}

	private void SetPreviewAvatar( MainMenuAvatar value )
	{
		// Setting null destroys the current preview and leaves none.
		if ( preview != null )
		{
			if ( value != null )
				value.SetupForSection( preview );
			preview.Destroy();
		}
		preview = value;
		if ( preview != null )
			preview.gameObject.name = "Avatar - Preview";
	}

	private List<MainMenuAvatar> teamMates = new List<MainMenuAvatar>();
	public int TeamMateCount { get { return teamMates.Count; } }

	public MainMenuAvatar GetTeamMate( int index )
	{
		return teamMates[index];
	}

	private MainMenuAvatar GetTeamMate( AvatarInformation avatarInfo )
	{
		foreach ( MainMenuAvatar item in teamMates )
		{
			// Matches by ID and returns the first teammate with that ID, or null.
			if ( item.AvatarInfo.ID == avatarInfo.ID )
				return item;
		}
		return null;
	}

	public void PromotePreviewToTeamMate( int temamateIndex )
	{
		if ( Preview != null )
			SetPreviewTeamMateByIndex( temamateIndex );
		else
			Debug.LogWarning( "preview avatar is null" );
	}

	private void SetPreviewTeamMateByIndex( int temamateIndex )
	{
		MainMenuAvatar previewInstance = Preview;
		// The field is cleared directly so the Preview setter does not destroy the instance being
		// promoted.
		preview = null;

		previewInstance.SetupForSection( teamMates[temamateIndex] );
		teamMates[temamateIndex].Destroy();
		teamMates[temamateIndex] = previewInstance;
		teamMates[temamateIndex].gameObject.name = PREFIX_AVATAR_NAMES + temamateIndex;
	}

	public void AddTeamMate( MainMenuAvatar avatar )
	{
		if ( avatar != null )
		{
			teamMates.Add( avatar );
			// Names follow list position: the third teammate added becomes "Avatar - Teammate 2".
			avatar.gameObject.name = PREFIX_AVATAR_NAMES + ( teamMates.Count - 1 );
		}
		else
		{
			Debug.LogWarning( "trying to add null teammate" );
		}
	}

	public void ReplaceTeamMate(MainMenuAvatar newAvatarTeamMate, AvatarInformation oldItem )
	{
		MainMenuAvatar oldMainMenuAvatar = GetTeamMate( oldItem );
		MainMenuAvatar newMainMenuAvatar = newAvatarTeamMate;
		newMainMenuAvatar.SetupForSection( oldMainMenuAvatar );
		newMainMenuAvatar.gameObject.name = oldMainMenuAvatar.gameObject.name;

		// Every list slot holding the old instance is swapped, matching by reference.
		for ( int i = 0 ; i < teamMates.Count ; i++ )
		{
			if ( teamMates[i] == oldMainMenuAvatar )
				teamMates[i] = newMainMenuAvatar;
		}
		oldMainMenuAvatar.Destroy();
	}

	public bool IsTeamMate( MainMenuAvatar avatar )
	{
		return teamMates.Contains( avatar );
	}

	public int GetTeamMateIndex( MainMenuAvatar avatar )
	{
		return teamMates.IndexOf( avatar );
	}

	public void PreSetup()
	{
		foreach ( MainMenuAvatar item in AllAvatars )
		{
			item.debugWasSetupForSection = false;
		}
	}
}
