/*
 * Turns a list of boost names into BoostType values, logging a warning for and skipping any name
 * the enum lookup does not recognize.
 */
using UnityEngine;
using MelviNia.GameSimulation;

using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BoostTypeList : BaseContainer
{
	public List<BoostType> list;
	
	public override void LoadFromArrayList( ArrayList arrayList )
	{
		list = new List<BoostType>();
		
		// Every element is cast to string, so a non-string entry throws.
		foreach( string itemName in arrayList )
		{
			object typeAttribute = Helpers.GetEnumMemberFromName( typeof(BoostType), itemName );
			
			if( typeAttribute == null )
			{
				Debug.LogWarning( "Unknown boost: " + itemName );
				continue;
			}
			
			list.Add( (BoostType)(int)typeAttribute );
		}
	}
}
