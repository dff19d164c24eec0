/// <summary>
/// Power up magnet boost.
/// While active, this Boost pulls the nearest available power up box towards the team's active player.
/// </summary>

using MelviNia.Maths;

namespace MelviNia.GameSimulation
{
    [System.Serializable]
    public class PowerUpMagnetBoost : BoostBase
    {

        #region constructors

        public PowerUpMagnetBoost(SimTeam ownerTeam)
            : base(ownerTeam)
        {
        }

        #endregion

        #region properties

        public override BoostType Type { get { return BoostType.PowerUpMagnet; } }

        #endregion

        #region public methods

        public SimPlayer MagnetPlayer { get; private set;}

        /// <summary>
        /// While the active player can break boxes, each step pulls the nearest available box
        /// toward that player, as long as the box is within the configured magnet radius.
        /// </summary>
        public override void Step(float deltaTime)
        {
            base.Step(deltaTime);

            if (OwnerTeam.TeamController.ActivePlayer.CanBreakPowerUpBox)
            {
                MagnetPlayer = OwnerTeam.TeamController.ActivePlayer;

                // Squared distances avoid square roots. Starting at MaxValue means the first
                // available box always becomes the candidate.
                float minDistSq = float.MaxValue;

                PowerUpBoxTrigger closestBox = null;
                foreach (PowerUpBoxTrigger pub in OwnerTeam.GameSim.PowerUpBoxTriggers)
                {
                    if (pub.IsAvailable)
                    {
                        float distSq = Vector.DistanceSq(pub.Position, OwnerTeam.TeamController.ActivePlayer.Position);
                        if (distSq < minDistSq)
                        {
                            minDistSq = distSq;
                            closestBox = pub;
                        }
                    }
                }

                float picRadiusSq = OwnerTeam.GameSim.Config.boost.powerUpMagnetRadius * OwnerTeam.GameSim.Config.boost.powerUpMagnetRadius;

                // When there is no available box, closestBox stays null and minDistSq stays
                // MaxValue, so nothing moves.
                if (minDistSq < picRadiusSq && closestBox != null)
                {
                    // The vector points from the box toward the player and is resized to speed
                    // times deltaTime. For example, a speed of 5 and a deltaTime of 0.02 move the
                    // box 0.1 units closer. Its 2D y becomes world z, so height is unchanged.
                    Vector2D moveVector = (MagnetPlayer.Position - closestBox.Position).ToVector2D();
                    moveVector.Size = OwnerTeam.GameSim.Config.boost.powerUpMagnetBoxSpeed * deltaTime;
                    closestBox.Position += new Vector(moveVector.x, 0.0f, moveVector.y);
                }
            }
            else
            {
                // Cleared whenever the active player cannot break boxes, so a null value means no
                // pull is happening.
                MagnetPlayer = null;
            }
        }

        #endregion
    }
}
