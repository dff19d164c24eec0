/*
 * Simulates one player in a ball game with goals: each Step turns config speed, team and power-up
 * factors into collider speed and acceleration, turns the facing angle toward the motion, ticks
 * any timed power-up and runs the bot controller. Setting AnimAction is the entry point for
 * encounters. Undefined shot-block, pass-block and tackle actions are resolved by
 * CalculateEncounterOutcome into concrete win, lose or draw actions, which can move ball ownership
 * or set the tackled player's action. DoPass and DoKick hand the ball to a power-up or to the ball
 * object after letting every opponent try to block. Flags in networkFlags pick which fields go
 * into the replication hashtables, and SyncWithServer reads them back.
 */
using System;
using System.Collections;
using MelviNia.AI;
using MelviNia.Config;
using MelviNia.Data;
using MelviNia.Maths;
using MelviNia.Physics;
using MelviNia.Utils;

namespace MelviNia.GameSimulation
{
	/// <summary>
	/// simTeam is excluded from serialization, so a deserialized player has no team link until one
	/// is set again.
	/// </summary>
	[System.Serializable]
	public class SimPlayer : SimActor
	{
		/// <summary>
		/// Each value is a distinct power of two, so the bits can be set and read independently in
		/// networkFlags. Direction is read by DataToReplicate, and AvatarID, ActorNr and TeamSide
		/// are read by SpecialDataToReplicate.
		/// </summary>
		[Flags]
		protected enum PlayerMaskBits : long
		{
			AvatarID = 2L,
			ActorNr = 4L,
			TeamSide = 8L,
			Direction = 16L,
			Name = 32L
		}

		/// <summary>
		/// Yaw in degrees. UpdateFaceDirection wraps it into 0..360 before turning, so root motion
		/// or sync may leave it outside that range for a while.
		/// </summary>
		private float faceDirection;
		private string userID;
		[NonSerialized]
		private SimTeam simTeam;
		/// <summary>
		/// Either a horizontal unit vector or zero; the MoveDirection setter enforces this.
		/// </summary>
		private Vector moveDirection;
		private PlayerAnimAction animAction;
		/// <summary>
		/// Seconds spent accelerating while barely moving; Step resets it as soon as the player
		/// moves or stops pushing.
		/// </summary>
		private float movementBlockedTime;

		public BotController BotController { get; private set; }
		public int ID { get; private set; }

		public float FaceDirection
		{
			get
			{ 
				return faceDirection;
			}
			// Only writes through this setter raise the Direction flag. Direct writes to
			// faceDirection in UpdateFaceDirection, MoveByRootMotion and SyncWithServer are not
			// marked for replication.
			set
			{
				networkFlags.TurnOnFlag ((long)PlayerMaskBits.Direction);
				faceDirection = value;
			}
		}

		public string UserID
		{
			get { return userID; }
		}

		public SimTeam SimTeam
		{
			get { return simTeam; }
		}

		public Vector MoveDirection
		{
			get 
			{
				return moveDirection;
			}
			// Ignored while any anim action runs. The y part is dropped before normalizing, so
			// (3,5,4) becomes (0.6,0,0.8). A near-zero input also zeroes the collider's velocity
			// and acceleration, so the player stops at once instead of sliding.
			set
			{
				if (animAction.action == PlayerAnimationActions.None) {
					moveDirection = value;
					moveDirection.y = 0;
					if (!moveDirection.IsAlmostZero) {
						moveDirection.Normalize ();
					} else {
						moveDirection = Vector.zero;
						collider.Acceleration = Vector.zero;
						collider.Velocity = Vector.zero;
					}
				}
			}
		}

		public bool HasBall
		{
			get { return GameSim.Ball.Owner == this; }
		}

		public bool IsActivePlayer
		{
			get { return this.SimTeam.TeamController.ActivePlayer == this; }
		}

		public bool CanBreakPowerUpBox
		{
			get { return HasBall && (this.SimTeam.SelectedPowerUp == null); }
		}

		private PowerUp currentPowerUp;
		public PowerUp CurrentPowerUp
		{
			get { return currentPowerUp; }
		}

		/// <summary>
		/// -1 until a power-up with positive Duration is set; Step counts it down only for such
		/// power-ups.
		/// </summary>
		private float currentPowerUpTimeLeft = -1;
		public float CurrentPowerUpTimeLeft
		{
			get { return currentPowerUpTimeLeft; }
		}

