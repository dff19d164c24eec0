using UnityEngine;
using System.Collections.Generic;


public class ConfigManager : MonoBehaviour 
{	
	// Config Data
	public MelviNia.Config.ConfigContainer configs;
	
	// For Editor Purposes
	public Vector2[] powerUpBoxPositions;
	
	public List<TeamIcons> teamIcons;
	
	/// <summary>
	/// Appends the editor positions to the shared config. The list is not cleared first, so entries
	/// add up each time this runs.
	/// </summary>
	private void Awake() 
	{ 
		// Set all positions of the power Boxes in Game
		foreach( Vector2 pos in powerUpBoxPositions )
			configs.gameSim.powerUpBoxPositions.Add(Helpers.GetVector2D(pos));
	}
}
