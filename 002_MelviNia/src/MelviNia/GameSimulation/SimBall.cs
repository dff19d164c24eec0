/*
 * Simulates the match ball: its owner, ownership history, flight after passes, kicks and diverts,
 * and any power-up riding on it. State changes run only on the gameplay simulator; other instances
 * receive the owner through SyncWithServer, which goes through the same Owner setter. Most event
 * methods release the ball and give the collider a velocity from one of two ballistic helpers,
 * while Step ages the release and grab timers, counts down the power-up and returns the action
 * state to Default. Owner changes raise a network flag that SpecialDataToReplicate turns into a
 * replicated owner ID.
 */
using System;
using System.Collections;
using MelviNia.Config;
using MelviNia.Maths;
using MelviNia.Physics;
using MelviNia.Utils;

namespace MelviNia.GameSimulation
{
	[Serializable]
	public class SimBall : SimActor
	{
		/// <summary>
		/// Owner (value 2) serves both as the dirty bit in networkFlags and as the byte key of the
		/// nested owner table in replicated data.
		/// </summary>
		[Flags]
		protected enum BallMaskBits : long { Owner = 1 << 1, LastBit = 1 << 2 }
		
		[NonSerialized]
		private SimPlayer owner;
		/// <summary>
		/// Reset to 0 in the Owner setter on release and on grab respectively, and grown by dt in
		/// Step.
		/// </summary>
		private float timeSinceLastReleased, timeSinceLastGrabbed;
		
		/// <summary>
		/// Set whenever the ball gains an owner and kept after release, so OwnerTeamSide still
		/// names the last team; only DoDivert clears it.
		/// </summary>
		private SimTeam ownerTeam;
		/// <summary>
		/// Two-slot history of previous owners, most recent in slot 0; a holder enters it only when
		/// it loses the ball.
		/// </summary>
		[NonSerialized]
		private SimPlayer[] lastOwners = new SimPlayer[2];
		// Lets SyncWithServer set the owner on an instance that is not the gameplay simulator.
		private bool syncingWithServer;
		
		public PowerUp CurrentPowerUp { get; private set; }
		public float CurrentPowerUpTimeLeft { get; private set; }
		public BallActionState CurrentActionState { get; private set; }

		public SimBall (GameSimulator _gameSimulator) : base(_gameSimulator) {
			GameSim.Logger.Log("Ball created", SupressedLogConfigKey.Ball);
		}
		
		#region Properties
		/// <summary>
		/// Changes are ignored unless this is the gameplay simulator or a server sync is in
		/// progress, and setting the same owner does nothing.
		/// </summary>
		public SimPlayer Owner { 
			get { return owner; }
			set {
				if((GameSim.IsGamePlaySimulator || syncingWithServer) && owner != value)
				{					
					if(value != null) {
						GameSim.Logger.Log("Ball owner changed. New owner: " + value.ID, SupressedLogConfigKey.Ball);
						ownerTeam = value.SimTeam;
					} else {
						GameSim.Logger.Log("Ball owner changed. New owner: none", SupressedLogConfigKey.Ball);
					}
					SimPlayer oldOwner = owner;
					owner = value; networkFlags.TurnOnFlag((ulong)BallMaskBits.Owner);
					
					// An owned ball's collider sleeps, and UpdateAsleepPosition then moves it with
					// the carrier instead of physics.
					collider.IsAsleep = owner != null;
					// The previous owner is pushed only when it differs from slot 0, so losing and
					// regaining the ball adds no duplicate: A to B gives [A, null], then B to A
					// gives [B, A].
					if(oldOwner != null && oldOwner != lastOwners[0])
					{
						lastOwners[1] = lastOwners[0];
						lastOwners[0] = oldOwner;
					}
					// A direct hand-over between two players resets neither timer.
					if(owner == null && oldOwner != null)
						timeSinceLastReleased = 0;
					else if(owner != null && oldOwner == null)
						timeSinceLastGrabbed = 0;
				}
			}
		}
		
