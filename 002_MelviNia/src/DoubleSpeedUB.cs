/*
 * Adds running trails for player-team players. Start builds one disabled trail per such player,
 * and Update assigns each trail to its owner whenever that owner's TrailFx slot is empty.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;

public class DoubleSpeedUB : UnityBoostBase {
    public PlayerTrailFx runningTrailFx;
    private readonly List<PlayerTrailFx> runningTrails = new List<PlayerTrailFx>();

    protected override void Start() {
        base.Start();

        foreach (UnityPlayer player in MatchGameManager.Instance.Players) {
            if (player.SimPlayer.SimTeam.Side == TeamSides.PlayerTeam) {
                PlayerTrailFx fx = runningTrailFx.Instantiate();
                fx.Owner = player;
                fx.IsEnabled = false;
                runningTrails.Add(fx);
            }
        }
    }

    protected override void Update() {
        base.Update();

        // ugly to update this every frame, but we will keep it this way for now
        foreach (PlayerTrailFx teamRunningTrail in runningTrails) {
            // Only an empty slot is filled, so a trail the player already holds is never replaced
            // here.
            if (teamRunningTrail.Owner.TrailFx == null) {
                teamRunningTrail.Owner.TrailFx = teamRunningTrail;
            }
        }
    }
}
