using System.Collections.Generic;
using MelviNia.GameSimulation;
using System;

/// <summary>
/// One entry per special power-up type with how many times it was activated in the match.
/// </summary>
[System.Serializable]
public class SpecialPowerUpUsage
{
	public SpecialPowerUpType specialPowerUp;
	public int activationCount;
}

/// <summary>
/// Contains some parameters that we need to pass (and serialize) to the action result request.
/// </summary>
[Serializable]
public class MatchResultServiceParameters
{
	public int							goalsPlayerTeam;
	public int							goalsRivalTeam;
	public int							powerUpsUsedByPlayerTeam;
	public string						difficulty;
	public List<SpecialPowerUpUsage>	specialPowerUpsUsed = new List<SpecialPowerUpUsage>();
	public List<BoostType>				boostTypesUsed = new List<BoostType>();
}
