/*
 * Common base for every simulated object. It stores the owning simulator, a fixed object kind and
 * the network flags used for replication. Subclasses extend the replication tables and override
 * the config hook.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using MelviNia.Config;
using MelviNia.Maths;
using MelviNia.Physics;
using MelviNia.Utils;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public abstract class SimObject
	{
		[Flags]
		protected enum MaskBits : long
		{
			None = 0,
			LastBit = (1 << 0) // Do not use directly!!
		}

		public enum SimObjectType
		{
			Field = 0,
			Wall,
			Ball,
			Goal,
			GoalTrigger,
			Actor,
			Team
		}

		/// <summary>
		/// Created fresh in the constructor, so every object starts with its own flag set.
		/// </summary>
		protected NetworkFlags networkFlags = null;
		[System.NonSerialized]
		protected GameSimulator gameSimulator = null;
		private SimObjectType type;

		public GameSimulator GameSim
		{
			get
			{
				return gameSimulator;
			}
		}

		public virtual Hashtable DataToReplicate
		{
			get
			{
				// A new table each time, so subclasses can add entries without affecting other
				// calls.
				Hashtable gameData = new Hashtable();
				return gameData;
			}
		}

		public virtual Hashtable SpecialDataToReplicate
		{
			get
			{
				Hashtable gameData = new Hashtable();
				return gameData;
			}
		}

		public SimObjectType Type
		{
			get
			{
				return type;
			}
		}
		
		public SimObject(GameSimulator _gameSimulator, SimObjectType type)
		{
			gameSimulator = _gameSimulator;
			this.type = type;
			networkFlags = new NetworkFlags();
			// This virtual call runs any override before the derived constructor's body, so
			// overrides must not rely on fields set there.
			OnConfigValuesUpdated();
		}

		public virtual void SyncWithServer(Hashtable gameData)
		{
		}

		public virtual void OnConfigValuesUpdated()
		{ }
	}
}
