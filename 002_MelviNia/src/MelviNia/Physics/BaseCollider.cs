using System;
using MelviNia.Config;
using MelviNia.GameSimulation;
using MelviNia.Maths;

namespace MelviNia.Physics
{
	/// <summary>
	/// Base collider class for all colliders used in physics simulation
	/// </summary>
	[Serializable]
	public abstract class BaseCollider
	{
		public delegate void TouchedHandler(BaseCollider touchedCollider, BaseCollider touchingCollider);
		public delegate void BouncedHandler(CollisionResults collisionData);

		protected PhysicsSimulation simulation;

		private bool isStatic;

		private CollisionResponse responseType = CollisionResponse.Bounce;

		private float ownBounceFactor = 0.5f;
		private float otherBounceFactor = 1f;

		private float ownSlideFrictionDeaccel = 20f;
		private float otherSlideFrictionDeaccel = 0;

		protected ColliderType type;

		private bool affectedByGravity;
		

		private bool isAsleep;

		private ColliderMode mode;
		private CollisionTestFlags collisionFlags;
		private CollisionTestFlags collidesWith = CollisionTestFlags.All;

		/// <summary>
		/// float.MaxValue means no speed limit; squared in CalcDeltaMove it overflows to infinity,
		/// so that comparison still holds for any finite speed.
		/// </summary>
		private float maxSpeed = 3.4028234663852886E+38F;

		private Vector position = new Vector(0, 0, 0);
		private Vector velocity = new Vector(0, 0, 0);
		private Vector acceleration = new Vector(0, 0, 0);


		private Vector positionLastFrame = new Vector(0, 0, 0);

		private float minBounceNotifySpeed = 0.2f;
		
		private PositionConstrains positionConstrains;

		private bool wasTouchedThisFrame;
		private bool didBounceThisFrame;
		private CollisionResults lastBounceData;

		private SimObject data;

		public BaseCollider(bool _isStatic, ColliderMode _mode)
		{
			isStatic = _isStatic;
			mode = _mode;

			// Fixed at construction and never changed after: trigger mode wins over the static
			// flag.
			if (mode == ColliderMode.Trigger)
				collisionFlags = CollisionTestFlags.OnlyTriggers;
			else if (isStatic)
				collisionFlags = CollisionTestFlags.OnlyStaticBlocks;
			else
				collisionFlags = CollisionTestFlags.OnlyDynamicBlocks;
		}

		public abstract void GetAABB(out Vector min, out Vector max);

		public SimObject SimData
		{
			get { return data; }
			set { data = value; }
		}
				
		public PhysicsSimulation Simulation
		{
			get { return simulation; }
			set { simulation = value; }
		}

		public bool IsStatic
		{
			get { return isStatic; }
		}

		public event TouchedHandler Touched;
		public event BouncedHandler Bounced;
		
		public bool AffectedByGravity
		{
			get { return affectedByGravity; }
			set { affectedByGravity = value; }
		}

		public CollisionResponse ResponseType
		{
			get { return responseType; }
			set { responseType = value; }
		}

		public float OwnBounceFactor
		{
			get { return ownBounceFactor; }
			set { ownBounceFactor = value; }
		}

		public float OtherBounceFactor
		{
			get { return otherBounceFactor; }
			set { otherBounceFactor = value; }
		}

		public float OwnSlideFrictionDeaccel
		{
			get { return ownSlideFrictionDeaccel; }
			set { ownSlideFrictionDeaccel = value; }
		}

		public float OtherSlideFrictionDeaccel
		{
			get { return otherSlideFrictionDeaccel; }
			set { otherSlideFrictionDeaccel = value; }
		}

		public bool KeepSpeedAtSlideStart
		{
			get; set;
		}
		
	

		public bool IsAsleep
		{
			get { return isAsleep; }
			// Any change zeroes velocity; waking also pushes out of overlaps and touches
			// overlapped triggers, so simulation must be set first.
			set
			{
				if (value != isAsleep)
				{
					isAsleep = value;
					velocity = new Vector(0, 0, 0);
					if (!isAsleep)
					{
						ResolveIntersections();
						simulation.TouchIntersectedTriggers(this);
					}
				}
			}
		}