		public PlayerAnimAction AnimAction
		{
			get
			{
				return animAction;
			}
			// Only the gameplay simulator accepts changes; elsewhere every assignment is dropped.
			// An active action can only be replaced by None, so callers must clear an action
			// before starting a new one.
			set
			{
				if (GameSim.IsGamePlaySimulator) {
					if (value.action != PlayerAnimationActions.None && animAction.action != PlayerAnimationActions.None) {
						GameSim.Logger.Log ("Cannot overwrite " + animAction.action + " action with " + value.action + " action on player: " + ID);
						return;
					}
					if (value.action != animAction.action) {
						GameSim.Logger.Log ("Player: " + ID + " Change action from: " + animAction.action + " to: " + value.action, SupressedLogConfigKey.Animations);
					}
					// AnimAction here still returns the old action. The bot keeps its TowardPoint
					// movement only when a DribbleWin is either ending or starting; in every other
					// case it is returned to automatic movement.
					if (BotController.MovementType != MovementType.TowardPoint || (AnimAction.action != PlayerAnimationActions.DribbleWin && value.action != PlayerAnimationActions.DribbleWin)) {
						BotController.ReturnToAutoMovement ();
					}
					// Undefined encounter actions are resolved into concrete outcomes. Encounter
					// animations stop collisions with other actors so the two players can overlap,
					// and going back to None restores full collision.
					switch (value.action) {
						case PlayerAnimationActions.UndefinedShotBlock:
							AssignUndefinedShotBlockAnimAction (value);
							break;
						case PlayerAnimationActions.UndefinedPassBlock:
							AssignUndefinedPassBlockAnimAction (value);
							break;
						case PlayerAnimationActions.UndefinedTackle:
							AssignUndefinedTackleAnimAction (value);
							break;
						case PlayerAnimationActions.TackleWin:
						case PlayerAnimationActions.TackleLose:
						case PlayerAnimationActions.TackleDraw:
						case PlayerAnimationActions.DribbleWin:
						case PlayerAnimationActions.DribbleLose:
						case PlayerAnimationActions.DribbleDraw:
							animAction = value;
							collider.CollidesWith = CollisionTestFlags.OnlyStaticBlocksAndTriggers;
							break;
						case PlayerAnimationActions.Kick:
							animAction = value;
							// NextDouble is uniform in [0,1), so a specialKickPct of 0.25 marks
							// about one kick in four as special.
							animAction.isSpecialKick = GameSim.Config.player.specialKickPct > SimpleMath.randomNumber.NextDouble ();
							break;
						case PlayerAnimationActions.None:
							collider.CollidesWith = CollisionTestFlags.All;
							animAction = value;
							break;
						default:
							animAction = value;
							break;
					}
				}
			}
		}

		public float MovementBlockedTime
		{
			get { return movementBlockedTime; }
		}

		public float CurrentMaxSpeed
		{
			get
			{
				// Any running action or any non-match phase freezes the player at speed zero.
				if (animAction.action != PlayerAnimationActions.None) {
					return 0;
				} else if (gameSimulator.GameState != BasicStates.InGame) {
					return 0;
				} else if (gameSimulator.GetType () == typeof(MatchSimulator)) {
					MatchSimulator matchSimulator = (MatchSimulator)gameSimulator;
					if (matchSimulator.GameState != BasicStates.InGame || matchSimulator.InGameState != InGameStates.Match)  {
						return 0;
					}
				}
				// Example: base speed 6 at the skill level, times a with-ball factor of 0.8, gives
				// 4.8; times a short-run factor of 1.2 gives 5.76; times a team boost of 1 leaves
				// 5.76; the power-up may then adjust it. Only one of the three movement factors
				// applies, and holding the ball takes priority.
				float speed = GameSim.Config.player.runningSpeed.GetValueAtLevel (Skills.speed);
				if (HasBall) {
					speed *= GameSim.Config.player.SpeedWithBallFactor;
				} else if (BotController.MovementType == MovementType.TowardPointForReceivingPass) {
					speed *= GameSim.Config.player.SpeedWhileReceivingPassFactor;
				} else if (BotController.MovementType == MovementType.TowardPointForBlockingShot || BotController.MovementType == MovementType.TowardPointForBlockingPass) {
					speed *= GameSim.Config.player.SpeedWhileBlockingFactor;
				}
				if (BotController.IsInShortRunMode) {
					speed *= GameSim.Config.player.SpeedInShortRunModeFactor;
				}

				speed *= this.simTeam.SpeedBoostFactor;

				if (currentPowerUp != null) {
					currentPowerUp.AdjustUserSpeed (ref speed);
				}

				return speed;
			}
		}

		public bool CanStartAnimActionsNow
		{
			get
			{
				return AnimAction.action == PlayerAnimationActions.None;
			}
		}

		/// <summary>
		/// Idle, with the bot either stopped or simply walking to a point rather than receiving a
		/// pass or blocking.
		/// </summary>
		public bool IsAvailable
		{
			get 
			{
				return CanStartAnimActionsNow && (
					BotController.MovementType == MovementType.None ||
					BotController.MovementType == MovementType.TowardPoint);
			}
		}

		public bool CanBeRemovedFromTeamNow
		{
			get 
			{
				return (CurrentPowerUp == null || CurrentPowerUp.CanUserBeRemovedFromGame);
			}
		}

		/// <summary>
		/// Step calls RemoveFromTeam at the end of each step while this is set. The flag is never
		/// cleared here, so removal is retried until CanBeRemovedFromTeamNow allows it.
		/// </summary>
		public bool IsPlayerToBeRemovedFromTeam
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// Invoked with the team the player has just left, because simTeam is already null by then.
		/// </summary>
		public System.Action<SimTeam> RemovedFromTeamEvent;

