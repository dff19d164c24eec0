using System;
using System.Collections;

/// <summary>
/// DTO for the Energy webservice.
/// </summary>
[Serializable]
public class EnergyInfo : BaseContainer
{
    private const string MAX_ENERGY_HASHTABLE_KEY = "maxenergy";

    /// <summary>
    /// Current amount of energy.
    /// </summary>
    public int amount;

    /// <summary>
    /// Time predicted (in seconds) till next energy is recovered.
    /// </summary>
    public int timeLeftForNextRecovery;

    /// <summary>
    /// Time interval (in seconds) with which energy units are recovered.
    /// </summary>
    public int recoveryInterval;


    public int maxEnergy;

    /// <summary>
    /// Loads the values from the given hashtable.
    /// </summary>
    /// <param name="table">Table with the values received from the server call.</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // Each value must be a boxed double and is truncated to int. The fallbacks are 0 energy,
        // 240 seconds for both timers and 10 max energy.
        amount = (int)(double)Helpers.ReturnHashtableValue(table, "energy", 0.0);
        timeLeftForNextRecovery = (int)(double)Helpers.ReturnHashtableValue(table, "timeleftfornextrecovery", 240.0);
        recoveryInterval = (int)(double)Helpers.ReturnHashtableValue(table, "recoverytime", 240.0);
        maxEnergy = (int)(double)Helpers.ReturnHashtableValue(table, MAX_ENERGY_HASHTABLE_KEY, 10.0);
    }
}
