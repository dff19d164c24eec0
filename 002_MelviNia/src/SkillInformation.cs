/*
 * Reads the five team skills from a hashtable and writes them back under the same keys. Reading
 * expects each value boxed as a double and truncates it to an int, with 0 for a missing key.
 * Writing stores the int values.
 */
using UnityEngine;
using System.Collections;

using MelviNia.GameSimulation;

[System.Serializable]
public class SkillInformation : BaseContainer
{
	public TeamSkills skills = new TeamSkills();
	
	private const string SHOOTING_HASHTABLE_KEY 	= @"Shooting";
	private const string PASSING_HASHTABLE_KEY 		= @"Passing";
	private const string DRIBBLING_HASHTABLE_KEY 	= @"Dribbling";
	private const string SPEED_HASHTABLE_KEY		= @"Speed";
	private const string DEFENSE_HASHTABLE_KEY		= @"Defense";
	
	public override void LoadFromHashtable( Hashtable table )
	{		
		// The unboxing needs a double, and truncation turns 3.9 into 3.
		skills.shooting = (int)(System.Double)Helpers.ReturnHashtableValue( table, SHOOTING_HASHTABLE_KEY, 0d );
		skills.passing = (int)(System.Double)Helpers.ReturnHashtableValue( table, PASSING_HASHTABLE_KEY, 0d );
		skills.dribbling = (int)(System.Double)Helpers.ReturnHashtableValue( table, DRIBBLING_HASHTABLE_KEY, 0d );
		skills.speed = (int)(System.Double)Helpers.ReturnHashtableValue( table, SPEED_HASHTABLE_KEY, 0d );
		skills.defense = (int)(System.Double)Helpers.ReturnHashtableValue( table, DEFENSE_HASHTABLE_KEY, 0d );
	}	
	
	
	
	public Hashtable ConvertToHashtable()
	{
		Hashtable skillsTable = new Hashtable();
		
		// Values go in as ints, not as the doubles LoadFromHashtable unboxes.
		skillsTable.Add( SHOOTING_HASHTABLE_KEY, skills.shooting );
		skillsTable.Add( PASSING_HASHTABLE_KEY, skills.passing );
		skillsTable.Add( DRIBBLING_HASHTABLE_KEY, skills.dribbling );
		skillsTable.Add( SPEED_HASHTABLE_KEY, skills.speed );
		skillsTable.Add( DEFENSE_HASHTABLE_KEY, skills.defense );

		return skillsTable;
	}
}