		public SimTeam OwnerTeam { get { return ownerTeam; } }
		public TeamSides OwnerTeamSide { 
			get {
				return ownerTeam != null ? ownerTeam.Side : TeamSides.None;
			}
		}
		/// <summary>
		/// -1 means no owner; SyncWithServer reads the same value back.
		/// </summary>
		public int OwnerID { get { return Owner != null ? Owner.ID : -1; } }
		public SimPlayer[] LastOwners { get { return lastOwners;} }
		/// <summary>
		/// Falls back to the most recent previous owner when nobody holds the ball.
		/// </summary>
		public SimPlayer LastOwner { get { return owner != null ? owner : lastOwners[0]; } }
		/// <summary>
		/// True until Step has added 0.1 of dt since the last release.
		/// </summary>
		public bool WasRecentlyReleased { get { return timeSinceLastReleased < 0.1f; } }
		public float TimeSinceLastGrabbed { get { return timeSinceLastGrabbed; } }
		#endregion
		
		/// <summary>
		/// With a physics simulator, each call builds a new sphere collider from the configured
		/// ball radius, registers it, points it back at this ball and applies the default
		/// parameters; without one the collider is left as it was.
		/// </summary>
		public override void OnConfigValuesUpdated()
		{
			base.OnConfigValuesUpdated ();
			if(GameSim.PhysicsSimulator!=null)
			{
				collider = new SphericalCollider(GameSim.Config.ball.Radius, false, ColliderMode.Block);
				GameSim.PhysicsSimulator.AddCollider(collider);
				collider.SimData = this;
				collider.BasePosition = new Vector(0, 0, 0);
				SetDefaultColliderParams();
			}
		}

		/// <summary>
		/// Only the gameplay simulator advances ball state; outside the in-game state any power-up
		/// is cleared, and in game but outside Match the action state is reset too.
		/// </summary>
		public void Step (float dt)
		{
			if(GameSim.IsGamePlaySimulator)
			{
				timeSinceLastReleased += dt;
				timeSinceLastGrabbed += dt;
				if(GameSim.GameState == BasicStates.InGame)
				{
					switch(((MatchSimulator)GameSim).InGameState)
					{
						case InGameStates.Match: {
							// A power-up whose Duration is 0 or less never expires here; it lasts
							// until cleared elsewhere or the match state changes.
							if(CurrentPowerUp != null && CurrentPowerUp.Duration > 0)
							{
								CurrentPowerUpTimeLeft -= dt;
								if(CurrentPowerUpTimeLeft < 0)
									ClearCurrentPowerUp();
							}
							// An action state such as Shoot ends when someone grabs the ball, when
							// its horizontal speed squared drops under 1, or while a power-up is
							// on the free ball.
							if(CurrentActionState != BallActionState.Default)
							{
								if(Owner != null)
									CurrentActionState = BallActionState.Default;
								else
								{
									float ballSpeedSq = Velocity.ToVector2D().SizeSq;
									if(ballSpeedSq < 1)
										CurrentActionState = BallActionState.Default;
									else if(CurrentPowerUp != null)
										CurrentActionState = BallActionState.Default;
								}
							}
						} break;
						default: {
							ClearCurrentPowerUp();
							CurrentActionState = BallActionState.Default;
						} break;
					}
				}
				else ClearCurrentPowerUp();
			}
		}
		
		#region Events
		/// <summary>
		/// TackleDraw knocks the ball loose along the tackler's facing, lifted by 0.7 and spread
		/// over a 50 degree cone; TackleWin hands the ball straight to the tackler.
		/// </summary>
		public void DoTackle(SimPlayer tackler)
		{
			if(GameSim.IsGamePlaySimulator)
			{			
				if(tackler.AnimAction.action == PlayerAnimationActions.TackleDraw)
				{
					Vector divertDir = Vector.FromYawAngle(tackler.FaceDirection);
					divertDir.y += 0.7f;
					DoDivert(divertDir, GameSim.Config.ball.TackleDrawDivertSpeed, 50);
				}
				else if(tackler.AnimAction.action == PlayerAnimationActions.TackleWin)
				{
					Owner = tackler;
				}
				else {
					GameSim.Logger.Log("Can't do tackle during anim action " + tackler.AnimAction.action);
				}
			}
		}		
		
		public void DoBlockDraw (SimPlayer _blocker)
		{
			if(GameSim.IsGamePlaySimulator)
			{
				// Sends the ball back the way it came, lifted by 0.5, with an 80 degree spread.
				Vector divertDir = -collider.Velocity;
				divertDir.y += 0.5f;
				DoDivert(divertDir, GameSim.Config.ball.BlockDrawDivertSpeed, 80);
			}
		}
		
