using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class holds a list of all powerup's a user has.
/// </summary>
[System.Serializable]
public class SpecialPowerUpInfoList : BaseContainer
{
    /// <summary>
    /// a list of all the power ups a user has.
    /// </summary>
    public List<SpecialPowerUpInfo> list;

    public SpecialPowerUpInfoList()
    { }

    /// <summary>
    /// Loads All Special power Ups from a hastable received from the server.
    /// </summary>
    /// <param name="table">The message from the server.</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // The list is rebuilt on every load and stays null until the first load.
        this.list = new List<SpecialPowerUpInfo>();
        foreach ( object _specialPowerUp in table.Keys )
		{
			// Every key must be a string and every value a Hashtable, or the casts throw. The
			// order follows Hashtable enumeration, not the server's order.
			string _labelName = (string)_specialPowerUp;
			Hashtable _valueTable = (Hashtable)table[_labelName];

            SpecialPowerUpInfo singlePowerUpInfo = new SpecialPowerUpInfo();
            singlePowerUpInfo.LoadFromHashtable( _valueTable, _labelName );
            list.Add( singlePowerUpInfo );
        }
		
    }
}
