using System.Xml.Serialization;
using MelviNia.Maths;
using MelviNia.Physics;

namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Base for all special moves. Subclasses set their fields in the constructor, and overrides of
	/// OnActivated and Step must call base so the cooldown keeps working.
	/// </summary>
	[System.Serializable]
	public abstract class PowerUp
	{
		protected PowerUpType type;
		[System.NonSerialized]
		protected GameSimulator gameSimulator;
		protected PowerUpUser userType;
		protected bool shotOrPassCanHaveError = true;
		protected float shotOrPassStrengthFactor = 1.0f;
		protected bool shotOrPassCanBeBlocked = true;
		/// <summary>
		/// -1 is the default for moves that leave duration unset.
		/// </summary>
		protected float duration = -1.0f;
		protected float spawnProbability = 1.0f;
		protected Vector desiredPlayerLookAtPoint = new Vector();
		protected bool canUserBeRemovedFromGame = true;

		public Vector DesiredPlayerLookAtPoint
		{
			get
			{
				return desiredPlayerLookAtPoint;
			}
		}

		public bool ShotOrPassCanHaveError
		{
			get
			{
				return shotOrPassCanHaveError;
			}
		}

		public float ShotOrPassStrengthFactor
		{
			get
			{
				return shotOrPassStrengthFactor;
			}
		}

		public bool ShotOrPassCanBeBlocked
		{
			get
			{
				return shotOrPassCanBeBlocked;
			}
		}

		public float Duration
		{
			get
			{
				return duration;
			}
		}

		public float SpawnProbability
		{
			get
			{
				return spawnProbability;
			}
		}

		public PowerUpType Type
		{
			get
			{
				return type;
			}
		}

		public GameSimulator GameSim
		{
			get
			{
				return gameSimulator;
			}
		}

		public PowerUpUser UserType
		{
			get
			{
				return userType;
			}
		}

		/// <summary>
		/// The time needed until you can use the powerup again.
		/// </summary>
		public float CoolDown { get; set; }

		/// <summary>
		/// The time left until you can use the powerup again.
		/// </summary>
		public float CurrentCoolDownTimeLeft { get; protected set; }

		public bool CanUserBeRemovedFromGame
		{
			get
			{
				return canUserBeRemovedFromGame;
			}
		}

		public PowerUp(GameSimulator gameSim)
		{
			gameSimulator = gameSim;
		}

		/// <param name="_player">The player that executes the special move.</param>
		public virtual bool TryUse(SimPlayer _player)
		{
			if (CanDoMovementNow(_player))
			{
				// Only player-used moves aim at a goal. Ball and Nobody moves keep the previous
				// look-at point.
				if ((userType == PowerUpUser.SinglePlayer || userType == PowerUpUser.AllTeam))
					SetDesiredLookAt(_player);

				gameSimulator.Logger.Log("Special Skill " + type + " activated", Config.SupressedLogConfigKey.PowerUps);
				OnActivated(_player);
				return true;
			}
			else
			{
				gameSimulator.Logger.Log("Error: Can??t Do Movement Now", Config.SupressedLogConfigKey.PowerUps);
				return false;
			}
		}

		protected virtual void SetDesiredLookAt(SimPlayer user)
		{
			desiredPlayerLookAtPoint = user.SimTeam.OpponentTeam.OwnGoalPosition;
		}

		public virtual SimPlayer GetBestReceiver(SimPlayer movementUser)
		{
			return null;
		}

		protected SimPlayer GetBallHolderHelper()
		{
			if (GameSim.Ball.Owner != null)
				if (GameSim.Ball.Owner.AnimAction.action == PlayerAnimationActions.Error)
					return GameSim.Ball.Owner;

			return null;
		}
		
		/// <summary>
		/// Helper function to help find the best receiver. 
		/// First important thing is that you can only find players with a CurrentPowerUp == null (with this restriction it can only happen once that one players is the selected receiver).
		/// Second important thing is that you can only find players that are in either the receiver team or in the opposite team (this can be controlled with the receiverInSameTeam parameter).
		/// You can specify a minimum distance between receiver candidates and the player that uses the powerup (this can be used to not make passes too short).
		/// The receiver closest to bestReceiverPosition is chosen; optionally players in front of the player that uses the powerup get a bonus.
		/// </summary>
		/// <param name="movementUser"></param>
		/// <param name="minDistToReceiver"></param>
		/// <param name="receiverInSameTeam"></param>
		/// <param name="applyBonusToPlayersInFrontOfUser"></param>
		/// <param name="bestReceiverPosition"></param>
		/// <returns></returns>
		protected SimPlayer GetBestReceiverHelper(SimPlayer movementUser, float minDistToReceiver, bool receiverInSameTeam, bool applyBonusToPlayersInFrontOfUser, Vector bestReceiverPosition)
		{
			float lowest_dist = float.MaxValue;
			SimPlayer receiver_player = null;
			foreach (SimPlayer current_test_player in GameSim.AllPlayers)
			{
				if (current_test_player.CurrentPowerUp != null)
					continue;

				if (current_test_player.AnimAction.action != PlayerAnimationActions.Error)
					continue;

				bool is_in_same_team = (current_test_player.SimTeam == movementUser.SimTeam);
				if (receiverInSameTeam != is_in_same_team)
					continue;

				float dist_to_power_user = (movementUser.BasePosition - current_test_player.BasePosition).Size2D;
				if (dist_to_power_user < minDistToReceiver)
					continue;

				float resulting_dist_metric;
				resulting_dist_metric = (bestReceiverPosition - current_test_player.BasePosition).Size2D;

				if (applyBonusToPlayersInFrontOfUser)
				{
					Vector power_user_looking_dir = (movementUser.SimTeam.AdjustedOpponentGoalPosition - movementUser.BasePosition);
					power_user_looking_dir.Normalize();
					Vector power_user_to_test_player_dir = (current_test_player.BasePosition - movementUser.BasePosition) / dist_to_power_user;
					float front_dot = (Vector.Dot(power_user_looking_dir, power_user_to_test_player_dir) + 2) / 2;
					resulting_dist_metric = resulting_dist_metric * front_dot;
				}

				// The strict comparison means a later player with an equal metric replaces an
				// earlier one.
				if (resulting_dist_metric > lowest_dist)
					continue;
				else
				{
					lowest_dist = resulting_dist_metric;
					receiver_player = current_test_player;
				}
			}

			return receiver_player;
		}

		//interface PowerUp
		public virtual bool DoPass(Vector target, float timeNeededByReceiver)
		{
			return false;
		}

		public virtual bool DoKick(Vector target, float strengthFactor)
		{
			return false;
		}

		public virtual bool CanDoMovementNow(SimPlayer _player)
		{
			// The timer runs below zero without a floor, so any value at or under zero means
			// ready.
			return (CurrentCoolDownTimeLeft <= 0.0f);
		}

		/// <summary>
		/// Restarts the cooldown. A CoolDown of zero allows the move again on the next check.
		/// </summary>
		protected virtual void OnActivated(SimPlayer player)
		{
			CurrentCoolDownTimeLeft = CoolDown;
		}

		/// <summary>
		/// This runs every step, whether or not match time is advancing.
		/// </summary>
		public virtual void Step(float dt)
		{
			CurrentCoolDownTimeLeft -= dt;
		}

		public virtual void AdjustUserSpeed(ref float speed)
		{
		}

		public virtual void AdjustUserSkills(TeamSkills skills)
		{
		}

		public virtual void AdjustUserCollider(BaseCollider collider)
		{
		}
	}
}
