/*
 * Drives one simulated player under AI control, one tick at a time. Step first recomputes the
 * target for the automatic behaviours, then steers toward that target or handles arrival, and then
 * runs checks that can cancel a block or pass reception. Outside callers change the mode through
 * GoTowardPoint, GoTowardPointForReceivingPass, TryBlockShot, TryBlockPass and CoverNearbyRival,
 * and ReturnToAutoMovement resets it. Two values decide what each step does: movementType, and,
 * only when that is Auto, autoMoveBehavior. The formation wait timer and random offset are shared
 * by StepAutoMovement, UpdateMovementTarget and OnReachedMovementTarget.
 */
using System;
using MelviNia.GameSimulation;
using MelviNia.Maths;
using MelviNia.Config;

namespace MelviNia.AI {
	
	[Serializable]
	public class BotController {
		
		/// <summary>
		/// Reference point passed to TeamController.GetFormationPosition when the player is moving
		/// in its formation role.
		/// </summary>
		public Vector FormationPositionCenter { get; set; }
		
		[NonSerialized]
		SimPlayer simPlayer; // The player being controlled

		/// <summary>
		/// In Auto mode UpdateMovementTarget rewrites this every step, though several behaviours
		/// only move it once the gap passes a threshold. In the other modes it keeps whatever the
		/// caller set.
		/// </summary>
		Vector movementTarget;
		AutoMovementBehavior autoMoveBehavior;
		MovementType movementType;
		SimPlayer chasedPlayer;
		/// <summary>
		/// Only x and z are used; they are added to the formation position while attacking,
		/// re-rolled when the wait timer expires and zeroed by ResetFormationPosData.
		/// </summary>
		Vector formationPosRandOffset;
		/// <summary>
		/// Fixed when GoTowardPoint is called, so short-run mode does not flip on and off as the
		/// distance changes during the run.
		/// </summary>
		bool startedMotionInShortRunMode;

		/// <summary>
		/// Below zero means not waiting, and the formation target keeps being recomputed. A
		/// positive value freezes that target and counts down in StepAutoMovement.
		/// </summary>
		float waitTimeInFormationPos = -1;
		/// <summary>
		/// Set far in the past so that WasCoveringGoalRecently starts out false.
		/// </summary>
		float lastCoveringGoalTime = -1000;

		public BotController(SimPlayer player) {
			simPlayer = player;
			simPlayer.GameSim.Logger.Log("New Bot Controller created to: " + player.ID, SupressedLogConfigKey.AI);
		}

