using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Container for the user registration result
/// </summary>
[Serializable]
public class RegisterUserResult : BaseContainer {

    /// <summary>
    /// Naid Hash Key
    /// </summary>
    public const string NAID_HASHTABLE_KEY = "naid";
	
	/// <summary>
	/// Response key for the access token.
	/// </summary>
	public const string ACCESS_TOKEN_HASHTABLE_KEY = "access_token";

    /// <summary>
    /// Naid
    /// </summary>
    public int naid;
	/// <summary>
	/// Access Token
	/// </summary>
	public string access_token;

    /// <summary>
    /// naid starts at 0 and access_token at null until loaded.
    /// </summary>
    public RegisterUserResult() {
    }

    /// <summary>
    /// Load the result info
    /// </summary>
    /// <param name="table">Hash table</param>
    public override void LoadFromHashtable( Hashtable table ) {
        // The value is unboxed as double first, because unboxing straight to int throws. For
        // example, 1234.0 becomes 1234. A missing key gives 0.
        naid = (int) (double) Helpers.ReturnHashtableValue(table, NAID_HASHTABLE_KEY, 0d);
	
		// A missing key yields an empty string. A non-string value throws on the cast.
		access_token = (string) Helpers.ReturnHashtableValue(table, ACCESS_TOKEN_HASHTABLE_KEY, string.Empty);
	}

}