		#region construction
		/// <summary>
		/// The ID is taken from the simulator before the ActorNr flag is raised, and AddMember is
		/// called before the TeamSide flag, so both flagged values exist when they are next
		/// replicated. A facing of 360 is the same direction as 0.
		/// </summary>
		public SimPlayer (GameSimulator _gameSimulator, SimTeam team, string _userID):base (_gameSimulator)
		{
			animAction.action = PlayerAnimationActions.None;
			ID = GameSim.AcquirePlayerId ();
			networkFlags.TurnOnFlag ((long)PlayerMaskBits.ActorNr);
			BotController = new BotController (this);
			simTeam = team;
			simTeam.AddMember (this);
			networkFlags.TurnOnFlag ((long)PlayerMaskBits.TeamSide);
			faceDirection = 360.0f;
			userID = _userID;
		}
		#endregion
		
		/// <summary>
		/// With a power-up, returns a fresh copy of the team skills adjusted for this player, so
		/// the shared team object is not changed. Without one, it returns the team's own instance.
		/// </summary>
		public TeamSkills Skills
		{
			get 
			{
				if (currentPowerUp != null) {
					TeamSkills adjustedSkills = new TeamSkills (simTeam.Skills);
					currentPowerUp.AdjustUserSkills (adjustedSkills);
					return adjustedSkills;
				} else {
					return simTeam.Skills;
				}
			}
		}
		
		//Our players are cylinders
		public void Step (float dt)
		{
			// Collider speed and acceleration are set before the bot step. Acceleration magnitude
			// is speed times accelerationOverSpeedFactor, so a speed of 5 with a factor of 4 gives
			// 20.
			if (GameSim.IsGamePlaySimulator && GameSim.GameState != BasicStates.None) {
				float currentSpeed = CurrentMaxSpeed;
				collider.MaxSpeed = currentSpeed;
				Vector desiredAcceleration = moveDirection;
				desiredAcceleration.Size = currentSpeed * GameSim.Config.player.accelerationOverSpeedFactor;
				collider.Acceleration = desiredAcceleration;

				UpdateFaceDirection (dt);

				// Example: three 0.02 s steps of pushing into a wall at a speed below 0.6 leave
				// movementBlockedTime at 0.06.
				if (collider.Acceleration.Size > 0.1f) {
					if (collider.Velocity.Size < 0.6f) {
						movementBlockedTime += dt;
					} else {
						movementBlockedTime = 0;
					}
				} else {
					movementBlockedTime = 0;
				}

				if (GameSim.GameState == BasicStates.InGame) {
					// Every InGame state is assumed to come from a MatchSimulator here.
					InGameStates inGameState = ((MatchSimulator)GameSim).InGameState;
					if (inGameState == InGameStates.Match) {
						// Power-ups with zero or negative Duration never expire by time and are
						// only cleared outside the Match phase or by replacement.
						if (currentPowerUp != null && currentPowerUp.Duration > 0) {
							currentPowerUpTimeLeft -= dt;
							if (currentPowerUpTimeLeft < 0) {
								ClearCurrentPowerUp ();
							}
						}

						// When the team's bots are inactive, the player is frozen in place instead
						// of being driven by the bot.
						if (simTeam.AreBotsActive) {
							BotController.Step (dt);
						} else {
							collider.Velocity = new Vector (0, 0, 0);
							collider.Acceleration = new Vector (0, 0, 0);
							MoveDirection = Vector.zero;
						}
					} else {
						ClearCurrentPowerUp ();
					}
				} else {
					ClearCurrentPowerUp ();
				}

				if (IsPlayerToBeRemovedFromTeam) {
					RemoveFromTeam ();
				}
			}
		}


		#region implemented abstract members of SimActor

		/// <summary>
		/// The facing angle is sent only while the Direction flag is set, nested under CustomData
		/// inside the base actor's table.
		/// </summary>
		public override Hashtable DataToReplicate
		{
			get
			{
				Hashtable playerData = new Hashtable ();
				if (networkFlags.UseFlag ((long)PlayerMaskBits.Direction)) {
					playerData.Add (SimKeys.Direction, FaceDirection);
				}
				Hashtable data = base.DataToReplicate;
				if (playerData.Count > 0) {
					data.Add (SimKeys.CustomData, playerData);
				}
				return data;
			}
		}

		/// <summary>
		/// AvatarID carries the user ID and ActorNr carries the player ID, nested under CustomData
		/// the same way; SyncWithServer reads back only AvatarID and Direction.
		/// </summary>
		public override Hashtable SpecialDataToReplicate
		{
			get
			{
				Hashtable playerData = new Hashtable ();
				if (networkFlags.UseFlag ((long)PlayerMaskBits.AvatarID)) {
					playerData.Add(SimKeys.AvatarID, UserID);
				}
				if (networkFlags.UseFlag ((long)PlayerMaskBits.ActorNr)) {
					playerData.Add(SimKeys.ActorNr, ID);
				}
				if (networkFlags.UseFlag ((long)PlayerMaskBits.TeamSide)) {
					playerData.Add (SimKeys.TeamSide, simTeam.Side);
				}
				Hashtable data = base.SpecialDataToReplicate;
				if (playerData.Count > 0) {
					data.Add (SimKeys.CustomData, playerData);
				}
				return data;
			}
		}
		
