/*
 * Holds a bot's descriptive data, stats and level, and converts them into an AvatarInformation.
 * Stat properties search the stats list by skill and fall back to 1. The thumbnail is loaded from
 * Resources on first read, using the bot's name. Bot tiers map to minimum levels that the avatar
 * conversion enforces.
 */
using System;
using UnityEngine;
using MelviNia.GameSimulation;
using System.Collections.Generic;

[System.Serializable]
public class BotBasicInfo{
	
	private Texture2D textureImage;
	public string name;
	public bool isSpecialBot = false;
	public BotSpecialty specialty;
	public BotLevel type;
	private string textureName = "BigPortraitBot";
	public OpponentDataInformation basicInfo;
	public List<StatConfig> stats;
	public int numLevel = 1;
	
	public bool IsActive {get;set;}
	public int ID { get ; set ; }
	public GenderType gender
	{
		get{
			return basicInfo.playerData.Gender;
		}
	}
	public Texture2D Thumbnail
	{
		get{
			CreateTexture();
			return textureImage;
		}
	}
	
	public int Speed{
		get{
			return GetStatLevelById(SkillType.Speed);
		}
	}
	public int Shooting{
		get{
			return GetStatLevelById(SkillType.Shooting);
		}
	}	
	public int Defense{
		get{
			return GetStatLevelById(SkillType.Defense);
		}
	}	
	public int Dribbling{
		get{
			return GetStatLevelById(SkillType.Dribbling);
		}
	}	
	public int Passing{
		get{
			return GetStatLevelById(SkillType.Passing);
		}
	}

	/// <summary>
	/// The texture is cached only once the load returns a texture, so a missing resource is looked
	/// up again on every read.
	/// </summary>
	private void CreateTexture(){
		if(textureImage == null)
		{
			Texture2D text = Resources.Load(name) as Texture2D;
			textureImage = text;
		}
	}
	

	public void UpdateInformation (AvatarInformation avatar)
	{
		numLevel = avatar.Level.LevelID;
		basicInfo.size = avatar.Size;
		stats = avatar.stats;
	}	
	
	public AvatarInformation ToAvatarInformation ()
	{
		// Products and stats are assigned by reference, so the avatar shares these objects with
		// this bot.
		AvatarInformation avatar = new AvatarInformation(){
			ID = this.ID.ToString(),
			Products = this.basicInfo.playerData.Products,
			Size = this.basicInfo.size,
			stats = this.stats,
			isActive = this.IsActive,
			Level = { LevelID = GetLevelBotToAvatarInformation(type, numLevel)}
		};
		
		return avatar;
	}
	
	
	
	/// <summary>
	/// Raises the level to the tier's floor: an Advanced bot at level 12 becomes 15, while one at
	/// 18 stays 18.
	/// </summary>
	public static int GetLevelBotToAvatarInformation ( BotLevel level, int currentLevel )
	{
		int convertedBotLevel = ToLevel(level);
		
		if ( currentLevel < convertedBotLevel ) 
		{
			return convertedBotLevel;
		}
		
		return currentLevel;
	}
	
	/// <summary>
	/// The first matching entry wins; a skill absent from stats reads as 1.
	/// </summary>
	private int GetStatLevelById( SkillType type )
	{
		foreach( StatConfig conf in stats )
		{
			if( conf.skillType == type )
			{
				return conf.level;
			}			
		}
		return 1;
	}
	
	/// <summary>
	/// Any tier not listed below maps to 1.
	/// </summary>
	public static int ToLevel ( BotLevel level )
	{
		if (level == BotLevel.Intermediate) {
			return 10;
		}
		
		
		if (level == BotLevel.Advanced) {
			return 15;
		}
		
		
		if (level == BotLevel.Legend) {
			return 20;
		}
			
		
		if (level == BotLevel.Epic) {
			return 25;
		}
		
		
		return 1;
	}
	
}
