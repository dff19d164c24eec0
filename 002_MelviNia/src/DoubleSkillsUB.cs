/*
 * Gives each player-team player a running trail and a tackle effect, and gives the ball a
 * player-team shooting trail. Start creates one disabled trail per such player and sets each
 * player's tackle prefab and duration. Update then offers every trail to its owner each frame.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;

public class DoubleSkillsUB : UnityBoostBase {
    public PlayerTrailFx runningTrailFx;
    public TrailRenderer shootingBallTrailPrefab;
    public GameObject tackleEffectPrefab;
    public float tackleEffectDuration = 5f;
    private readonly List<PlayerTrailFx> runningTrails = new List<PlayerTrailFx>();

    protected override void Start() {
        base.Start();

        // player's trail
        foreach (UnityPlayer player in MatchGameManager.Instance.Players) {
            if (player.SimPlayer.SimTeam.Side == TeamSides.PlayerTeam) {
                // running trail
                PlayerTrailFx fx = runningTrailFx.Instantiate();
                fx.Owner = player;
                fx.IsEnabled = false;
                runningTrails.Add(fx);
                // tackle fx
                player.SetTackleFxPrefab(tackleEffectPrefab, tackleEffectDuration);
            }
        }

        // ball's shooting trail
        TrailRenderer newTrail = Instantiate(shootingBallTrailPrefab) as TrailRenderer;
        MatchGameManager.Instance.Ball.ShootingTrailPlayerTeam = newTrail;
    }

    protected override void Update() {
        base.Update();

        // ugly to update this every frame, but we will keep it this way for now
        foreach (PlayerTrailFx teamRunningTrail in runningTrails) {
            // A trail is assigned only while the owner's TrailFx slot is empty, so a trail already
            // set on the player is left in place. The check repeats every frame.
            if (teamRunningTrail.Owner.TrailFx == null) {
                teamRunningTrail.Owner.TrailFx = teamRunningTrail;
            }
        }
    }

}
