using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// Container classes for all the data for the server sent by the web API
/// </summary>
[System.Serializable]
public class ServerPrecinctInfoList : BaseContainer
{
    public List<ServerPrecinctInfo> serverPrecinctInfoList = new List<ServerPrecinctInfo>();
    
    /// <summary>
    /// Loads a container of Server Precincts from an arraylist of hashtables
    /// </summary>
    /// <param name="list">the arraylist</param>
    public override void LoadFromArrayList(ArrayList list)
    {
        // Appends to the list without clearing; each element must be a Hashtable.
        foreach (Hashtable hashtable in list)
        {
            ServerPrecinctInfo info = new ServerPrecinctInfo();
            info.LoadFromHashtable(hashtable);

            serverPrecinctInfoList.Add(info);
        }
    }
    
    /// <summary>
    /// Looks up by position in the list, not by serverPrecinctID. Returns null for a negative or
    /// out-of-range index.
    /// </summary>
    public ServerPrecinctInfo GetServerURLByID(int id)
    {
    	if ((id >= 0) && (serverPrecinctInfoList != null) && (id < serverPrecinctInfoList.Count))
    		return serverPrecinctInfoList[id];
    	else
    		return null;
    }
    
}
[System.Serializable]
public class ServerPrecinctInfo : BaseContainer
{
    public const string SERVER_NAME = "name";
    public const string SERVER_URL  = "addr";
    public const string SERVER_ID  = "id";

    public string serverPrecinctName;
    public string serverPrecinctURL;
    public int serverPrecinctID; 

    /// <summary>
    /// Load a precinct from a hashtable
    /// </summary>
    /// <param name="table">the hastable with the container information</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        serverPrecinctName  = (string)Helpers.ReturnHashtableValue(table, SERVER_NAME, "N/A");
        serverPrecinctURL   = (string)Helpers.ReturnHashtableValue(table, SERVER_URL , "N/A");
        // The id arrives as a string; Int32.Parse throws FormatException when it is not numeric
        // text.
        serverPrecinctID   	= Int32.Parse((string)Helpers.ReturnHashtableValue(table, SERVER_ID , "0"));
    }
    
}