		public Vector Position
		{
			get { return position; }
			// While awake this zeroes velocity and resolves overlaps; while asleep it only stores
			// the constrained position.
			set
			{
				SetPosition(value);
				if (!isAsleep)
				{
					velocity = new Vector(0, 0, 0);
					
					ResolveIntersections();
					simulation.TouchIntersectedTriggers(this);
				}
			}
		}

		//position setter that doesnt change the bottom "float" level
		public virtual Vector BasePosition
		{
			get {
				Vector min=new Vector (), max=new Vector ();
				GetAABB (out min, out max);
				return new Vector (position.x, min.y, position.z);
			}
			// Keeps the gap between position and AABB bottom: position.y 2, min.y 1.5 gives offset
			// 0.5, so base y 10 yields Position.y 10.5.
			set {
				Vector min=new Vector (), max=new Vector ();
				GetAABB (out min, out max);
				float bottomOffset = position.y - min.y;
				Position = new Vector (value.x, value.y + bottomOffset, value.z);
			}
		}

		public Vector Velocity
		{
			get { return velocity; }
			// Near-zero vectors skip the clamp; writes to the field directly below bypass it.
			set
			{
				velocity = value;
				if(!velocity.IsAlmostZero)
					velocity.ClampSize(0, maxSpeed);
			}
		}

		public Vector Acceleration
		{
			get { return acceleration; }
			set { acceleration = value; }
		}

		public ColliderType Type
		{
			get { return type; }
		}

		public ColliderMode Mode
		{
			get { return mode; }
		}


		public CollisionTestFlags CollisionFlags
		{
			get { return collisionFlags; }
		}

		//which objects can this collider collide with
		public CollisionTestFlags CollidesWith
		{
			get { return collidesWith; }
			set { collidesWith = value;}
		}

		public float MinBounceNotifySpeed
		{
			get { return minBounceNotifySpeed; }
			set { minBounceNotifySpeed = value;}
		}


		public float MaxSpeed
		{
			get { return maxSpeed; }
			set
			{
				maxSpeed = value;
				if(!velocity.IsAlmostZero)
					velocity.ClampSize(0, maxSpeed);
			}
		}

		public PositionConstrains PositionConstrains
		{
			get { return positionConstrains; }
			set
			{
				positionConstrains = value;
				// Reapplies the constraints to the current position at once, without resolving
				// overlaps.
				SetPosition(position);
			}
		}

		public bool WasTouchedThisFrame
		{
			get { return wasTouchedThisFrame; }
		}

		public bool DidBounceThisFrame
		{
			get { return didBounceThisFrame; }
		}

		public CollisionResults LastBounceData
		{
			get { return lastBounceData; }
		}

		public Vector PositionLastFrame
		{
			get { return positionLastFrame; }
		}


