/*
 * Places a pickup box on the field that gives a random power-up to a team that breaks it. A 3-unit
 * cube trigger, standing on the ground at a 2D position, is registered with physics. Step counts
 * down its respawn cooldown only while match time advances, and keeps the collider asleep whenever
 * the box is inactive or cooling down. On a qualifying touch, it selects a power-up for the
 * toucher's team, restarts the cooldown and raises TouchedEvent.
 */
using System;
using MelviNia.Maths;
using MelviNia.Physics;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public class PowerUpBoxTrigger : SimActor
	{
		#region Variables

		private float respawnTimeLeft;
		private Vector spawnPosition;

		/// <summary>
		/// Receives the touching team and whether selecting a power-up succeeded.
		/// </summary>
		public Action<SimTeam, bool> TouchedEvent;

		#endregion

		public bool IsInCooldown
		{
			get
			{
				return respawnTimeLeft > 0.0f;
			}
		}

		public bool IsActive { get; set; }

		public bool IsAvailable
		{
			get
			{
				// Both conditions are required, so a box that has been switched off stays
				// unavailable even after its cooldown ends.
				return IsActive && !IsInCooldown;
			}
		}

		public PowerUpBoxTrigger(GameSimulator gameSim, Vector2D position)
			: base(gameSim)
		{
			Vector size = new Vector(3.0f, 3.0f, 3.0f);

			// Height 1.5 is half the cube size, so the box rests on the ground.
			spawnPosition = new Vector(position.x, 1.5f, position.y);
			collider = new AABoxCollider(spawnPosition + size * 0.5f, spawnPosition - size * 0.5f, true, ColliderMode.Trigger);
			gameSim.PhysicsSimulator.AddCollider(collider);
			collider.Touched += HandleColliderTouched;

			// The first appearance is a random delay between 0 and the full respawn time.
			respawnTimeLeft = SimpleMath.RandomFloat(0.0f, GameSim.Config.specialMoves.boxRespawnTime);
			IsActive = true;
		}

		public void Spawn()
		{
			respawnTimeLeft = 0.0f;
		}

		public void Step(float deltaTime)
		{
			if (IsInCooldown && (GameSim as MatchSimulator).IsMatchTimeAdvancing)
				respawnTimeLeft -= deltaTime;

			// This step runs even when the clock is stopped, so the trigger's sleep state always
			// follows availability.
			collider.IsAsleep = !IsAvailable;
		}

		private void HandleColliderTouched(BaseCollider touchedCollider, BaseCollider touchingCollider)
		{
			if (IsAvailable)
			{
				SimTeam touching_team = null;

				SimPlayer player = touchingCollider.SimData as SimPlayer;
				// Whichever side of the touch carries the player is accepted.
				if (player == null)
					player = touchedCollider.SimData as SimPlayer;

				if ((player != null) && (player.CanBreakPowerUpBox))
					touching_team = player.SimTeam;

				// Only a team without a selected power-up can break the box. Otherwise the box
				// stays up and no event fires.
				if ((touching_team != null) && (touching_team.SelectedPowerUp == null))
				{
					bool success;
					if (touching_team.SelectedPowerUp == null)
						success = touching_team.SelectRandomPowerUp();
					else
						success = true;

					respawnTimeLeft = GameSim.Config.specialMoves.boxRespawnTime;

					// The collider is put back at its spawn point after a break.
					collider.Position = spawnPosition;

					if (TouchedEvent != null)
						TouchedEvent(touching_team, success);
				}
			}
		}
	}
}
