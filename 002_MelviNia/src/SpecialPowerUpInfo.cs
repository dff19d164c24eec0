using System.Collections;
using UnityEngine;
using MelviNia.GameSimulation;

/// <summary>
/// This class contains information about a single special power up
/// </summary>
[System.Serializable]
public class SpecialPowerUpInfo : BaseContainer
{
    #region Members
    /// <summary>
    /// The Json key fore cost
    /// </summary>
    private const string COST_ARRAY_KEY = "cost";
    /// <summary>
    /// The json key for the cooldown
    /// </summary>
    private const string COOOLDOWN_KEY = "cooldown";

    /// <summary>
    /// The name of what this special power up is ie (Speed, weakshot etc..).
    /// </summary>
    public SpecialPowerUpType type;

    /// <summary>
    /// A list of what the user has to pay to use the power up.
    /// </summary>
    public CurrencyInfoList costPerExecution;

    /// <summary>
    /// The amount of time (in seconds) the user must wait to use this SpecialPowerUp again.
    /// </summary>
    public float coolDownTimeInSeconds; 
    #endregion

    #region Constructors
    public SpecialPowerUpInfo()
    { }

    #endregion

    #region Functionality


    /// <summary>
    /// Loads Special Power Up information from a hashtable that was recieved from the server.
    /// It casts the json string to an ArrayList and the Cost, and Cooldown timer to float.  It attempts
    /// to cast the name of the SpecialPowerUp to the enum, alerting the user if the enum does not exist
    /// via audit log.
    /// </summary>
    /// <param name="table">The message from the server</param>
    /// <param name="hashtableName">the string name of the enum value.</param>
    public void LoadFromHashtable(Hashtable table,  string hashtableName )
    {
        // The type comes from the table key, not from the value. An unknown name becomes _Invalid
        // with a warning, but the entry is still loaded.
        object hashtableType = Helpers.GetEnumMemberFromName( typeof( SpecialPowerUpType ), hashtableName );

        if (hashtableType != null)
        {
            this.type = (SpecialPowerUpType)hashtableType;
        }
        else
        {
            this.type = SpecialPowerUpType._Invalid;
            Debug.LogWarning("Unknown Special Power Up Type: "+hashtableName);
        }

        // The cost list is replaced on every load, so an earlier cost never carries over.
        this.costPerExecution = new CurrencyInfoList();
        this.costPerExecution.LoadFromArrayList( (ArrayList)Helpers.ReturnHashtableValue( table, COST_ARRAY_KEY, new ArrayList() ) );
        // The double is cast to float. A missing cooldown gives 10 seconds.
        this.coolDownTimeInSeconds = (float)((double)Helpers.ReturnHashtableValue( table, COOOLDOWN_KEY, 10d ));
    }

    #endregion
}
