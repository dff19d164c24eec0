using System;
using System.Collections;

/// <summary>
/// This contains information regarding an avatar's level.
/// </summary>
[System.Serializable]
public class LevelInformation : BaseContainer
{
    /// <summary>
    /// The jSON key for this member.
    /// </summary>
    private const string LEVEL_ID_HASHTABLE_KEY = "level";

    /// <summary>
    /// An avatars current level.
    /// </summary>
    public Int32 LevelID = 1;

    public LevelInformation()
    { }

    public LevelInformation(LevelInformation copy )
    {
        this.LevelID = copy.LevelID;
    }

    /// <summary>
    /// Loads the level flag from the server.
    /// </summary>
    /// <param name="table">a hashtable from the server with all relevant information.</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // The server sends a double, and the fractional part is dropped: 3.9 becomes 3. A missing
        // key gives level 1.
        this.LevelID = (int)((double)Helpers.ReturnHashtableValue( table, LEVEL_ID_HASHTABLE_KEY, 1d ));
    }
}
