using System.Collections;

/// <summary>
/// The user's state on the server; 0 allows a head-to-head match.
/// </summary>
[System.Serializable]
public class UserStateInfo : BaseContainer
{
	public int state;

	public override void LoadFromHashtable(Hashtable table)
	{
		state = (int)(double)Helpers.ReturnHashtableValue(table, "state", 0d);
	}
}
