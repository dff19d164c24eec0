/*
 * Power-up view with an empty OnActivated, so no HUD entry or activation sound is produced; its
 * player hooks only call the base versions.
 */
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityTimeExtendSM : UnityPowerUp
{
	public override void OnActivatedOnPlayer(UnityPlayer player)
	{
		base.OnActivatedOnPlayer(player);
	}

	public override void OnDeactivatedOnPlayer(UnityPlayer player)
	{
		base.OnDeactivatedOnPlayer(player);
	}

	public override void OnActivated(UnityTeam team)
	{
	}
}