		#endregion
		
		public void DoPass ()
		{
			// Only the ball owner passes. The block check runs only for a real Pass action, and
			// every opponent is offered the block, because the loop does not stop at the first
			// success.
			if (GameSim.IsGamePlaySimulator && HasBall) {
				Vector passingTarget = animAction.passTarget;
				if (animAction.action == PlayerAnimationActions.Pass) {
					if (CurrentPowerUp == null || currentPowerUp.ShotOrPassCanBeBlocked) {
						bool blocked = false;
						foreach (SimPlayer player in simTeam.OpponentTeam.Members) {
							if (player.BotController.TryBlockPass (this, passingTarget)) {
								blocked = true;
							}
						}
						if (!blocked) {
							GameSim.Logger.Log ("TryBlockPass didn't find a blocker.", SupressedLogConfigKey.Block);
						}
					}
				}
				// Duration is the receiver's 2D distance to the target divided by its current max
				// speed plus 0.2 s; 8 units at speed 4 gives 2.2 s. Without a receiver, a fixed 10
				// s is used.
				SimPlayer receiver = SimTeam.TeamController.GetClosestPlayerToPoint (passingTarget, true, false);
				float aproxPassDuration;
				if (receiver != null) {
					receiver.BotController.GoTowardPointForReceivingPass (passingTarget);
					aproxPassDuration = (float)((receiver.Position - passingTarget).ToVector2D ().Size / receiver.CurrentMaxSpeed) + 0.2f;
				} else {
					GameSim.Logger.Log ("Didn't find any pass receiver", SupressedLogConfigKey.ShootAndPass);
					aproxPassDuration = 10;
				}
				
				// A power-up that returns true from DoPass has moved the ball itself; otherwise
				// the ball does the default pass.
				if (currentPowerUp == null || !currentPowerUp.DoPass (passingTarget, aproxPassDuration)) {
					GameSim.Ball.DoPass (passingTarget, aproxPassDuration);
				}
			}
		}
		
		public void DoTackle ()
		{
			// Unlike pass and kick, this passes straight to the ball, with no simulator or
			// ownership check.
			GameSim.Ball.DoTackle (this);
		}
		
		public void DoKick ()
		{
			if (GameSim.IsGamePlaySimulator && HasBall) {
				Vector kickingTarget = animAction.kickTarget;
				float shootStrengthFactor = 1.0f;
				// The strength factor is 1 unless a power-up sets it.
				if (currentPowerUp != null) {
					shootStrengthFactor = currentPowerUp.ShotOrPassStrengthFactor;
				}
				// The shot error is added before the block checks, so blockers test the deviated
				// target rather than the intended one.
				if (currentPowerUp == null || currentPowerUp.ShotOrPassCanHaveError) {
					GameSim.Logger.Log ("Kick Target Before Adding kick error: " + kickingTarget, SupressedLogConfigKey.ShootAndPass);
					AddShotError (ref kickingTarget);
					GameSim.Logger.Log ("Kick Target After Adding kick error: " + kickingTarget, SupressedLogConfigKey.ShootAndPass);
				} else {
					GameSim.Logger.Log ("Kick error not applied.", SupressedLogConfigKey.ShootAndPass);
				}
				if (animAction.action == PlayerAnimationActions.Kick) {
					if (CurrentPowerUp == null || currentPowerUp.ShotOrPassCanBeBlocked) {
						bool blocked = false;
						foreach (SimPlayer player in simTeam.OpponentTeam.Members) {
							if (player.BotController.TryBlockShot (this, kickingTarget)) {
								blocked = true;
							}
						}
						if (!blocked) {
							GameSim.Logger.Log ("TryBlockShot didn't find a blocker.", SupressedLogConfigKey.Block);
						}
					}
				}
				// As in DoPass, the power-up gets the first chance to perform the kick.
				if (currentPowerUp == null || !currentPowerUp.DoKick (kickingTarget, shootStrengthFactor)) {
					this.GameSim.Ball.DoKick (kickingTarget, shootStrengthFactor);
				}
			}
		}

		private void DoBallBlockDraw ()
		{
			if (GameSim.IsGamePlaySimulator) {
				this.GameSim.Ball.DoBlockDraw (this);
			}
		}
		
