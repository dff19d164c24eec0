/*
 * Base for simulation objects that exist in space through a physics collider. Position, base
 * position and velocity are read and written straight through that collider, which each subclass
 * must assign before these are used. Writing Position raises a network flag. DataToReplicate then
 * nests the position under the parent's LastBit key, so only changed positions travel.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using MelviNia.Maths;
using MelviNia.Physics;
using MelviNia.Utils;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public abstract class SimActor : SimObject
	{
		/// <summary>
		/// Bits start at 1 &lt;&lt; 0 within this level. LastBit marks the next free bit for
		/// subclasses that add their own flags.
		/// </summary>
		[Flags]
		protected enum ActorMaskBits : long
		{
			Position = (1 << 0),
			LastBit = (1 << 1) // Do not use directly!!
		}

		protected BaseCollider collider = null;

		public SimActor(GameSimulator _gameSimulator)
			: base(_gameSimulator, SimObjectType.Actor)
		{ }

		public Vector Position
		{
			get
			{
				return collider.Position;
			}

			set
			{
				// Only writes through Position mark the actor for replication. Changes made
				// through BasePosition or Velocity are not flagged.
				networkFlags.TurnOnFlag((UInt64)SimActor.ActorMaskBits.Position);
				collider.Position = value;
			}
		}

		public Vector BasePosition
		{
			get
			{
				return collider.BasePosition;
			}

			set
			{
				collider.BasePosition = value;
			}
		}

		public Vector Velocity
		{
			get
			{
				return collider.Velocity;
			}

			set
			{
				collider.Velocity = value;
			}
		}

		public BaseCollider Collider
		{
			get
			{
				return collider;
			}
		}

		public override Hashtable DataToReplicate
		{
			get
			{
				// Actor fields go into a separate table, which is added to the parent's data only
				// when not empty, so an unchanged actor adds nothing.
				Hashtable gameData_minimal = new Hashtable();
				if (networkFlags.UseFlag((UInt64)SimActor.ActorMaskBits.Position))
					gameData_minimal.Add((byte)SimObject.MaskBits.LastBit, Position.ToArray());

				Hashtable gameData = base.DataToReplicate;
				if (gameData_minimal.Count > 0)
					gameData.Add((byte)SimObject.MaskBits.LastBit, gameData_minimal);

				return gameData;
			}
		}

		public override Hashtable SpecialDataToReplicate
		{
			get
			{
				// This table is never filled here, so the result equals the parent's data.
				Hashtable gameData_minimal = new Hashtable();
				Hashtable gameData = base.SpecialDataToReplicate;
				if (gameData_minimal.Count > 0)
					gameData.Add((byte)SimObject.MaskBits.LastBit, gameData_minimal);

				return gameData;
			}
		}

		public override void SyncWithServer(Hashtable gameData)
		{
			base.SyncWithServer(gameData);
		}
	}
}
