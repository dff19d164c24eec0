using System;
using MelviNia.Maths;

namespace MelviNia.Physics
{
	/// <summary>
	/// Axis-aligned box, kept as a centre (Position) and half size so it follows Position.
	/// </summary>
	[Serializable]
	public class AABoxCollider : BaseCollider
	{
		private Vector halfSize;

		/// <summary>
		/// The two corners may come in any order on any axis.
		/// </summary>
		public AABoxCollider(Vector p1, Vector p2, bool _isStatic, ColliderMode _mode)
			: base(_isStatic, _mode)
		{
			type = ColliderType.AABox;
			halfSize = new Vector(Math.Abs(p2.x - p1.x), Math.Abs(p2.y - p1.y), Math.Abs(p2.z - p1.z)) * 0.5f;
			SetPosition((p1 + p2) * 0.5f);
		}

		public Vector MinPoint { get { return Position - halfSize; } }

		public Vector MaxPoint { get { return Position + halfSize; } }

		public override void GetAABB(out Vector min, out Vector max)
		{
			min = MinPoint;
			max = MaxPoint;
		}

		/// <summary>
		/// deltaMove is the other collider's movement towards this box.
		/// </summary>
		public override bool TestCollision(BaseCollider other, Vector deltaMove, out CollisionResults data)
		{
			switch (other.Type)
			{
				case ColliderType.Sphere:
					return CollisionTests.TestCollision((SphericalCollider)other, this, deltaMove, simulation.Logger, out data);
				case ColliderType.Cylinder:
					return CollisionTests.TestCollision((CylinderCollider)other, this, deltaMove, simulation.Logger, out data);
				case ColliderType.AABox:
					return CollisionTests.TestCollision((AABoxCollider)other, this, deltaMove, simulation.Logger, out data);
				default:
					return base.TestCollision(other, deltaMove, out data);
			}
		}

		/// <summary>
		/// The tests push their first collider out, so the push is negated to move this box instead.
		/// </summary>
		public override bool TestIntersection(BaseCollider other, out Vector deintersectVector)
		{
			bool result;
			switch (other.Type)
			{
				case ColliderType.Sphere:
					result = IntersectionTests.TestIntersection((SphericalCollider)other, this, simulation.Logger, out deintersectVector);
					break;
				case ColliderType.Cylinder:
					result = IntersectionTests.TestIntersection((CylinderCollider)other, this, simulation.Logger, out deintersectVector);
					break;
				case ColliderType.AABox:
					result = IntersectionTests.TestIntersection((AABoxCollider)other, this, simulation.Logger, out deintersectVector);
					break;
				default:
					return base.TestIntersection(other, out deintersectVector);
			}
			deintersectVector = -deintersectVector;
			return result;
		}
	}
}
