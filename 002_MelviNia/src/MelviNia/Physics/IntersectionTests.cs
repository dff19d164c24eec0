/*
 * Tests whether two overlapping colliders intersect and, if they do, returns the single-axis push
 * that separates them. Sphere-box and cylinder-box do a real overlap test first, then derive the
 * push from the two AABBs through GetShorterDeintersectionVector. The other pairs only log a
 * warning and report no intersection with a zero vector.
 */
using System;
using MelviNia.Config;
using MelviNia.Maths;
using MelviNia.Utils;

namespace MelviNia.Physics
{
	/// <summary>
	/// De-intersection tests. Returns the de-intersection vector (the shortest vector out of the second collider).
	/// Static collider goes first, dynamic collider goes second. De-intersection vector will point from first to second collider.
	/// </summary>
	static class IntersectionTests
	{

		/// <summary>
		/// The overlap test uses the sphere's true shape, but the push is computed from its AABB.
		/// </summary>
		public static bool TestIntersection( SphericalCollider sphere, AABoxCollider box, ILogger logger, out Vector deintersectVector )
		{
			deintersectVector = new Vector();

			// Clamping the centre into the box on each axis gives the box point nearest to it; a
			// centre inside the box maps to itself, with distance zero.
			Vector boxClosestPointToSphere = new Vector { x = SimpleMath.Clamp( sphere.Position.x, box.MinPoint.x, box.MaxPoint.x ), y = SimpleMath.Clamp( sphere.Position.y, box.MinPoint.y, box.MaxPoint.y ), z = SimpleMath.Clamp( sphere.Position.z, box.MinPoint.z, box.MaxPoint.z ) };

			// A point at exactly the radius is treated as touching, not intersecting.
			if ( ( boxClosestPointToSphere - sphere.Position ).SizeSq < sphere.Radius * sphere.Radius )
			{
				Vector minPointSphere, maxPointSphere;
				sphere.GetAABB( out minPointSphere, out maxPointSphere );
				deintersectVector = GetShorterDeintersectionVector( box.MinPoint, box.MaxPoint, minPointSphere, maxPointSphere );
				return true;
			}

			return false;
		}

		public static bool TestIntersection( SphericalCollider sphere1, SphericalCollider sphere2, ILogger logger, out Vector deintersectVector )
		{
			deintersectVector = new Vector();
			logger.Log( "Warning: Intersection test between two spheres not implemented yet.", SupressedLogConfigKey.Physics );
			return false;
		}

		public static bool TestIntersection( SphericalCollider sphere, CylinderCollider cylinder, ILogger logger, out Vector deintersectVector )
		{
			deintersectVector = new Vector();
			logger.Log( "Warning: Intersection test between spheres and cylinder not implemented yet.", SupressedLogConfigKey.Physics );
			return false;
		}

		/// <summary>
		/// Reports an intersection only if the cylinder's circular footprint overlaps the box's
		/// horizontal rectangle and their vertical ranges overlap.
		/// </summary>
		public static bool TestIntersection( CylinderCollider cylinder, AABoxCollider box, ILogger logger, out Vector deintersectVector )
		{
			deintersectVector = new Vector();

			Vector cylinderMin, cylinderMax;
			cylinder.GetAABB( out cylinderMin, out cylinderMax );

			Vector boxMin, boxMax;
			box.GetAABB( out boxMin, out boxMax );

			Rect boxRectXZ = new Rect( boxMin.ToVector2D(), boxMax.ToVector2D() );
			bool xzInt = boxRectXZ.TestCircleIntersection( cylinder.Position.ToVector2D(), cylinder.Radius );
			if ( !xzInt )
				return false;

			// Vertical ranges that only touch at an edge still count as overlapping here.
			if ( cylinderMax.y < boxMin.y || cylinderMin.y > boxMax.y )
				return false;

			deintersectVector = GetShorterDeintersectionVector( boxMin, boxMax, cylinderMin, cylinderMax );
			return true;
		}

		public static bool TestIntersection( CylinderCollider cylinder1, CylinderCollider cylinder2, ILogger logger, out Vector deintersectVector )
		{
			deintersectVector = new Vector();
			logger.Log( "Warning: Intersection test between two cylinders not implemented yet.", SupressedLogConfigKey.Physics );
			return false;
		}

		public static bool TestIntersection( AABoxCollider box1, AABoxCollider box2, ILogger logger, out Vector deintersectVector )
		{
			deintersectVector = new Vector();
			logger.Log( "Warning: Intersection test between two boxes not implemented yet.", SupressedLogConfigKey.Physics );
			return false;
		}

		/// <summary>
		/// Each of the six values is how far the dynamic box must move along one axis to clear one
		/// face. While the boxes overlap all six are negative, so the largest is the smallest push.
		/// Example: static x [0,10], dynamic x [8,12] gives Min.x = -12 and Max.x = -2; if -2 is
		/// the largest, the result is (2,0,0).
		/// </summary>
		static Vector GetShorterDeintersectionVector( Vector staticBoxMin, Vector staticBoxMax, Vector dynBoxMin, Vector dynBoxMax )
		{
			Vector deintersectVectorMin = staticBoxMin - dynBoxMax;
			Vector deintersectVectorMax = dynBoxMin - staticBoxMax;

			Vector result;

			float maxValue = deintersectVectorMin.x;
			maxValue = Math.Max( maxValue, deintersectVectorMin.y );
			maxValue = Math.Max( maxValue, deintersectVectorMin.z );

			maxValue = Math.Max( maxValue, deintersectVectorMax.x );
			maxValue = Math.Max( maxValue, deintersectVectorMax.y );
			maxValue = Math.Max( maxValue, deintersectVectorMax.z );

			// Ties go to the first match in this order, and a Min winner yields a push toward the
			// negative axis, a Max winner a push toward the positive axis.
			if ( maxValue == deintersectVectorMin.x )
				result = new Vector( maxValue, 0.0f, 0.0f );
			else if ( maxValue == deintersectVectorMin.y )
				result = new Vector( 0.0f, maxValue, 0.0f );
			else if ( maxValue == deintersectVectorMin.z )
				result = new Vector( 0.0f, 0.0f, maxValue );
			else if ( maxValue == deintersectVectorMax.x )
				result = new Vector( -maxValue, 0.0f, 0.0f );
			else if ( maxValue == deintersectVectorMax.y )
				result = new Vector( 0.0f, -maxValue, 0.0f );
			else
				result = new Vector( 0.0f, 0.0f, -maxValue );

			return result;
		}
	}
}