		//updates colliders and their positions based on current velocity and acceleration.
		//with bouncing of static objects etc.
		public void Update(float deltaTime)
		{
			// Local copy, so gravity is added per frame and never accumulates in the acceleration
			// field.
			var curAccel = acceleration;

			if (affectedByGravity)
				curAccel += simulation.Gravity;

			//the simulated time
			float currentTime = deltaTime;

			
			
			var curDelta = CalcDeltaMove(velocity, curAccel, currentTime);
			didBounceThisFrame = false;
			wasTouchedThisFrame = false;

			// Captured before any sub-step moves the collider.
			positionLastFrame = position;


			//simulate movement
			CollisionResults data;
			bool didSlideAlready = false;
			float slidingSlowDownPerSec = 0;
			var currentResponse = responseType;
			//cap the iterations to stop crashes
			for (int i = 0; i < 4; ++i)
			{
				// Moves shorter than about 0.0032 skip the collision test and only integrate
				// velocity.
				if (curDelta.SizeSq > 0.00001f)
				{
					if (simulation.CheckMove(this, curDelta, out data))
					{
						//collision
						var moveVector = curDelta*data.movePct;
						var moveSize = moveVector.Size;
						// Stops 0.00001 short of the contact point, clamped so a tiny move never
						// reverses.
						moveSize = Math.Max(0, moveSize - 0.00001f);
						moveVector.Size = moveSize;

						OnTouched(data.collider);
						data.collider.OnTouched(this);

						simulation.TouchCollidedTriggers(this, moveVector);

						SetPosition(position + moveVector);
						
						// Time used scales with movePct: deltaTime 0.02 at movePct 0.25 uses 0.005
						// and leaves 0.015.
						var timeMoved = currentTime*data.movePct;
						currentTime -= timeMoved;
						Velocity = velocity + curAccel*timeMoved;

						if (currentResponse == CollisionResponse.Bounce)
						{
							var projectedVelocity = Vector.Project(velocity, data.normal);
							//change to slide response if clip is very small and the velocity is LOW ENOUGH
							if (projectedVelocity.SizeSq < 1 && velocity.SizeSq < 36)
							{
								currentResponse = CollisionResponse.Slide;
							}
						}

						switch (currentResponse)
						{
							case CollisionResponse.None:
								velocity = new Vector(0, 0, 0);
								curAccel = new Vector(0, 0, 0);

								break;
							case CollisionResponse.Bounce:
								// Speed scales by both factors (defaults 0.5 * 1 halve it), then
								// reflects about the normal.
								Velocity = velocity*(ownBounceFactor*data.collider.OtherBounceFactor);
								velocity.Reflect(data.normal);

								//Hardcoded number to avoid notifying for small bounces...
								if (!didBounceThisFrame && velocity.SizeSq > minBounceNotifySpeed*minBounceNotifySpeed)
								{
									//right at the moment of bouncing notify.
									OnBounced(data);

									didBounceThisFrame = true;
								}

								break;
							case CollisionResponse.Slide:
								var direction = curDelta;
								direction.Normalize();

								// Within roughly 8 degrees of head-on into the surface the
								// collider stops instead of sliding.
								if (Vector.Dot(data.normal, direction) > -0.99f)
								{
									//silly hack for top slide fall objects to move forward
									var newDirectionForward = curDelta + Vector.Project(-curDelta, data.normal);
									newDirectionForward.Normalize();

									float newSpeed;
									if(KeepSpeedAtSlideStart) newSpeed = velocity.Size;
									else newSpeed = Vector.Project(velocity, newDirectionForward).Size;

									slidingSlowDownPerSec = ownSlideFrictionDeaccel + data.collider.otherSlideFrictionDeaccel;
									
									//fix for losing too much speed at the first frame of each slide
									if(didSlideAlready)
										newSpeed = Math.Max(newSpeed - slidingSlowDownPerSec * timeMoved, 0);

									Velocity = newDirectionForward*newSpeed;

									// Limits acceleration to the slide direction so gravity no
									// longer pushes into the surface.
									curAccel = Vector.Project(curAccel, newDirectionForward);

									didSlideAlready = true;

								} else
								{
									//if we're facing directly towards the surface - just stop.
									velocity = new Vector(0, 0, 0);
									curAccel = new Vector(0, 0, 0);
								}

								break;
						}

						curDelta = CalcDeltaMove(velocity, curAccel, currentTime);
					} else
					{
						simulation.TouchCollidedTriggers(this, curDelta);

						SetPosition(position + curDelta);
						Velocity = velocity + curAccel*currentTime;

						//deaccel
						if (didSlideAlready)
						{
							float sizeNow = Velocity.Size;
							float newSize = Math.Max(sizeNow - slidingSlowDownPerSec * currentTime, 0);
							Velocity = (Velocity / sizeNow) * newSize;
						}
						
						currentTime = 0;

						curDelta = new Vector();
						break;
					}
				} else
				{
					Velocity = velocity + curAccel*currentTime;
					currentTime = 0;
					break;
				}
			}

			//handle extra cases
			//-------------
			//assume the final move was partial and recalculate what the velocity & acceleration would have to be for the full time to be spent
			if (currentTime > 0.00001f)
			{
				Velocity = velocity - (curDelta/currentTime);
			}
		}

