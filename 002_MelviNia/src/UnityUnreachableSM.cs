/*
 * Gives each affected player a trail effect while the power-up is on them, picking the own-team or
 * rival-team prefab by side.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityUnreachableSM : UnityPowerUp
{
	public PlayerTrailFx fxPrefabsOwnTeam;

	public PlayerTrailFx fxPrefabsRivalTeam;

	private Dictionary<UnityPlayer, PlayerTrailFx> particlesPerPlayer = new Dictionary<UnityPlayer, PlayerTrailFx>();

	protected override void Start()
	{
		base.Start();
		// Reserves one effect per player of each team in the pool.
		this.fxPrefabsOwnTeam.AddToResourcePool(MainConfig.Instance.playersPerTeam);
		this.fxPrefabsRivalTeam.AddToResourcePool(MainConfig.Instance.playersPerTeam);
	}

	public override void OnActivatedOnPlayer(UnityPlayer player)
	{
		base.OnActivatedOnPlayer(player);
		// Each player gets one effect instance, created on first activation and reused afterwards;
		// deactivation only detaches it, so it stays in the dictionary.
		if (!this.particlesPerPlayer.ContainsKey(player))
		{
			PlayerTrailFx fxPrefab = (player.SimPlayer.SimTeam.Side != TeamSides.PlayerTeam) ? this.fxPrefabsRivalTeam : this.fxPrefabsOwnTeam;
			this.particlesPerPlayer.Add(player, fxPrefab.InstantiateFromResourcePool());
		}
		player.TrailFx = this.particlesPerPlayer[player];
	}

	public override void OnDeactivatedOnPlayer(UnityPlayer player)
	{
		player.TrailFx = null;
		base.OnDeactivatedOnPlayer(player);
	}
}
