using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Container for the purchase registration result
/// </summary>
[Serializable]
public class RegisterPurchaseResult : BaseContainer {

    /// <summary>
    /// Complete Hash Key
    /// </summary>
    public const string COMPLETE_HASHTABLE_KEY = "complete";

    /// <summary>
    /// Whether the purchase was registered
    /// </summary>
    public bool complete;

    /// <summary>
    /// complete defaults to false until LoadFromHashtable runs.
    /// </summary>
    public RegisterPurchaseResult() {
    }

    /// <summary>
    /// Load the result info
    /// </summary>
    /// <param name="table">Hash table</param>
    public override void LoadFromHashtable( Hashtable table ) {
        // The stored value must be a boxed bool, or the cast throws. The base class catches that
        // as an invalid-results error. A missing key counts as not registered.
        complete = (bool) Helpers.ReturnHashtableValue(table, COMPLETE_HASHTABLE_KEY, false);
    }

}
