using System.Collections;

/// <summary>
/// The container for the match against Player
/// </summary>
[System.Serializable]
public class MatchStartInfoAgainstPlayer : MatchStartInformationBase
{
    /// <summary>
    /// The key in the hashtable for the opponent team information.
    /// </summary>
    private const string OPPONENT_TEAM_DATA_HASHTABLE_KEY = "opponentsquad";

    /// <summary>
    /// the rival player's team information.
    /// </summary>
    public TeamInformation OpponentTeamData = new TeamInformation();

    #region Constructors

    public MatchStartInfoAgainstPlayer()
    { } 

    #endregion

    #region Functionality

    /// <summary>
    /// Populates the container from a hashtable received from the server.
    /// </summary>
    /// <param name="table">the hashtable received from the server populated with all prerequisite information.</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // The base loads first to fill the shared sections. A missing "opponentsquad" leaves an
        // empty team, so every rival is picked by match type.
        base.LoadFromHashtable( table );
        OpponentTeamData.LoadFromHashtable( (Hashtable) Helpers.ReturnHashtableValue( table, OPPONENT_TEAM_DATA_HASHTABLE_KEY, new Hashtable() ) );
    }
    #endregion
}
