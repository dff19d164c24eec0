using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Container class for a server message
/// </summary>
[System.Serializable]
public class ServerMessageInformation : BaseContainer
{
    public string title;
    public string label;
    
    private const string SERVERMESSAGE_TITLE   = "title";
    private const string SERVERMESSAGE_CONTENT = "msg";
    /// <summary>
    /// Load a server message from a hashtable
    /// </summary>
    /// <param name="table">the server message container</param>
    public override void LoadFromHashtable(Hashtable table)
    {
    	title   	 = (string)Helpers.ReturnHashtableValue(table, SERVERMESSAGE_TITLE, string.Empty); 
    	label        = (string)Helpers.ReturnHashtableValue(table, SERVERMESSAGE_CONTENT, string.Empty);
    }
}
