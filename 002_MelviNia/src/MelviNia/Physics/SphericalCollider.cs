/*
 * Sphere collider centred on Position, used by the physics simulation's move, overlap and trigger
 * queries. GetAABB returns the cube that bounds the sphere. TestCollision and TestIntersection
 * dispatch on the other collider's type to CollisionTests and IntersectionTests, always passing
 * this sphere first, and fall back to the base class for any other type. Unlike AABoxCollider,
 * this class returns the intersection push unchanged, because the sphere is already the first
 * argument the tests push out.
 */
using System;
using MelviNia.Maths;

namespace MelviNia.Physics
{
	[Serializable]
	public class SphericalCollider : BaseCollider
	{
		public SphericalCollider(float _radius, bool _isStatic, ColliderMode _mode)
			: base(_isStatic, _mode)
		{
			type = ColliderType.Sphere;
			Radius = _radius;
		}

		public float Radius { get; set; }

		public override void GetAABB(out Vector min, out Vector max)
		{
			// Example: radius 0.5 at (1, 0, 2) gives min (0.5, -0.5, 1.5) and max (1.5, 0.5, 2.5).
			Vector halfDelta = new Vector(Radius, Radius, Radius);
			min = Position - halfDelta;
			max = Position + halfDelta;
		}

		/// <summary>
		/// deltaMove is the other collider's movement towards this sphere, so the sphere moves by -deltaMove in the tests.
		/// </summary>
		public override bool TestCollision(BaseCollider other, Vector deltaMove, out CollisionResults data)
		{
			switch (other.Type)
			{
				case ColliderType.AABox:
					return CollisionTests.TestCollision(this, (AABoxCollider)other, -deltaMove, simulation.Logger, out data);
				case ColliderType.Cylinder:
					return CollisionTests.TestCollision(this, (CylinderCollider)other, -deltaMove, simulation.Logger, out data);
				case ColliderType.Sphere:
					return CollisionTests.TestCollision(this, (SphericalCollider)other, -deltaMove, simulation.Logger, out data);
				default:
					return base.TestCollision(other, deltaMove, out data);
			}
		}

		public override bool TestIntersection(BaseCollider other, out Vector deintersectVector)
		{
			switch (other.Type)
			{
				case ColliderType.AABox:
					return IntersectionTests.TestIntersection(this, (AABoxCollider)other, simulation.Logger, out deintersectVector);
				case ColliderType.Cylinder:
					return IntersectionTests.TestIntersection(this, (CylinderCollider)other, simulation.Logger, out deintersectVector);
				case ColliderType.Sphere:
					return IntersectionTests.TestIntersection(this, (SphericalCollider)other, simulation.Logger, out deintersectVector);
				default:
					return base.TestIntersection(other, out deintersectVector);
			}
		}
	}
}
