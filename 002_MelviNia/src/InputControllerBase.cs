/*
 * Base class for match input sources. Subclasses answer the per-frame command and movement
 * queries. The protected helpers turn the held move direction into a pass target, a point or a
 * player to switch to. The "passer" is the first local player whose bot is heading to a
 * pass-receiving point, or the active player if there is none. When no direction is held, the
 * passer's facing is used instead.
 */
using System;

public abstract class InputControllerBase : UnityEngine.MonoBehaviour
{
    public abstract bool IsKickCommandActive { get; }

    public abstract bool IsTackleCommandActive { get; }

    public abstract bool IsPowerUpCommandActive { get; }

    public abstract UnityEngine.Vector3 MovePlayerDir { get; }

    public abstract bool IsPassCommandActive(out UnityPlayer targetPlayer);

    public abstract bool IsOpenPassCommandActive(out UnityEngine.Vector3 targetPoint);

    public abstract bool IsSwitchPlayerCommandActive(out UnityPlayer desiredActivePlayer);

    public abstract void UpdateControls();

    public abstract bool IsTouchBlockedByThisController(int touchId);

    protected virtual void Awake()
    {
        
    }

    /// <summary>
    /// May return null when no teammate lies within the widest search cone. That happens when even
    /// a 90-degree half-angle finds nobody.
    /// </summary>
    protected UnityPlayer GetPassReceiverByMoveDir()
    {
        UnityPlayer passer = this.GetPasserPlayer();
        UnityEngine.Vector3 rayDir;
        if (this.MovePlayerDir != UnityEngine.Vector3.zero)
            rayDir = this.MovePlayerDir;
        else
            rayDir = passer.transform.forward;
        return this.GetPlayerInDirection(passer.transform.position,
            rayDir, passer);
    }

    /// <summary>
    /// Unlike the receiver search, this always yields a point.
    /// </summary>
    protected UnityEngine.Vector3 GetOpenPassTargetByMoveDir()
    {
        UnityPlayer passer = this.GetPasserPlayer();
        UnityEngine.Vector3 rayDir;
        if (this.MovePlayerDir != UnityEngine.Vector3.zero)
            rayDir = this.MovePlayerDir;
        else
            rayDir = passer.transform.forward;
        // The point is a fixed 10 units along the direction. For example, a passer at (0,0,0)
        // facing +z gives (0,0,10).
        return passer.transform.position + rayDir * 10f;
    }

    private UnityPlayer GetPasserPlayer()
    {
        // Non-rival players are checked in the manager's list order, and the first match wins.
        foreach (UnityPlayer p in MatchGameManager.Instance.Players)
        {
            if (!Helpers.IsRivalPlayer(p))
                if (p.SimPlayer.BotController.MovementType == MelviNia.GameSimulation.MovementType.TowardPointForReceivingPass)
                    return p;
        }

        return InGameInputManager.Instance.ActivePlayer;
    }

    /// <summary>
    /// Takes the team controller's best candidate. If that candidate is already active, steps to
    /// the player with the next ID, wrapping at the team size.
    /// </summary>
    protected UnityPlayer GetBestPlayerToActivate()
    {
        UnityPlayer newActivePlayer = null;
        UnityPlayer currentPlayer = InGameInputManager.Instance.ActivePlayer;

        MelviNia.GameSimulation.SimPlayer simPlayer = InGameInputManager.Instance.LocalPlayerTeam.TeamController.GetBestPlayerToBecomeActive(false);
        newActivePlayer = MatchGameManager.Instance.FindPlayer(simPlayer.ID);

        if (newActivePlayer == currentPlayer)
        {
            // Example: with 5 members and current ID 4, nextId is (4 + 1) % 5 = 0.
            int nextId = (currentPlayer.SimPlayer.ID + 1) % InGameInputManager.Instance.LocalPlayerTeam.Members.Count;
            newActivePlayer = MatchGameManager.Instance.FindPlayer(nextId);
        }

        return newActivePlayer;
    }

    /// <summary>
    /// Finds the nearest non-rival player other than ignoredPlayer whose bearing from origin lies
    /// within spreadAngle of direction.
    /// </summary>
    private UnityPlayer GetPlayerInDirection(UnityEngine.Vector3 origin, UnityEngine.Vector3 direction,
        UnityPlayer ignoredPlayer)
    {
        UnityPlayer playerInDir = null;
        float spreadAngle = 22.5f;
        float minDist = Single.MaxValue;

        // Runs three passes, with half-angles of 22.5, 45 and 90 degrees. minDist stays at
        // MaxValue after a miss, so each pass starts fresh.
        for (int i = 0; i < 3; i++)
        {
            foreach (UnityPlayer player in MatchGameManager.Instance.Players)
            {
                if (!Helpers.IsRivalPlayer(player) && player != ignoredPlayer)
                {
                    UnityEngine.Vector3 dirToPlayer = player.transform.position - origin;
                    float distToPlayer = dirToPlayer.magnitude;

                    if (distToPlayer < minDist &&
                        UnityEngine.Vector3.Angle(dirToPlayer, direction) < spreadAngle)
                    {
                        minDist = distToPlayer;
                        playerInDir = player;
                    }
                }
            }

            // Stopping at the first pass that finds anyone means a narrow-cone hit wins, even if a
            // wider cone holds someone closer.
            if (playerInDir != null)
                break;
            spreadAngle = spreadAngle * 2;
        }
        return playerInDir;
    }
}