		/// <summary>
		/// Speed comes from the argument alone, since the perturbed direction is normalized before
		/// scaling.
		/// </summary>
		public void DoDivert (Vector baseDirection, float speed, float dirRangeVariationAngle)
		{
			if(GameSim.IsGamePlaySimulator)
			{
				Vector newDir = AddErrorToDirection(baseDirection, dirRangeVariationAngle);
				newDir.Normalize();
				
				// The Owner setter keeps ownerTeam, so it is cleared explicitly after the owner.
				Owner = null;
				collider.Velocity = newDir * speed;
				ownerTeam = null;
			}
		}
		
		public void DoRandomDivert ()
		{
			// Random horizontal direction; y is set after normalizing, and DoDivert normalizes
			// again with no extra spread, so the lift stays part of the final direction.
			Vector newDir = new Vector();
			newDir.x = SimpleMath.RandomFloat(-1, 1);
			newDir.z = SimpleMath.RandomFloat(-1, 1);
			newDir.Normalize();
			newDir.y = 0.5f;
			DoDivert(newDir,GameSim.Config.ball.RandomDivertSpeed, 0);
		}
		
		/// <summary>
		/// Passes fly flatter and bounce sooner the less time the receiver needs: below 0.5 the
		/// first bounce is at 70% of the distance with peak 0.5, below 1 at 55% with 0.4, otherwise
		/// at 46% with 0.35.
		/// </summary>
		public void DoPass (Vector targetPosition, float timeNeededByReceiver)
		{
			if(GameSim.IsGamePlaySimulator)
			{
				Owner = null;
				
				Vector totalDist = targetPosition - Position;
				totalDist.y = 0;
				
				float dist = totalDist.Size;
				totalDist /= dist;

				// these values need to play! The pass response has direct impact in players experience.
				Vector vel = new Vector();
				float percentDist, percentMaxH;
				if(timeNeededByReceiver < 0.5f)
				{
					percentMaxH = 0.5f;
					percentDist = 0.7f;
				}
				else if(timeNeededByReceiver < 1)
				{
					percentMaxH = 0.4f;
					percentDist = 0.55f;
				}
				else
				{
					percentMaxH = 0.35f;
					percentDist = 0.46f;
				}

				float overallSpeed;
				// Example with gravity -30, distance 10 and a quick pass: bounce distance 7, peak
				// 0.5, vy = sqrt(30) ≈ 5.48, time to peak ≈ 0.183, horizontal speed = 7 / 0.365 ≈
				// 19.2.
				vel.y = CalcInitialVerticalSpeed(dist * percentDist, percentMaxH, out overallSpeed);

				vel.x = totalDist.x * overallSpeed;
				vel.z = totalDist.z * overallSpeed;

				collider.Velocity = vel;
			}
		}
		
		public void DoLobbedPass(Vector targetPosition)
		{
			if(GameSim.IsGamePlaySimulator)
			{
				Owner = null;
				
				Vector totalDist = targetPosition - Position;
				totalDist.y = 0;
				
				float dist = totalDist.Size;
				totalDist /= dist;
				
				Vector vel = new Vector();
				
				float overallSpeed;
				// Aims the first bounce 0.5 beyond the target, with the configured lob height as
				// peak.
				vel.y = CalcInitialVerticalSpeed(dist + 0.5f, GameSim.Config.ball.LobbedPassHeight, out overallSpeed);
				
				vel.x = totalDist.x * overallSpeed;
				vel.z = totalDist.z * overallSpeed;
				
				collider.Velocity = vel;
			}
		}
		
		public void DoKick(Vector _target, float _strengthFactor)
		{
			if(GameSim.IsGamePlaySimulator)
			{
				Vector totalDist = _target - Position;
				totalDist.y = 0;
				float dist = totalDist.Size;
				totalDist /= dist;
				
				// Base shot speed plus a random offset within ±ShotHorizontalSpeedVar, then scaled
				// by the strength factor.
				float overallSpeed = _strengthFactor * (GameSim.Config.ball.ShotHorizontalSpeed + 
					SimpleMath.RandomFloat(-GameSim.Config.ball.ShotHorizontalSpeedVar, GameSim.Config.ball.ShotHorizontalSpeedVar));
				
				Vector vel = new Vector();
				// The first bounce is aimed 10 beyond the target; this overload may rewrite
				// overallSpeed, so vel.x and vel.z must be computed after it.
				vel.y = CalcInitialVerticalSpeed(dist + 10, ref overallSpeed);
				
				vel.x = totalDist.x * overallSpeed;
				vel.z = totalDist.z * overallSpeed;
				
				// Position was already read above, so the owner is released only now, just before
				// the velocity is set.
				Owner = null;
				collider.Velocity = vel;
				
				// Step returns this to Default once the ball is grabbed, slows below speed 1 or
				// carries a power-up.
				CurrentActionState = BallActionState.Shoot;
			}
		}
		
