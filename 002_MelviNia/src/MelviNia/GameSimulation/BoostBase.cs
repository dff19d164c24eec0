/*
 * Abstract base for team boosts: it keeps the owning team, and subclasses override AdjustValues to
 * scale team skills and a speed multiplier passed by reference, or Step for per-frame work.
 */
using System;
using MelviNia.Data;

namespace MelviNia.GameSimulation
{
	[Serializable]
	public abstract class BoostBase
	{
		public BoostBase(SimTeam ownerTeam) { 
			OwnerTeam = ownerTeam;
			// Type is read here, before any subclass constructor body runs, so overrides must
			// return it without relying on subclass fields.
			OwnerTeam.GameSim.Logger.Log("Using boost of type " + Type);
		}
		public SimTeam OwnerTeam { get; private set;}
		public abstract BoostType Type { get; }
		
		public virtual void AdjustValues(TeamSkills skills, ref float currentTeamSpeedMultiplier) {}
		public virtual void Step(float deltaTime) { }
	}
}
