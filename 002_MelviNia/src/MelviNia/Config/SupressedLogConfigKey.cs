/*
 * Log messages carry one of these keys as their category; SimTeam, for example, logs each power-up
 * selection through GameSim.Logger under PowerUps.
 */
namespace MelviNia.Config
{
	/// <summary>
	/// One key per log category of SupressedLogConfigs.
	/// </summary>
	public enum SupressedLogConfigKey
	{
		NetworkBasic,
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
		GlobalParams,
		Services,
		SocialNetwork,
		SceneLoading,
		Tutorial,
		CustomFace,
		Achievements,
		Boosts,
		Campaigns,
		SamsungIAPProduct,
		GameEconomy
	}
}