		/// <summary>
		/// TryUse decides first. The old power-up is cleared, which resets the collider defaults,
		/// before the new one adjusts the collider. A power-up with no positive Duration leaves
		/// currentPowerUpTimeLeft at its previous value.
		/// </summary>
		public bool TrySetPowerUp (PowerUp move)
		{
			if (move.TryUse (this)) {
				if (currentPowerUp != null) {
					ClearCurrentPowerUp ();
				}
				currentPowerUp = move;
				GameSim.Logger.Log ("Special Movement Assigned: " + currentPowerUp.Type, SupressedLogConfigKey.PowerUps);
				if (currentPowerUp.Duration > 0) {
					this.currentPowerUpTimeLeft = currentPowerUp.Duration;
				}
				
				CurrentPowerUp.AdjustUserCollider (Collider);
				
				return true;
			} else {
				GameSim.Logger.Log ("Special Movement assignation cancelled!", SupressedLogConfigKey.PowerUps);
				return false;
			}
		}
		
		
		private void AssignUndefinedShotBlockAnimAction (PlayerAnimAction action)
		{
			EncounterOutcome encounterOutcome = EncounterOutcome.PlayerWins;

			// The outcome is always expressed from the PlayerTeam side, so the arguments are
			// swapped for the other side: PlayerWins means the PlayerTeam party won. A special
			// kick scales the shooter's side by SpecialKickProbFactor.
			float probFactor = BotController.WasCoveringGoalRecently ? GameSim.Config.encounters.ProbFactorForGoalCoverer : GameSim.Config.encounters.ShotBlockProbFactor;
			float kickDifficulCoef = action.blockedPlayer.AnimAction.isSpecialKick ? GameSim.Config.encounters.SpecialKickProbFactor : 1.0f;
			if (simTeam.Side == TeamSides.PlayerTeam) {
				encounterOutcome = Utils.Utils.CalculateEncounterOutcome (Skills.defense, action.blockedPlayer.Skills.shooting, probFactor, kickDifficulCoef, GameSim);
			} else {
				encounterOutcome = Utils.Utils.CalculateEncounterOutcome (action.blockedPlayer.Skills.shooting, Skills.defense, kickDifficulCoef, probFactor, GameSim);
			}
			PlayerAnimAction animAction = new PlayerAnimAction ();
			
			// A winning blocker takes the ball, and a draw lets the ball handle the block. The
			// result is stored in the field directly, bypassing the AnimAction setter, so
			// collision flags and bot movement are not touched.
			switch (encounterOutcome) {
				case EncounterOutcome.Draw:
					animAction.action = PlayerAnimationActions.ShotBlockDraw;
					DoBallBlockDraw ();
					break;
				case EncounterOutcome.PlayerWins:
					if (simTeam.Side == TeamSides.PlayerTeam) {
						animAction.action = PlayerAnimationActions.ShotBlockWin;
						GameSim.Ball.Owner = this;
					} else {
						animAction.action = PlayerAnimationActions.ShotBlockLose;
					}
					break;
				case EncounterOutcome.RivalWins:
					if (simTeam.Side == TeamSides.PlayerTeam) {
						animAction.action = PlayerAnimationActions.ShotBlockLose;
					} else {
						animAction.action = PlayerAnimationActions.ShotBlockWin;
						GameSim.Ball.Owner = this;
					}
					break;
			}
			this.animAction = animAction;
		}
		
		private void AssignUndefinedPassBlockAnimAction (PlayerAnimAction action)
		{
			EncounterOutcome encounterOutcome = EncounterOutcome.PlayerWins;
			
			// Same scheme as the shot block, with passing skill and no kick coefficient.
			float probFactor = BotController.WasCoveringGoalRecently ? GameSim.Config.encounters.ProbFactorForGoalCoverer : GameSim.Config.encounters.PassBlockProbFactor;

			if (simTeam.Side == TeamSides.PlayerTeam) {
				encounterOutcome = Utils.Utils.CalculateEncounterOutcome (Skills.defense, action.blockedPlayer.Skills.passing, probFactor, 1.0f, GameSim);
			} else {
				encounterOutcome = Utils.Utils.CalculateEncounterOutcome (action.blockedPlayer.Skills.passing, Skills.defense, 1.0f, probFactor, GameSim);
			}
			PlayerAnimAction animAction = new PlayerAnimAction ();
			
			switch (encounterOutcome) {
				case EncounterOutcome.Draw:
					animAction.action = PlayerAnimationActions.PassBlockDraw;
					DoBallBlockDraw ();
					break;
				case EncounterOutcome.PlayerWins:
					if (simTeam.Side == TeamSides.PlayerTeam) {
						animAction.action = PlayerAnimationActions.PassBlockWin;
						GameSim.Ball.Owner = this;
					} else {
						animAction.action = PlayerAnimationActions.PassBlockLose;
					}
					break;
				case EncounterOutcome.RivalWins:
					if (simTeam.Side == TeamSides.PlayerTeam) {
						animAction.action = PlayerAnimationActions.PassBlockLose;
					} else {
						animAction.action = PlayerAnimationActions.PassBlockWin;
						GameSim.Ball.Owner = this;
					}
					break;
			}
			this.animAction = animAction;
		}
		