		public void DoKickToHitPoint(Vector point)
		{
			if(GameSim.IsGamePlaySimulator)
			{
				Owner = null;
				
				Vector totalDist = point - Position;
				totalDist.y = 0;
				
				float dist = totalDist.Size;
				// Doubling the distance puts the apex of the symmetric arc over the point, at
				// height point.y, taking the launch as from ground level.
				float travelDist = dist * 2;
				totalDist /= dist;
				
				Vector vel = new Vector();
				float overallSpeed;
				vel.y = CalcInitialVerticalSpeed(travelDist, point.y, out overallSpeed);
				
				vel.x = totalDist.x * overallSpeed;
				vel.z = totalDist.z * overallSpeed;
				
				collider.Velocity = vel;
			}
		}
		#endregion
		
		/// <summary>
		/// Solves for the launch vy that, from height y0, lands at T = distance / horizontalSpeed:
		/// vy = (0.5·g·T² − y0) / T with g the gravity magnitude. Example: g 30, y0 0, distance 20,
		/// speed 20 gives T 1 and vy 15.
		/// </summary>
		private float CalcInitialVerticalSpeed(float firstBounceTravelDistance, ref float horizontalSpeed)
		{
			float firstBounceTime = firstBounceTravelDistance / horizontalSpeed;
			
			// Negative heights are treated as ground level.
			float y0 = Math.Max(BasePosition.y,0);
			
			float vy;
			
			// Below is a very complex computation based on ball position. Be carefull on changing!
			float flightTime = (0.5f * -GameSim.PhysicsSimulator.Gravity.y * firstBounceTime * firstBounceTime - y0 ) /
								(-GameSim.PhysicsSimulator.Gravity.y * firstBounceTime );

			// flightTime is vy/g, the time to the apex; below zero the ball would need a downward
			// throw, so it is dropped with vy 0 and the horizontal speed becomes distance over the
			// free-fall time sqrt(2·y0/g): y0 1 and distance 4 give ≈ 15.5.
			if( flightTime < 0){
				vy = 0;
				float ball2BottomTime = (float)Math.Sqrt((2*y0) / (-GameSim.PhysicsSimulator.Gravity.y));
				float overallSpeed = firstBounceTravelDistance / ball2BottomTime;

				horizontalSpeed = overallSpeed ;
			}
			else{
				// Height gained to the apex; sqrt(2·g·h) then equals g·flightTime.
				float halfHeight = 0.5f * -GameSim.PhysicsSimulator.Gravity.y * flightTime * flightTime;
				vy = (float)Math.Sqrt(2f * GameSim.PhysicsSimulator.Gravity.y * -halfHeight);
			}

			return vy;
		}
		
		/// <summary>
		/// Symmetric arc: vy reaches maxHeight, up2DownTime is the time to the apex, and the
		/// horizontal speed covers the first-bounce distance in twice that time.
		/// </summary>
		private float CalcInitialVerticalSpeed(float firstBounceTravelDistance, float maxHeight, out float horizontalSpeed)
		{
			float vy = (float)Math.Sqrt(2f * GameSim.PhysicsSimulator.Gravity.y * -maxHeight);
			float up2DownTime = (float) System.Math.Sqrt((2f*maxHeight)/(-GameSim.PhysicsSimulator.Gravity.y));
			horizontalSpeed = firstBounceTravelDistance / (2 * up2DownTime);			
			
			return vy;
		}
		