		/// <summary>
		/// True only while heading to a plain point and actually moving (speed above 0.1, since
		/// SizeSq &gt; 0.01). It also needs either that the run began in short-run mode, or that
		/// the player has the ball and is within the after-running radius of the target.
		/// </summary>
		public bool IsInShortRunMode {
			get {
				if (movementType == MovementType.TowardPoint) {
					if (simPlayer.Velocity.SizeSq > 0.01f) {
						if (startedMotionInShortRunMode) {
							return true;
						} else {
							return simPlayer.HasBall && DistanceToMovementTarget < simPlayer.GameSim.Config.player.radiusOfShortRunModeAfterRunning;
						}
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Ignores height because it measures the distance in 2D.
		/// </summary>
		float DistanceToMovementTarget {
			get { return (MovementTarget - simPlayer.Position).ToVector2D().Size; }
		}

		public MovementType MovementType {
			get {
				return movementType;
			}
		}
		public AutoMovementBehavior AutoMoveBehavior {
			get {
				return autoMoveBehavior;
			}
			set {
				autoMoveBehavior = value;
			}
		}
		/// <summary>
		/// Blocking moves use their own arrival radius; every other mode uses the general
		/// ReachTargetDistance.
		/// </summary>
		protected float CurrentReachTargetDistance {
			get {
				float dist = simPlayer.GameSim.Config.ai.ReachTargetDistance;
				switch (movementType) {
				case MovementType.TowardPointForBlockingShot:
				case MovementType.TowardPointForBlockingPass:
					dist = simPlayer.GameSim.Config.ai.ReachTargetDistanceBlocking;
					break;
				}
				return dist;
			}
		}
		public SimPlayer SimPlayer {
			get {
				return simPlayer;
			}
		}
		public Vector MovementTarget {
			get {
				return movementTarget;
			}
		}
		public SimPlayer ChasedPlayer {
			get {
				return chasedPlayer;
			}
		}

		public TeamController TeamController { 
			get { 
				return simPlayer.SimTeam.TeamController;
			}
		}
		public TeamController OpponentTeamController { 
			get { 
				return simPlayer.SimTeam.OpponentTeam.TeamController;
			}
		}

		public bool WasCoveringGoalRecently {
			get {
				// Step stamps lastCoveringGoalTime on each tick that IsCoveringGoal holds, so this
				// stays true for 3 time units after covering stops.
				return simPlayer.GameSim.TranscurredTime - lastCoveringGoalTime < 3;
			}
		}
		public bool IsCoveringGoal {
			get {
				return (movementType == MovementType.Auto)
					&& (autoMoveBehavior == AutoMovementBehavior.CoveringOwnGoal);
			}
		}
		/// <summary>
		/// The target is refreshed before steering so movement uses the current ball and formation
		/// data. MoveTowardTarget may already have returned to Auto through
		/// OnReachedMovementTarget, so the switch below acts on that updated mode.
		/// </summary>
		public void Step(float deltaTime) {
			UpdateMovementTarget();

			MoveTowardTarget();
			
			switch (movementType) {
			case MovementType.TowardPointForBlockingShot:
			case MovementType.TowardPointForBlockingPass:
				StepTowardPointForBlockingBall();
				break;
			case MovementType.TowardPointForReceivingPass:
				StepTowardPointForReceivingPass();
				break;
			case MovementType.Auto:
				StepAutoMovement(deltaTime);
				break;
			}

			if (IsCoveringGoal) {
				lastCoveringGoalTime = simPlayer.GameSim.TranscurredTime;
			}
		}

		/// <summary>
		/// A block is dropped if someone owns the ball or it has nearly stopped. A negative dot
		/// product means the ball is now moving away from the intercept point, so it has passed it.
		/// For example, a ball at x=0 moving +x with the target at x=-1 gives a negative dot. At
		/// that moment the block animation is started if allowed, and Auto movement resumes either
		/// way. While the dot is zero or positive the player keeps running to the point.
		/// </summary>
		protected void StepTowardPointForBlockingBall() {
			if (simPlayer.GameSim.Ball.Owner != null || simPlayer.GameSim.Ball.Velocity.Size < 0.1f) {
				simPlayer.GameSim.Logger.Log("Block cancelled on player " + simPlayer.ID, SupressedLogConfigKey.Block);
				ReturnToAutoMovement();
			} else if (Vector.Dot(simPlayer.GameSim.Ball.Velocity, movementTarget - simPlayer.GameSim.Ball.Position) < 0) {
				if (simPlayer.CanStartBlockAnimActionNow()) {
					var anim = new PlayerAnimAction();
					// determine the type of block
					if (movementType == MovementType.TowardPointForBlockingShot) {
						anim.action = PlayerAnimationActions.UndefinedShotBlock;
					} else {
						anim.action = PlayerAnimationActions.UndefinedPassBlock;
					}
					// determine the blocked player
					anim.blockedPlayer = simPlayer.GameSim.Ball.LastOwners[0];
					// set the block action
					simPlayer.AnimAction = anim;

					simPlayer.GameSim.Logger.Log("Block assigned on player " + simPlayer.ID, SupressedLogConfigKey.Block);
					ReturnToAutoMovement();
				} else {
					simPlayer.GameSim.Logger.Log("Block cancelled on player " + simPlayer.ID, SupressedLogConfigKey.Block);
					ReturnToAutoMovement();
				}
			}

		}

		/// <summary>
		/// Reception is dropped when the ball is owned or slower than 2 (SizeSq &lt; 4). It is also
		/// dropped when the ball's heading drifts more than about 18 degrees (cosine 0.95) from the
		/// line between its last-frame position and the target.
		/// </summary>
		protected void StepTowardPointForReceivingPass() {
			var ball = simPlayer.GameSim.Ball;
			if (ball.Owner != null || ball.Velocity.SizeSq < 4) {
				ReturnToAutoMovement();
			} else {
				var targetDir = (movementTarget - ball.Collider.PositionLastFrame).ToVector2D();
				targetDir.Normalize();
				var ballDir = ball.Velocity.ToVector2D();
				ballDir.Normalize();
				if (Vector2D.Dot(ballDir, targetDir) < 0.95f) {
					ReturnToAutoMovement();
				}
			}
		}
		
		protected void StepAutoMovement(float deltaTime) {
			// When a team has no human simulator, a bot holding the ball heads to its own
			// BasePosition, which switches it to TowardPoint mode.
			if (simPlayer.HasBall) {
				if (simPlayer.SimTeam.HumanPlayerSimulator == null) {
					GoTowardPoint(simPlayer.BasePosition);
				}
			} else {
				switch (AutoMoveBehavior) {
				case AutoMovementBehavior.MovingInFormationRolePosition:
					if (TeamController.IsInAttackingRole) {
						// Counts the attacking wait down. When it crosses zero, a new offset is
						// drawn in [-range, range] on x and z, which UpdateMovementTarget applies
						// once the timer is no longer positive.
						if (waitTimeInFormationPos > 0) {
							waitTimeInFormationPos -= deltaTime;
							if (waitTimeInFormationPos <= 0) {
								var offsetRange = simPlayer.GameSim.Config.ai.FormationRandomOffsetRange;
								formationPosRandOffset.x = SimpleMath.RandomFloat(-offsetRange, offsetRange);
								formationPosRandOffset.z = SimpleMath.RandomFloat(-offsetRange, offsetRange);
							}
						}
					}
					break;
				}
				
			}
		}

		public void GoTowardPoint(Vector _targetPoint) {
			movementTarget = _targetPoint;
			movementType = MovementType.TowardPoint;
			
			// The target is assigned first because DistanceToMovementTarget reads the new target.
			// Short-run mode means having the ball and starting closer than radiusOfShortRunMode.
			startedMotionInShortRunMode = simPlayer.HasBall && DistanceToMovementTarget < simPlayer.GameSim.Config.player.radiusOfShortRunMode;
		}

		public void GoTowardPointForReceivingPass(Vector _targetPoint) {
			movementTarget = _targetPoint;
			movementType = MovementType.TowardPointForReceivingPass;
		}

		/// <summary>
		/// A teammate argument is only logged and still stored. The behaviour takes effect only
		/// while movementType is Auto.
		/// </summary>
		public void CoverNearbyRival(SimPlayer rival) {
			if (rival.SimTeam == simPlayer.SimTeam) {
				simPlayer.GameSim.Logger.Log("Wrong parameter in CoverNearbyRival");
			}
			this.chasedPlayer = rival;
			autoMoveBehavior = AutoMovementBehavior.CoveringNearbyRival;
		}

		/// <summary>
		/// Any special move collapses to formation movement aimed at the current BasePosition.
		/// Zeroing the collider velocity stops the player at once. chasedPlayer is left as it was.
		/// </summary>
		public void ReturnToAutoMovement() {
			if (movementType != MovementType.Auto) {
				simPlayer.GameSim.Logger.Log("Cancelling Move " + movementType + " Action for player " + simPlayer.ID, SupressedLogConfigKey.ActionCancels);
			}
			movementTarget = simPlayer.BasePosition;
			movementType = MovementType.Auto;
			autoMoveBehavior = AutoMovementBehavior.MovingInFormationRolePosition;
			simPlayer.Collider.Velocity = new Vector(0, 0, 0);
		}

		/// <summary>
		/// Refused while any animation action is playing. CanBlockShot supplies the point where the
		/// player can meet the ball, and StepTowardPointForBlockingBall later decides whether the
		/// block fires.
		/// </summary>
		public bool TryBlockShot(SimPlayer _shooter, Vector target) {
			if (simPlayer.AnimAction.action != PlayerAnimationActions.None) {
				return false;
			}
			
			Vector futureBallTrajectory;
			if (simPlayer.CanBlockShot(_shooter.BasePosition, target, out futureBallTrajectory)) {
				movementTarget = futureBallTrajectory;
				movementType = MovementType.TowardPointForBlockingShot;
				simPlayer.GameSim.Logger.Log("Player will try to block shot: " + simPlayer.ID, 
					SupressedLogConfigKey.Block);
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Works like TryBlockShot, but uses the pass check and the pass-blocking mode.
		/// </summary>
		public bool TryBlockPass(SimPlayer passer, Vector target) {
			if (simPlayer.AnimAction.action != PlayerAnimationActions.None) {
				return false;
			}
			
			Vector futureBallTrajectory;
			if (simPlayer.CanBlockPass(passer.BasePosition, target, out futureBallTrajectory)) {
				movementTarget = futureBallTrajectory;
				movementType = MovementType.TowardPointForBlockingPass;
				simPlayer.GameSim.Logger.Log("Player will try to block pass: " + simPlayer.ID, 
					SupressedLogConfigKey.Block);
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Only Auto mode is recomputed here; the other modes keep their caller-given target.
		/// </summary>
		protected void UpdateMovementTarget() {
			if (movementType == MovementType.Auto) {
				switch (autoMoveBehavior) {
				case AutoMovementBehavior.ChasingBall:
					if (simPlayer.GameSim.Ball.Owner != null) {
						movementTarget = simPlayer.GameSim.Ball.Owner.Position;
					} else {
						movementTarget = simPlayer.GameSim.Ball.Position;
					}
					break;
				case AutoMovementBehavior.CoveringOwnGoal:
					// A loose ball slower than 2 in 2D is chased only by the team's closest
					// player. Otherwise the target moves to the shot interception point, but only
					// while the player stands farther than ReachTargetDistanceCoveringGoal from
					// it.
					if (simPlayer.GameSim.Ball.Owner == null) {
						if (simPlayer.GameSim.Ball.Velocity.Size2DSq < 2*2 
							&& simPlayer == TeamController.GetClosestPlayerToPoint(simPlayer.GameSim.Ball.Position, false, true)) {
							movementTarget = simPlayer.GameSim.Ball.BasePosition;
						} else {
							// from SSS-6995: Try to stay in goalkeeper's back after the IA has interposed in a shot
							var shotInterceptionPoint = TeamController.GetShotInterceptionPoint();
							if ((simPlayer.BasePosition - shotInterceptionPoint).Size2D > simPlayer.GameSim.Config.ai.ReachTargetDistanceCoveringGoal) {
								movementTarget = shotInterceptionPoint;
							}
						}
					} else {
						// from SSS-6995: Try to stay in goalkeeper's back after the IA has interposed in a shot
						var shotInterceptionPoint = TeamController.GetShotInterceptionPoint();
						if ((simPlayer.BasePosition - shotInterceptionPoint).Size2D > simPlayer.GameSim.Config.ai.ReachTargetDistanceCoveringGoal) {
							movementTarget = shotInterceptionPoint;
						}
					}
					break;
				case AutoMovementBehavior.MovingInFormationRolePosition:
					if (waitTimeInFormationPos < 0) {
						var formationPos = TeamController.GetFormationPosition(FormationPositionCenter, SimPlayer.GameSim.Config, SimPlayer.GameSim.Ball.Position);
						// While attacking, the target is clamped 2 units inside the field edges on
						// the ground plane. For example, FieldWidth 40 gives x limits of ±18.
						// While defending, the target is updated only once the player is farther
						// than ReachTargetDistanceGoingToFormation from it.
						if (TeamController.IsInAttackingRole) {
							var fWidth = simPlayer.GameSim.Config.field.FieldWidth * 0.5f - 2;
							var fLength = simPlayer.GameSim.Config.field.FieldLength * 0.5f - 2;
							movementTarget.x = SimpleMath.Clamp(formationPos.x + formationPosRandOffset.x, -fWidth, fWidth);
							movementTarget.y = 0;
							movementTarget.z = SimpleMath.Clamp(formationPos.z + formationPosRandOffset.z, -fLength, fLength);
						} else {
							if ((simPlayer.BasePosition - formationPos).Size2D > simPlayer.GameSim.Config.ai.ReachTargetDistanceGoingToFormation) {
								movementTarget = formationPos;
							}
						}
					}
					break;
				// Relies on chasedPlayer being set by CoverNearbyRival. The player stands
				// CoverRivalDistance from the rival toward its own goal. For example, with the
				// goal at z=-20, the rival at z=0 and a distance of 5, the point is z=-5. A rival
				// closer to goal than that distance sends the player to the goal itself.
				case AutoMovementBehavior.CoveringNearbyRival:
					var goalTocoveredVector = simPlayer.SimTeam.OwnGoalPosition - chasedPlayer.BasePosition;
					var goalToCoveredDist = goalTocoveredVector.Size;
					if (goalToCoveredDist < simPlayer.GameSim.Config.ai.CoverRivalDistance) {
						movementTarget = simPlayer.SimTeam.OwnGoalPosition;
					} else {
						goalTocoveredVector /= goalToCoveredDist;
						var candidatePosition = chasedPlayer.BasePosition + goalTocoveredVector * simPlayer.GameSim.Config.ai.CoverRivalDistance;
						// Retargets only when the candidate moves past
						// ReachTargetDistanceCoveringRival, which avoids jitter as the rival
						// shifts.
						if ((movementTarget - candidatePosition).Size2D > simPlayer.GameSim.Config.ai.ReachTargetDistanceCoveringRival) {
							movementTarget = candidatePosition;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Outside the arrival radius the raw, unnormalised offset becomes MoveDirection. Inside it
		/// the player stops and arrival handling runs once per step.
		/// </summary>
		protected virtual void MoveTowardTarget() {
			if ((movementTarget - simPlayer.BasePosition).Size2D > CurrentReachTargetDistance) {
				simPlayer.MoveDirection = movementTarget - simPlayer.BasePosition;
			} else {
				simPlayer.MoveDirection = new Vector();
				OnReachedMovementTarget();
			}
		}

		protected virtual void OnReachedMovementTarget() {
			switch (movementType) {
			case MovementType.TowardPoint:
				// An active, human-controllable player stays parked at the point in TowardPoint
				// mode; others resume Auto.
				if (!simPlayer.IsActivePlayer || simPlayer.SimTeam.HumanPlayerSimulator != null) {
					ReturnToAutoMovement();
				}
				break;
			case MovementType.TowardPointForReceivingPass:
				if (simPlayer.HasBall) {
					ReturnToAutoMovement();
				}
				break;
			case MovementType.Auto:
				switch (autoMoveBehavior) {
				case AutoMovementBehavior.MovingInFormationRolePosition:
					if (TeamController.IsInAttackingRole) {
						// Starts one wait of 70–130% of the configured time (2 s gives 1.4–2.6 s)
						// unless a wait is already set. Defending clears the offset instead.
						if (waitTimeInFormationPos < 0) {
							var offsetWaitTime = simPlayer.GameSim.Config.ai.FormationRandomOffsetWaitTime;
							waitTimeInFormationPos = offsetWaitTime * SimpleMath.RandomFloat(0.7f, 1.3f);
						}
					} else {
						ResetFormationPosData();
					}
					break;
				}
				break;
			}
		}

		/// <summary>
		/// Puts the formation state back to "not waiting, no offset".
		/// </summary>
		protected void ResetFormationPosData() {
			waitTimeInFormationPos = -1;
			formationPosRandOffset.x = 0;
			formationPosRandOffset.z = 0;
		}
	}
}