		//Moves the collider up to the first blocking collider and touches the triggers on the way.
		//The velocity is NOT updated!!! so be careful while using it in conjunction with other collisions.
		//
		//return val:
		//true blocked, false normal move
		public bool Move(Vector deltaMove)
		{
			CollisionResults data;
			var movedBlocked = simulation.CheckMove(this, deltaMove, out data);
			if (movedBlocked)
			{
				simulation.TouchCollidedTriggers(this, deltaMove*data.movePct);
				SetPosition(position + deltaMove*data.movePct);
			} else
			{
				simulation.TouchCollidedTriggers(this, deltaMove);

				SetPosition(position + deltaMove);
			}

			return movedBlocked;
		}


		//calculates move taking max speed into consideration
		protected Vector CalcDeltaMove(Vector vel, Vector accel, float time)
		{
			// v = v0 + a*t
			// s = v0*t + 0.5f*a*t*t
			if ((vel + accel*time).SizeSq < maxSpeed*maxSpeed)
			{
				return vel*time + 0.5f*accel*time*time;
			} else
			{
				return vel*time;
			}
		}

		public virtual void OnTouched(BaseCollider touchingCollider)
		{
			if (Touched != null)
				Touched(this, touchingCollider);

			// Reset at the start of each Update; set after the handlers run.
			wasTouchedThisFrame = true;
		}

		protected void OnBounced(CollisionResults collisionData)
		{
			if (Bounced != null)
				Bounced(collisionData);

			// Not reset by Update, so it holds the latest bounce from any earlier frame.
			lastBounceData = collisionData;
		}

		protected virtual void ResolveIntersections()
		{
			if (isAsleep) return;
			if (mode == ColliderMode.Trigger) return;

			//fix already intersected positions
			Vector deintersectMove;
			bool didIntersect=false;
			bool didResolveIntersection=true;
			var totalMove=new Vector ();
			// Up to four push-out steps; still intersecting after the fourth only logs a warning.
			// Velocity is left unchanged.
			for (int i=0; i<4; ++i) {
				deintersectMove = new Vector ();
				if (simulation.CheckIntersection (this, out deintersectMove)) {
					SetPosition (position + deintersectMove);
					totalMove += deintersectMove;
					didResolveIntersection = false;
					didIntersect = true;
				}
				else
					{
					didResolveIntersection=true;
					break;
				}
			}
			if (!didResolveIntersection) {
				simulation.Logger.Log("Warning: intersection not resolved for "+this+". Moving "+totalMove, SupressedLogConfigKey.Physics);
			}
			else if (didIntersect) simulation.Logger.Log("Intersection detected for "+this+". Moving "+totalMove, SupressedLogConfigKey.Physics);
		}

		/// <summary>
		/// All position writes go through here so constraints always apply.
		/// </summary>
		protected void SetPosition(Vector newPosition)
		{
			if (positionConstrains != null)
			{
				position = positionConstrains.GetConstrainedPosition(newPosition);
			} else
			{
				position = newPosition;
			}
		}
		
		/// <summary>
		/// Default logs and reports no collision with empty results; derived types must override
		/// for each pairing.
		/// </summary>
		public virtual bool TestCollision(BaseCollider other, Vector deltaMove, out CollisionResults data)
		{
			//default behaviour, has to be overridden in derived caseses
			simulation.Logger.Log("Warning: Collision test between "+type+" and "+other.Type+" is not implemented yet.");
			data = new CollisionResults();

			return false;
		}

		//NO DELTA MOVE: detects if the collider is already intersecting another.
		//this is very important for various reasons e.g. clipping fixes.
		public virtual bool TestIntersection(BaseCollider other, out Vector deintersectVector)
		{
			deintersectVector = new Vector();

			//default behaviour, has to be overridden in derived caseses
			simulation.Logger.Log("Warning: Intersection test between "+type+" and "+other.Type+" is not implemented yet.");

			return false;
		}

	}
}
