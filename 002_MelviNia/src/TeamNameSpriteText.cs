/*
 * A team-name text that turns on the special non-Latin font only in player-versus-player matches.
 */
using System;
using MelviNia.GameSimulation;

public class TeamNameSpriteText : TalvaniaSpriteText
{
	private bool CanUseSpecialFont()
	{
		return LevelLoader.Instance != null
			&& LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayerVsPlayer;
	}
	
	protected override void Awake()
	{
		if (CanUseSpecialFont())
		{
			// The flag is set before base.Awake so it is already in place when the base class's
			// Awake runs.
			shouldUseSpecialFontForNonLatinLanguage = true;	
		}
		
		base.Awake();
	}
}
