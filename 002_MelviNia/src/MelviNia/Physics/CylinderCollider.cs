/*
 * A vertical cylinder collider that stores half its height and centres its bounds on Position. It
 * sends collision sweeps and de-intersection queries to CollisionTests and IntersectionTests based
 * on the other collider's type, reordering the arguments and adjusting signs where those helpers
 * expect a different order.
 */
using System;
using MelviNia.Maths;

namespace MelviNia.Physics
{
	[Serializable]
	public class CylinderCollider : BaseCollider
	{
		/// <summary>
		/// Only half the height is stored; Height doubles it on read and halves it on write.
		/// </summary>
		float halfHeight;
		float radius;

		public CylinderCollider( float _height, float _radius, bool _isStatic, ColliderMode _mode )
			: base( _isStatic, _mode )
		{
			type = ColliderType.Cylinder;

			this.Height = _height;
			this.Radius = _radius;
		}

		public float Height
		{
			get { return halfHeight * 2.0f; }
			set { halfHeight = value / 2.0f; }
		}

		public float Radius
		{
			get { return radius; }
			set { radius = value; }
		}

		/// <summary>
		/// Position is the centre, so lowering it by half the height gives the centre of the bottom
		/// cap.
		/// </summary>
		public override Vector BasePosition
		{
			get
			{
				Vector ret = Position;
				ret.y -= halfHeight;
				return ret;
			}
		}

		public override void GetAABB( out Vector min, out Vector max )
		{
			Vector halfDelta = new Vector( radius, halfHeight, radius );
			min = Position - halfDelta;
			max = Position + halfDelta;
		}

		/// <summary>
		/// For box and cylinder partners this cylinder goes first with deltaMove negated; for a
		/// sphere the sphere goes first and deltaMove is passed unchanged.
		/// </summary>
		public override bool TestCollision( BaseCollider other, Vector deltaMove, out CollisionResults data )
		{
			switch ( other.Type )
			{
				case ColliderType.AABox:
					return CollisionTests.TestCollision( this, (AABoxCollider)other, -deltaMove, simulation.Logger, out data );
				case ColliderType.Cylinder:
					return CollisionTests.TestCollision( this, (CylinderCollider)other, -deltaMove, simulation.Logger, out data );
				case ColliderType.Sphere:
					return CollisionTests.TestCollision( (SphericalCollider)other, this, deltaMove, simulation.Logger, out data );
				default:
					return base.TestCollision( other, deltaMove, out data );
			}
		}

		public override bool TestIntersection( BaseCollider other, out Vector deintersectVector )
		{
			switch ( other.Type )
			{
				case ColliderType.AABox:
					return IntersectionTests.TestIntersection( this, (AABoxCollider)other, simulation.Logger, out deintersectVector );
				case ColliderType.Cylinder:
					return IntersectionTests.TestIntersection( this, (CylinderCollider)other, simulation.Logger, out deintersectVector );
				case ColliderType.Sphere:
					bool result = IntersectionTests.TestIntersection( (SphericalCollider)other, this, simulation.Logger, out deintersectVector );
					// The helper was called with the sphere first, so its vector is negated to
					// express it for this cylinder's argument order.
					deintersectVector = deintersectVector * -1.0f;
					return result;
				default:
					return base.TestIntersection( other, out deintersectVector );
			}
		}
	}
}
