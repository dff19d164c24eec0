/*
 * Shows an effect on whichever player the player team's magnet boost currently names. Start
 * fetches the PowerUpMagnet boost and spawns the effect. Update hides the effect when no player is
 * named, and re-parents it only when the named player changes.
 */
using MelviNia.GameSimulation;
using UnityEngine;

public class PowerUpMagnetUB : UnityBoostBase {
    public GameObject FXPrefab;
    private GameObject fx;
    private SimPlayer oldSimPlayer;

    protected override void Start() {
        base.Start();
        Boost = MatchGameManager.Instance.PlayerUnityTeam.SimTeam.GetBoost(BoostType.PowerUpMagnet);

        fx = Instantiate(FXPrefab) as GameObject;
    }

    protected override void Update() {
        base.Update();

        SimPlayer magnetPlayer = ((PowerUpMagnetBoost)Boost).MagnetPlayer;

        if(magnetPlayer != null) {
            fx.gameObject.SetActive(true);
            // oldSimPlayer avoids re-parenting every frame while the same player stays named.
            if(magnetPlayer != oldSimPlayer) {
                UnityPlayer p = MatchGameManager.Instance.FindPlayer(magnetPlayer.ID); 
                // The effect is attached to the player's parent, not to the player itself, at zero
                // local offset.
                fx.transform.parent = p.transform.parent;
                fx.transform.localPosition = Vector3.zero;
                oldSimPlayer = magnetPlayer;
            }
        } else {
            fx.gameObject.SetActive(false);
        }
    }
}