		private void AssignUndefinedTackleAnimAction (PlayerAnimAction action)
		{
			PlayerAnimAction tacklerAnimAction = new PlayerAnimAction ();
			
			// Without a valid receiver (a target that is idle, holds the ball, is close enough and
			// is on the other team), the tackle plays out on its own.
			if ((action.tackleTarget == null) || !action.tackleTarget.CanStartReceiveTackleAnimActionNow (this)) {
				tacklerAnimAction.action = PlayerAnimationActions.TackleWithoutReceiver;
			} else {
				EncounterOutcome encounterOutcome;
				// Near the tackler's own goal, the result is fixed so the tackler loses whichever
				// side it plays on.
				if ((action.tackleTarget.BasePosition - simTeam.OwnGoalPosition).Size < GameSim.Config.player.AlwaysLoseTackleDistanceToGoal) {
					encounterOutcome = simTeam.Side == TeamSides.PlayerTeam ? EncounterOutcome.RivalWins : EncounterOutcome.PlayerWins;
					
					GameSim.Logger.Log ("Fixed tackle encounter result due PlayerConfig.AlwaysLoseTackleDistanceToGoal: " + encounterOutcome, SupressedLogConfigKey.Encounters);
				} else {
					float probFactor = BotController.WasCoveringGoalRecently ? GameSim.Config.encounters.ProbFactorForGoalCoverer : GameSim.Config.encounters.TackleProbFactor;
					// Each consecutive lost tackle raises the team's factor: a base of 1.0 after
					// two losses becomes 3.0. A won tackle or a draw resets the count.
					probFactor *= 1 + simTeam.ConsecutiveTackleLoses;
					float dribbleDifficulCoef = action.tackleTarget.BotController.IsInShortRunMode ? GameSim.Config.encounters.shortRunDribbleProbFactor : 1.0f;
					if (simTeam.Side == TeamSides.PlayerTeam) {
						encounterOutcome = Utils.Utils.CalculateEncounterOutcome (Skills.defense, action.tackleTarget.Skills.dribbling, probFactor, dribbleDifficulCoef, GameSim);
						if (encounterOutcome == EncounterOutcome.RivalWins) {
							simTeam.ConsecutiveTackleLoses += 1;
						} else {
							simTeam.ConsecutiveTackleLoses = 0;
						}
					} else {
						encounterOutcome = Utils.Utils.CalculateEncounterOutcome (action.tackleTarget.Skills.dribbling, Skills.defense, dribbleDifficulCoef, probFactor, GameSim);
						if (encounterOutcome == EncounterOutcome.PlayerWins) {
							simTeam.ConsecutiveTackleLoses += 1;
						} else {
							simTeam.ConsecutiveTackleLoses = 0;
						}
					}
				}
				
				tacklerAnimAction.tackleTarget = action.tackleTarget;
				PlayerAnimAction dribbleAnimAction = new PlayerAnimAction ();
				
				switch (encounterOutcome) {
					case EncounterOutcome.Draw:
						tacklerAnimAction.action = PlayerAnimationActions.TackleDraw;
						dribbleAnimAction.action = PlayerAnimationActions.DribbleDraw;
						break;
					case EncounterOutcome.PlayerWins:
						if (simTeam.Side == TeamSides.PlayerTeam) {
							tacklerAnimAction.action = PlayerAnimationActions.TackleWin;
							dribbleAnimAction.action = PlayerAnimationActions.DribbleLose;
						} else {
							tacklerAnimAction.action = PlayerAnimationActions.TackleLose;
							dribbleAnimAction.action = PlayerAnimationActions.DribbleWin;
						}
						break;
					case EncounterOutcome.RivalWins:
						if (simTeam.Side == TeamSides.PlayerTeam) {
							tacklerAnimAction.action = PlayerAnimationActions.TackleLose;
							dribbleAnimAction.action = PlayerAnimationActions.DribbleWin;
						} else {
							tacklerAnimAction.action = PlayerAnimationActions.TackleWin;
							dribbleAnimAction.action = PlayerAnimationActions.DribbleLose;
						}
						break;
				}
				// The dribbler's action goes through its AnimAction setter;
				// CanStartReceiveTackleAnimActionNow has already ensured it is idle. The tackler's
				// own action is stored directly.
				action.tackleTarget.AnimAction = dribbleAnimAction;
			}
			this.animAction = tacklerAnimAction;
		}
		
		private void AddShotError (ref Vector _targetPosition)
		{
			// Example: accuracy 0.3 at 20 units on a 100-unit field gives 0.3/0.2 = 1.5, clamped
			// to 1, so the error range is half the usable goal width each way. At 60 units,
			// 0.3/0.6 = 0.5 doubles it. The error is clamped to MaxShotErrorSize and applied only
			// along x.
			float accuracyPercentage = GameSim.Config.player.ShootingAccuracyPct.GetValueAtLevel (Skills.shooting);
			float fieldLength = GameSim.Config.field.FieldLength;
			float distanceHorizontal = (_targetPosition - BasePosition).ToVector2D ().Size;
			float relativeTargetDist = SimpleMath.Clamp (distanceHorizontal / fieldLength, 0, 1);
			float finalPct = SimpleMath.Clamp (accuracyPercentage / relativeTargetDist, 0, 1);
			// The goal width is reduced by the ball diameter and two post diameters before use.
			float goalWidth = GameSim.Config.field.GoalWidth - GameSim.Config.ball.Radius * 2 - GameSim.Config.field.GoalPostRaduis * 4 - 0.1f; //0.1f is an additional gap, it can be adjusted
			float halfGoalWidthRatio = goalWidth / (2 * finalPct);
			float randomError = SimpleMath.RandomFloat (-halfGoalWidthRatio, halfGoalWidthRatio);
			GameSim.Logger.Log ("Kick Error: shooting level=" + Skills.shooting + ", distance to target pct=" + relativeTargetDist + ", accuracy pct=" + finalPct + ", error=" + randomError + " (from " + (-halfGoalWidthRatio) + " to " + halfGoalWidthRatio + ")", SupressedLogConfigKey.ShootAndPass);
			float clampedRandomError = SimpleMath.Clamp (randomError, -GameSim.Config.player.MaxShotErrorSize, GameSim.Config.player.MaxShotErrorSize);
			_targetPosition.x += clampedRandomError;
		}
				