		/// <summary>
		/// Adds the owner ID under key 1 of a nested table stored under the Owner bit value in the
		/// base table, only when the owner flag is set; otherwise the base data is returned as is.
		/// </summary>
		public override Hashtable SpecialDataToReplicate {
			get {
				Hashtable specialData = new Hashtable();
				
				if(networkFlags.UseFlag((ulong)BallMaskBits.Owner)) {
					specialData.Add((byte)1, OwnerID);
				}
				
				Hashtable mayorData = base.SpecialDataToReplicate;
				if(specialData.Count > 0)
					mayorData.Add((byte)BallMaskBits.Owner, specialData);
				
				return mayorData;
			}
		}
		/// <summary>
		/// Reads the layout written by SpecialDataToReplicate; -1 clears the owner and any other ID
		/// is looked up as a player.
		/// </summary>
		public override void SyncWithServer(Hashtable gameData)
		{
			base.SyncWithServer (gameData);
			if(gameData.ContainsKey((byte)BallMaskBits.Owner)) {
				Hashtable networkData = (Hashtable)gameData[(byte)BallMaskBits.Owner];
				if(networkData.ContainsKey((byte)1)) {
					int newOwnerID = OwnerID;
					newOwnerID = (int)Utils.Utils.LogValueChange(networkData[(byte)1], newOwnerID, "BALL owner", GameSim.Logger);
					// Lets the Owner setter run on an instance that is not the gameplay simulator;
					// it is switched off right after so later local sets stay ignored.
					syncingWithServer = true;
					if(newOwnerID == -1)
						Owner = null;
					else
						Owner = GameSim.GetSimPlayer(newOwnerID);
					syncingWithServer = false;
				}
			}
		}

		/// <summary>
		/// Only an owned, sleeping ball follows the given position; after the move the physics
		/// simulator is asked to touch triggers the collider intersects.
		/// </summary>
		public void UpdateAsleepPosition(Vector position) 
		{
			if(GameSim.IsGamePlaySimulator)
			{
				if(owner==null)
					return;
				if(!Collider.IsAsleep)
					return;
				Collider.Position = position;
				GameSim.PhysicsSimulator.TouchIntersectedTriggers(Collider);
			}
		}

		/// <summary>
		/// Resets to the origin and clears the owner and history; ownerTeam is kept, and the owner
		/// change only takes effect on the gameplay simulator.
		/// </summary>
		public void MoveToKickOffPosition()
		{			
			Collider.BasePosition = new Vector();
			Owner = null;
			for(int i = 0; i < lastOwners.Length; i++)
				lastOwners[i] = null;
		}
		
		/// <summary>
		/// Offsets the tip of direction by up to size·tan(half the error angle) along two
		/// perpendicular axes, then restores the original length. Example: a unit direction with
		/// error angle 50 gets offsets up to tan 25° ≈ 0.47 per axis; error angle 0 returns the
		/// direction unchanged.
		/// </summary>
		private Vector AddErrorToDirection(Vector direction, float errorAngle)
		{
			float sz = direction.Size;
			float angle = SimpleMath.DegreeToRadian(errorAngle * 0.5f);
			
			float deltaDist = (float) System.Math.Sin(angle) * (sz / (float) System.Math.Cos(angle));
			
			float deltaHor = SimpleMath.RandomFloat(- deltaDist, deltaDist);
			float deltaVer = SimpleMath.RandomFloat(- deltaDist, deltaDist);
			
			// Cross products with fixed axes give perpendiculars; when direction is parallel to
			// that axis the cross is zero, so the z axis is used instead.
			Vector v1 = (Vector.Cross(direction, new Vector(0,1,0)));
			if(v1.SizeSq == 0)
				v1 = Vector.Cross(direction, new Vector(0,0,1));
			Vector v2 = (Vector.Cross(direction, new Vector(1,0,0)));
			if(v2.SizeSq == 0)
				v2 = Vector.Cross(direction, new Vector(0,0,1));
			
			v1.Normalize();
			v2.Normalize();
			
			Vector v1p = v1*deltaHor;
			Vector v2p = v2*deltaVer;
			
			Vector newV = (direction + v1p + v2p);
			newV.Normalize();
			newV*=sz;

			return newV;
		}
		
