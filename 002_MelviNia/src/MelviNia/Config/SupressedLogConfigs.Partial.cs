/*
 * Per-category logging switches read through IsLogSupressed, which maps a SupressedLogConfigKey to
 * its field and inverts it: a field set to true means the category is logged, false means it
 * counts as suppressed.
 */
using System;

namespace MelviNia.Config {
	[Serializable]
	public class SupressedLogConfigs {
		/// <summary>
		/// One declaration covers every switch; only NetworkBasic, GlobalParams and Services start
		/// true, and the rest default to false, so those categories count as suppressed until
		/// enabled.
		/// </summary>
		public bool NetworkBasic = true,
			 NetworkAdvanced,
			 AI,
			 GameStates,
			 Ball,
			 Download,
			 Input,
			 Physics,
			 Animations,
			 Encounters,
			 ShootAndPass,
			 Block,
			 ActionCancels,
			 PowerUps,
			 RootMotion,
			 GlobalParams = true,
			 Scenes,
			 Services = true,
			 SocialNetwork,
			 SceneLoading,
				tutorial,
				 customFace,
				 achievements,
				 boosts,
				 campaigns,
				 samsungIAPP,
				 gameEconomy;

		/// <summary>
		/// Example with defaults: Ball is false, so a Ball key returns true and counts as
		/// suppressed; NetworkBasic is true, so it returns false.
		/// </summary>
		public bool IsLogSupressed(SupressedLogConfigKey suppressType)
		{
			switch(suppressType)
			{
				case SupressedLogConfigKey.NetworkBasic:		return !NetworkBasic;
				case SupressedLogConfigKey.NetworkAdvanced:		return !NetworkAdvanced;
				case SupressedLogConfigKey.AI:					return !AI;
				case SupressedLogConfigKey.GameStates:			return !GameStates;
				case SupressedLogConfigKey.Ball:				return !Ball;
				case SupressedLogConfigKey.Download:			return !Download;
				case SupressedLogConfigKey.Input:				return !Input;
				case SupressedLogConfigKey.Physics:				return !Physics;
				case SupressedLogConfigKey.Animations:			return !Animations;
				case SupressedLogConfigKey.Encounters:			return !Encounters;
				case SupressedLogConfigKey.ShootAndPass:		return !ShootAndPass;
				case SupressedLogConfigKey.Block:				return !Block;
				case SupressedLogConfigKey.ActionCancels:		return !ActionCancels;
				case SupressedLogConfigKey.PowerUps:			return !PowerUps;
				case SupressedLogConfigKey.RootMotion:			return !RootMotion;
				case SupressedLogConfigKey.GlobalParams:		return !GlobalParams;
				case SupressedLogConfigKey.Services:			return !Services;
				case SupressedLogConfigKey.SocialNetwork:		return !SocialNetwork;
				case SupressedLogConfigKey.SceneLoading:		return !SceneLoading;
				case SupressedLogConfigKey.Tutorial:			return !tutorial;
				case SupressedLogConfigKey.CustomFace:			return !customFace;
				case SupressedLogConfigKey.Achievements:		return !achievements;
				case SupressedLogConfigKey.Boosts:				return !boosts;
				case SupressedLogConfigKey.Campaigns:			return !campaigns;
				case SupressedLogConfigKey.SamsungIAPProduct:	return !samsungIAPP;
				case SupressedLogConfigKey.GameEconomy:			return !gameEconomy;
			}
			// Any key without a case falls through to false and is treated as not suppressed.
			return false;
		}
	}
}