		private void UpdateFaceDirection (float dt)
		{
			// The player turns only while moving horizontally and idle. In short-run mode it faces
			// the opponent goal instead of its direction of travel.
			if (!collider.Velocity.ToVector2D ().IsAlmostZero && animAction.action == PlayerAnimationActions.None) {
				while (faceDirection < 0)
					faceDirection += 360f;
				while (faceDirection > 360)
					faceDirection -= 360f;
				float velocityDirection;
				if (!BotController.IsInShortRunMode) {
					velocityDirection = collider.Velocity.ToYawAngle ();
				} else {
					velocityDirection = (simTeam.OpponentTeam.OwnGoalPosition - Position).ToYawAngle ();
				}
				// The difference is wrapped into -180..180 and the turn is limited to
				// RotationSpeed*dt. From 350 toward 10 the difference is -20, so with 180°/s and
				// dt 0.05 the facing goes to 359, and the next steps pass 360 and wrap.
				float incrementalAngle = faceDirection - velocityDirection;
				if (incrementalAngle > 180) {
					incrementalAngle -= 360;
				} else if (incrementalAngle < -180) {
					incrementalAngle += 360;
				}
				float maxAngleTurnSpeed = GameSim.Config.player.RotationSpeed;
				if (Math.Abs (incrementalAngle) > maxAngleTurnSpeed * dt) {
					if (incrementalAngle > 0) {
						faceDirection -= maxAngleTurnSpeed * dt;
					} else {
						faceDirection += maxAngleTurnSpeed * dt;
					}
				} else {
					faceDirection = velocityDirection;
				}
			}
		}

		/// <summary>
		/// Fields are written directly, so these values are not flagged for replication again. The
		/// direction value must be stored as a boxed float for the cast to succeed.
		/// </summary>
		public override void SyncWithServer (Hashtable gameData)
		{
			if (gameData.ContainsKey (SimKeys.CustomData)) {
				Hashtable customData = (Hashtable)gameData [SimKeys.CustomData];
				if (customData.ContainsKey (SimKeys.AvatarID)) {
					userID = (string)customData [SimKeys.AvatarID];
				}
				if (customData.ContainsKey (SimKeys.Direction)) {
					faceDirection = (float)customData [SimKeys.Direction];
				}
			}
		}
		
		public bool CanStartPassAnimActionNow ()
		{
			return HasBall && animAction.action == PlayerAnimationActions.None;
		}
		
		public bool CanStartTackleAnimActionNow ()
		{
			return animAction.action == PlayerAnimationActions.None;
		}
		
		public bool CanStartReceiveTackleAnimActionNow (SimPlayer tackler)
		{
			// Idle, holding the ball, within TackleMaxDist in 2D of the tackler, and on the other
			// team.
			return 
				animAction.action == PlayerAnimationActions.None
					&& HasBall 
					&& (tackler.BasePosition - BasePosition).Size2D < GameSim.Config.ai.TackleMaxDist 
					&& this.simTeam != tackler.simTeam;
		}
		
		public bool CanStartKickAnimActionNow ()
		{
			return HasBall && animAction.action == PlayerAnimationActions.None;
		}
		
