/*
 * Converts a server-style list of Hashtables into ActivityInfo records. LoadFromArrayList replaces
 * the whole list on each call and sends every entry through CreateActivityInfo.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ActivitysContainerInformation : BaseContainer
{	
	public List<ActivityInfo> activitysList = new List<ActivityInfo>();
	
	public override void LoadFromArrayList(ArrayList list)
	{				
		// A fresh list is made so entries from an earlier load never remain.
		activitysList = new List<ActivityInfo>();		
		
		foreach (Hashtable data in list)
		{
			activitysList.Add(CreateActivityInfo(data));
		}
	}
	
	public ActivityInfo CreateActivityInfo(Hashtable data)
	{		
		// Numeric fields are read as text and parsed, so a value that is not an integer throws a
		// FormatException.
		return new ActivityInfo()
		{
			ID = int.Parse(Helpers.ReturnHashtableValue(data, 
				"ID", 1).ToString()),
			Name = (string)Helpers.ReturnHashtableValue(data, 
				"Name", string.Empty),
			Describe = (string)Helpers.ReturnHashtableValue(data, 
				"Describ", string.Empty),
			StartTime = (string)Helpers.ReturnHashtableValue(data, 
				"StartTime", string.Empty),
			EndTime = (string)Helpers.ReturnHashtableValue(data, 
				"EndTime", string.Empty),
			CurrencyName = (string)Helpers.ReturnHashtableValue(data, 
				"CurrencyName", string.Empty),
			CurrencyID = int.Parse(Helpers.ReturnHashtableValue(data, 
				"CurrencyID", 
				1).ToString()),
			Amount = int.Parse(Helpers.ReturnHashtableValue(data, 
				"Amount", 
				1).ToString()),
			IsAutoGive = int.Parse(Helpers.ReturnHashtableValue(data, 
				"Grant", 
				2).ToString()) 
				== 2,
			Plaforms = (string)Helpers.ReturnHashtableValue(data, 
				"Platform", 
				"0")
		};
	}
}
