/*
 * A component that groups an opponent team's members, team skills and animation names for each
 * gender.
 */
using UnityEngine;
using System.Collections.Generic;

using MelviNia.GameSimulation;

public class OpponentTeam : MonoBehaviour
{
	public List<OpponentDataInformation> teamMembers;
	public TeamSkills stats;
	
	public string teamMaleAnimations;
	public string teamFemaleAnimations;
}
