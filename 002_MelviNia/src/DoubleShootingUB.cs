/*
 * Adds a player-team shooting trail to the ball: Start instantiates the prefab and hands it to the
 * ball, whose setter parents and disables it.
 */
using UnityEngine;

public class DoubleShootingUB : UnityBoostBase {
    public TrailRenderer shootingBallTrailPrefab;

    protected override void Start() {
        base.Start();
        // shooting trail
        TrailRenderer newTrail = Instantiate(shootingBallTrailPrefab) as TrailRenderer;
        MatchGameManager.Instance.Ball.ShootingTrailPlayerTeam = newTrail;

    }
}