		public bool CanStartBlockAnimActionNow ()
		{
			// The distance is measured to the bot's movement target, not to the ball, and the ball
			// must be low enough to block.
			if (animAction.action != PlayerAnimationActions.None) {
				return false;
			}
			if (Vector.Distance2D (Position, BotController.MovementTarget) > GameSim.Config.ai.MaxPlayerDistToBallForBlocking) {
				return false;
			}
			if (GameSim.Ball.Position.y > GameSim.Config.ai.MaxBallHeightForBlocking) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Resetting the collider undoes AdjustUserCollider; the time left is not reset here.
		/// </summary>
		public void ClearCurrentPowerUp ()
		{
			if (currentPowerUp != null) {
				GameSim.Logger.Log ("current Special Movement Cleared!!!", SupressedLogConfigKey.PowerUps);
				
				currentPowerUp = null;
				SetDefaultColliderParams ();
			}
		}
		
		/// <summary>
		/// Animation-driven displacement; the facing change is not flagged for replication.
		/// </summary>
		public void MoveByRootMotion (Vector _deltaMove, float _deltaDirection)
		{
			if (GameSim.IsGamePlaySimulator) {
				collider.Move (_deltaMove);
				faceDirection += _deltaDirection;
			}
		}

		/// <summary>
		/// Goes through the setter, so full collision is restored and the bot usually returns to
		/// automatic movement.
		/// </summary>
		public void SetAnimActionToNone ()
		{
			PlayerAnimAction action = new PlayerAnimAction ();
			action.action = PlayerAnimationActions.None;
			AnimAction = action;
		}
		
		/// <summary>
		/// The player is stopped, and the FaceDirection setter points it at the origin so the
		/// change is replicated.
		/// </summary>
		public void MoveToKickOffPosition (Vector position)
		{
			collider.BasePosition = position;
			collider.Velocity = new Vector (0, 0, 0);
			collider.Acceleration = new Vector (0, 0, 0);
			MoveDirection = Vector.zero;
			FaceDirection = (-collider.BasePosition).ToYawAngle ();
		}
		
		public bool CanBlockPass (Vector _origin, Vector _target, out Vector _interseptionPoint)
		{
			// Goalkeepers (current or recent) use their own block angle.
			bool covererWithDisadvantage = BotController.IsCoveringGoal || BotController.WasCoveringGoalRecently;
			float passBlockAngle = covererWithDisadvantage ? GameSim.Config.ai.PassBlockAngleGoalCoverer : GameSim.Config.ai.PassBlockAngle;
			return CanBlockBallTrayectory (_origin, _target, passBlockAngle, out _interseptionPoint);
		}

		public bool CanBlockShot (Vector _origin, Vector _target, out Vector _interseptionPoint)
		{
			bool covererWithDisadvantage = BotController.IsCoveringGoal || BotController.WasCoveringGoalRecently;
			float shotBlockAngle = covererWithDisadvantage ? GameSim.Config.ai.ShotBlockAngleGoalCoverer : GameSim.Config.ai.ShotBlockAngle;

			return CanBlockBallTrayectory (_origin, _target, shotBlockAngle, out _interseptionPoint);
		}

		/// <summary>
		/// The player's offset from the origin is projected onto the ball path. The player must lie
		/// within half of maxAngle of that path (maxAngle 40 gives a 20° cone), and the projected
		/// point must not lie beyond the target in 2D. The interception point is written out even
		/// when the result is false.
		/// </summary>
		private bool CanBlockBallTrayectory (Vector origin, Vector target, float maxAngle, out Vector interseptionPoint)
		{
			Vector toPlayerDirec = BasePosition - origin;
			Vector toTargetDirec = target - origin;
			interseptionPoint = origin + Vector.Project (toPlayerDirec, toTargetDirec);
			float angle = SimpleMath.RadianToDegree (Vector.AngleBetween (toPlayerDirec, toTargetDirec));
			if (angle > maxAngle / 2) {
				return false;
			}
			if ((interseptionPoint - origin).Size2D > (target - origin).Size2D) {
				return false;
			}
			return true;
		}
		
		public override void OnConfigValuesUpdated ()
		{
			base.OnConfigValuesUpdated ();
			// A new cylinder collider is created and registered with the physics, and its height
			// is held at half the collision height plus 0.001 so the cylinder's base stays just
			// above the ground.
			if (GameSim.PhysicsSimulator != null) {
				collider = new CylinderCollider (
					GameSim.Config.player.CollisionHeight, GameSim.Config.player.CollisionRadius, false, ColliderMode.Block);
				GameSim.PhysicsSimulator.AddCollider (collider);
				collider.Position = new Vector (0.0f, 0.0f, 0.0f);
				collider.SimData = this;
				SetDefaultColliderParams ();
				
				collider.PositionConstrains = new PositionConstrains ();
				collider.PositionConstrains.yAxisConstrained = true;
				collider.PositionConstrains.yAxisConstrainedValue = GameSim.Config.player.CollisionHeight * 0.5f + 0.001f;
			}
		}

		private void SetDefaultColliderParams ()
		{
			((CylinderCollider)collider).Radius = GameSim.Config.player.CollisionRadius;
			collider.AffectedByGravity = false;
			collider.ResponseType = CollisionResponse.Slide;
			collider.OwnSlideFrictionDeaccel = 0;
			collider.KeepSpeedAtSlideStart = true;
		}

		public void RemoveFromTeam ()
		{
			GameSim.Logger.Log ("simTeam: " + (simTeam != null ? simTeam.Side.ToString () : "null"));
			GameSim.Logger.Log ("CanBeRemovedFromTeamNow: " + CanBeRemovedFromTeamNow);
			// The ball is notified before the player leaves, then the power-up is cleared and the
			// team and physics links are dropped. The team reference is kept in a local so the
			// event can still report it.
			if (simTeam != null && CanBeRemovedFromTeamNow) {
				GameSim.Ball.OnPlayerRemoved (this);
				ClearCurrentPowerUp ();
				simTeam.RemoveMember (this);
				GameSim.PhysicsSimulator.RemoveCollider (collider);
				var tempTeam = simTeam;
				simTeam = null;
				if (RemovedFromTeamEvent != null) {
					RemovedFromTeamEvent (tempTeam);
				}
			}
		}
	}
}
