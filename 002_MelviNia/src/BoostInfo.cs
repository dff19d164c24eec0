/*
 * Parses one boost entry. The name string is mapped to a BoostType, falling back to None with a
 * warning when it is not recognised, and the cost sub-table is parsed into a fresh CurrencyInfo.
 */
using UnityEngine;
using System.Collections;

using MelviNia.GameSimulation;

public class BoostInfo : BaseContainer
{
	#region HASTTABLE_KEY_VALUES
	private const string NAME_HASTTABLE_KEY = "name";
	private const string COST_HASTTABLE_KEY = "cost";
	#endregion
	
	#region VARIABLES
	//members
	public BoostType name;
	public CurrencyInfo cost;
	#endregion
	
	#region EXPOSED_METHODS
	public BoostInfo() : base()
	{

	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		//name parsing
		string nameValue = (string) Helpers.ReturnHashtableValue(table, NAME_HASTTABLE_KEY, string.Empty);
		object obj = Helpers.GetEnumMemberFromName(typeof(BoostType), nameValue);
		if (obj == null)
		{
			Debug.LogWarning("Unknown boost: " + nameValue);
			// None marks the entry as unusable, and BoostInfoList drops such entries.
			name = BoostType.None;
		}
		else
		{
			name = (BoostType) (int) obj;
		}
		
		//cost
		cost = new CurrencyInfo();
		cost.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, COST_HASTTABLE_KEY, new Hashtable()));
	}
	#endregion
}
