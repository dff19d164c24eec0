/*
 * Power-up view whose activation only plays activationSound; it skips base OnActivated, so no HUD
 * entry is added, and its player hooks just call the base versions.
 */
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityGoldenGoalSM : UnityPowerUp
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
		if (this.activationSound != null)
		{
			base.audio.PlayOneShot(this.activationSound);
		}
	}
}
