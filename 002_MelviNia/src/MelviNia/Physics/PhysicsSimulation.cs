using System.Collections.Generic;
using MelviNia.Maths;
using MelviNia.Utils;

namespace MelviNia.Physics
{
	/// <summary>
	/// Holds the colliders and answers the move, intersection and trigger queries they make.
	/// Two colliders interact only when each one's CollidesWith covers the other's flags.
	/// </summary>
	public class PhysicsSimulation
	{
		private List<BaseCollider> colliders = new List<BaseCollider>();

		public PhysicsSimulation(ILogger logger)
		{
			Logger = logger;
		}

		public ILogger Logger { get; private set; }

		public Vector Gravity { get; set; }

		public IEnumerable<BaseCollider> Colliders { get { return colliders; } }

		public void AddCollider(BaseCollider collider)
		{
			collider.Simulation = this;
			colliders.Add(collider);
		}

		public void RemoveCollider(BaseCollider collider)
		{
			colliders.Remove(collider);
		}

		/// <summary>
		/// Moves every awake dynamic block.
		/// </summary>
		public void Update(float deltaTime)
		{
			foreach (BaseCollider collider in colliders.ToArray())
			{
				if (!collider.IsStatic && !collider.IsAsleep && collider.Mode == ColliderMode.Block)
					collider.Update(deltaTime);
			}
		}

		/// <summary>
		/// Finds the earliest blocking collider hit by mover along deltaMove.
		/// </summary>
		public bool CheckMove(BaseCollider mover, Vector deltaMove, out CollisionResults data)
		{
			data = new CollisionResults();
			data.movePct = 1;
			bool blocked = false;
			foreach (BaseCollider other in colliders)
			{
				if (other.Mode == ColliderMode.Trigger || !Interact(mover, other))
					continue;

				CollisionResults hit;
				if (other.TestCollision(mover, deltaMove, out hit) && (!blocked || hit.movePct < data.movePct))
				{
					data = hit;
					data.collider = other;
					blocked = true;
				}
			}
			return blocked;
		}

		/// <summary>
		/// Gives the push that takes collider out of the first block it overlaps. Static colliders are never pushed.
		/// </summary>
		public bool CheckIntersection(BaseCollider collider, out Vector deintersectVector)
		{
			deintersectVector = new Vector();
			if (collider.IsStatic)
				return false;

			foreach (BaseCollider other in colliders)
			{
				if (other.Mode != ColliderMode.Trigger && Interact(collider, other) && collider.TestIntersection(other, out deintersectVector))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Touches the triggers collider overlaps now (or, for a trigger, the bodies overlapping it).
		/// collider itself may be asleep: a carried ball is passed here by hand.
		/// </summary>
		public void TouchIntersectedTriggers(BaseCollider collider)
		{
			foreach (BaseCollider other in colliders.ToArray())
			{
				BaseCollider trigger, body;
				if (!GetTriggerPair(collider, other, out trigger, out body))
					continue;

				Vector push;
				if (body.TestIntersection(trigger, out push))
					trigger.OnTouched(body);
			}
		}

		/// <summary>
		/// Touches the triggers that collider enters while moving by deltaMove.
		/// </summary>
		public void TouchCollidedTriggers(BaseCollider collider, Vector deltaMove)
		{
			if (collider.Mode == ColliderMode.Trigger)
				return;

			foreach (BaseCollider other in colliders.ToArray())
			{
				BaseCollider trigger, body;
				if (!GetTriggerPair(collider, other, out trigger, out body))
					continue;

				CollisionResults hit;
				if (trigger.TestCollision(body, deltaMove, out hit))
					trigger.OnTouched(body);
			}
		}

		private bool GetTriggerPair(BaseCollider collider, BaseCollider other, out BaseCollider trigger, out BaseCollider body)
		{
			bool colliderIsTrigger = collider.Mode == ColliderMode.Trigger;
			trigger = colliderIsTrigger ? collider : other;
			body = colliderIsTrigger ? other : collider;
			return (other.Mode == ColliderMode.Trigger) != colliderIsTrigger && !body.IsStatic && Interact(collider, other);
		}

		/// <summary>
		/// other must be awake; the caller's own collider is not checked.
		/// </summary>
		private static bool Interact(BaseCollider collider, BaseCollider other)
		{
			return collider != other && !other.IsAsleep
				&& (collider.CollidesWith & other.CollisionFlags) != 0 && (other.CollidesWith & collider.CollisionFlags) != 0;
		}
	}
}