		public bool CanBeGrabbedByPlayer(SimPlayer player, float distFromPlayerToBallSq)
		{
			// Grabbing happens only during the Match state, on a free ball with no power-up, by an
			// idle player.
			if(GameSim.GameState!=BasicStates.InGame ||((MatchSimulator)GameSim).InGameState!=InGameStates.Match)
				return false;
			if(Owner!=null)
				return false;
			if(player.AnimAction.action!=PlayerAnimationActions.Idle)
				return false;
			if(CurrentPowerUp!=null)
				return false;
			float maxPossibleDistSq = GameSim.Config.ball.MaxGrabBallDist * GameSim.Config.ball.MaxGrabBallDist;
			// Beyond grab range the ball is grabbable only by a player moving to receive a pass,
			// when the ball is moving toward that player and the nearest point of its last-frame
			// path lies within range of the player and no farther than this frame's movement.
			if(distFromPlayerToBallSq > maxPossibleDistSq)
			{
				if(collider.Velocity.SizeSq>0.01f//the ball is moving and we can predict where it is going
					&& player.BotController.MovementType == MovementType.TowardPointForReceivingPass)
				{
					Vector toPlayer = player.Position - collider.PositionLastFrame;
					Vector movingDir = collider.Position - collider.PositionLastFrame;
					//we only compare potential projection if is coming and further than the current ball position.
					if(Vector.Dot(movingDir, toPlayer) > 0)
					{
						Vector projectPos = collider.PositionLastFrame + Vector.Project(toPlayer, movingDir);
						Vector playerToProject = projectPos - player.Position;
						Vector ballToProject = projectPos - collider.PositionLastFrame;
						if(playerToProject.SizeSq > maxPossibleDistSq || ballToProject.SizeSq > movingDir.SizeSq)//too far!
							return false;
					}
					else//ball is not coming
						return false;
				}
				else//ball dont moving direction or not moving directly to this player..
					return false;
			}
			// A receiver within 2 of its movement target skips the recent-release, speed and
			// height limits, so it can take fast or high passes.
			if(player.BotController.MovementType != MovementType.TowardPointForReceivingPass
				||Vector.DistanceSq(player.BotController.MovementTarget, player.Position)>(2*2))
			{//do the following checks if we are not really searching for the ball
				if(WasRecentlyReleased)
					return false;
				float maxBallSpeed = GameSim.Config.ball.MaxGrabBallSpeed;
				float ballSpeedSq = Velocity.ToVector2D().SizeSq;
				if(ballSpeedSq > maxBallSpeed * maxBallSpeed)
					return false;
				float height = BasePosition.y - player.BasePosition.y;
				if(height > GameSim.Config.ball.MaxGrabBallHeight)
					return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// TryUse decides; on success any old power-up is cleared first, which resets the collider,
		/// before the new one adjusts it and its duration starts the countdown.
		/// </summary>
		public bool TrySetPowerUp(PowerUp powerUp, SimPlayer executer)
		{
			if(powerUp.TryUse(executer))
			{
				if(CurrentPowerUp!=null)
					ClearCurrentPowerUp();
				CurrentPowerUp = powerUp;
				GameSim.Logger.Log("Special Movement Assigned: " + CurrentPowerUp.Type, SupressedLogConfigKey.PowerUps);
				CurrentPowerUp.AdjustUserCollider(Collider);
				CurrentPowerUpTimeLeft = CurrentPowerUp.Duration;
				return true;
			}
			GameSim.Logger.Log("Special Movement assignation cancelled!", SupressedLogConfigKey.PowerUps);
			return false;
		}
		
		/// <summary>
		/// CurrentPowerUpTimeLeft is left as is; Step ignores it while no power-up is set.
		/// </summary>
		public void ClearCurrentPowerUp()
		{
			if(CurrentPowerUp!=null)
			{
				GameSim.Logger.Log("current Special Movement Cleared!!!", SupressedLogConfigKey.PowerUps);
				CurrentPowerUp = null;
				SetDefaultColliderParams();
			}
		}
		
		/// <summary>
		/// Restores gravity, bounce and rolling deceleration from config and limits collisions to
		/// static blocks and triggers.
		/// </summary>
		private void SetDefaultColliderParams()
		{
			collider.AffectedByGravity = true;
			collider.OwnBounceFactor = GameSim.Config.ball.OwnBounceFactor;
			collider.CollidesWith = CollisionTestFlags.OnlyStaticBlocksAndTriggers;
			collider.OwnSlideFrictionDeaccel = GameSim.Config.ball.RollingDeaccel;
		}
		
		/// <summary>
		/// A removed owner loses the ball in a random direction, and the player is dropped from the
		/// history so it is no longer named there.
		/// </summary>
		public void OnPlayerRemoved(SimPlayer player)
		{
			if(Owner == player)
				GameSim.Ball.DoRandomDivert();
			for(int i = 0; i < lastOwners.Length; i++)
				if(lastOwners[i] == player)
					lastOwners[i] = null;
		}
	}
}
