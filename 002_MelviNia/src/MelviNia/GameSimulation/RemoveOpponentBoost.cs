/// <summary>
/// Remove boost class. This boost removes a member in the opponent's team
/// </summary>
namespace MelviNia.GameSimulation
{
    [System.Serializable]
    public class RemoveOpponentBoost : BoostBase
    {
        #region constructors

        public RemoveOpponentBoost(SimTeam ownerTeam)
            : base(ownerTeam)
        {
        }

        #endregion

        #region properties

        public override BoostType Type { get { return BoostType.RemoveOpponent; } }

        #endregion

        /// <summary>
        /// This hook only triggers the opponent's member removal. The skills and the speed
        /// multiplier are not changed.
        /// </summary>
        public override void AdjustValues(TeamSkills skills, ref float currentTeamSpeedMultiplier)
        {
            OwnerTeam.OpponentTeam.UseBoostToRemoveMember();
        }
    }
}
