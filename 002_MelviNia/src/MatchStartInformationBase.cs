using System.Collections;

/// <summary>
/// The Container that holds the base Match Information required before the match can start
/// </summary>
[System.Serializable]
public abstract class MatchStartInformationBase : BaseContainer
{
#region Members

    /// <summary>
    /// The hashtable key this class expects to recive the local player information from.
    /// </summary>
    private const string LOCAL_PLAYER_TEAM_DATA_HASHTABLE_KEY = "squad";

    /// <summary>
    /// The hashtable key this class expects to receive the team product Ids from.
    /// </summary>
    private const string TEAM_PRODUCTS_HASHTABLE_KEY = "squadproducts";

    /// <summary>
    /// The hashtable key this class expects to receive the user's energy status from.
    /// </summary>
    private const string ENERGY_HASHTABLE_KEY = "energy";

    /// <summary>
    /// The hashtable key this class expects to receive the user's special power up information from.
    /// </summary>
    private const string SPECIAL_POWERUP_HASHTABLE_KEY = "specialpowerups";

    /// <summary>
    /// The hashtable key this class expects to receive the user's Boosts Information from.
    /// </summary>
    private const string BOOST_HASHTABLE_KEY = "boosts";

    /// <summary>
    /// The hashtable key this class expects to receive the user's currency Information from.
    /// </summary>
    private const string USER_CURRENCY_HASHTABLE_KEY = "userCurrency";

    /// <summary>
    /// The local player's team information.
    /// </summary>
    public TeamInformation LocalPlayerTeamData = new TeamInformation();

    /// <summary>
    /// The user's Energy Information.
    /// </summary>
    public EnergyInfo energyInfo = new EnergyInfo();

    /// <summary>
    /// The user's Special Power Up information.
    /// </summary>
    public SpecialPowerUpInfoList specialPowerUpInfos = new SpecialPowerUpInfoList();

    /// <summary>
    /// The user's Boosts and BoostInformation.
    /// </summary>
    public BoostTypeList boosts = new BoostTypeList();

    /// <summary>
    /// The user's Currency Information.
    /// </summary>
    public CurrencyInfoList userCurrency = new CurrencyInfoList();

#endregion

#region Constructors

    /// <summary>
    /// The constructor is protected, so only the concrete start-info classes can be created.
    /// </summary>
    protected MatchStartInformationBase()
    { }

#endregion

#region Functionality

    /// <summary>
    /// Populates the container from a hashtable received from the server.
    /// </summary>
    /// <param name="table">the hashtable received from the server populated with all prerequisite information.</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // Each missing section falls back to an empty container. Boosts and currency are arrays,
        // while the others are tables. A section of the wrong shape makes the cast throw.
        LocalPlayerTeamData.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, LOCAL_PLAYER_TEAM_DATA_HASHTABLE_KEY, new Hashtable() ) );
        energyInfo.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, ENERGY_HASHTABLE_KEY, new Hashtable() ) );
        specialPowerUpInfos.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, SPECIAL_POWERUP_HASHTABLE_KEY, new Hashtable() ) );
        boosts.LoadFromArrayList( (ArrayList)Helpers.ReturnHashtableValue( table, BOOST_HASHTABLE_KEY, new ArrayList() ) );
        userCurrency.LoadFromArrayList( (ArrayList)Helpers.ReturnHashtableValue( table, USER_CURRENCY_HASHTABLE_KEY, new ArrayList() ) );
    } 

#endregion
}
