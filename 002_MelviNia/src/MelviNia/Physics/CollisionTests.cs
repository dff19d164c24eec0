/*
 * Sweeps one moving collider against another and reports how far along deltaMove it can travel
 * before contact, as movePct in the 0..1 range, plus a surface normal. Box targets are handled
 * with a slab test on each axis: the time the mover's leading AABB face reaches the facing box
 * face, then a 2D overlap check of the mover's cross-section at that time. Cylinder targets use a
 * 2D ray-versus-circle sweep followed by a vertical overlap check. Each axis check only accepts a
 * time no later than the best found so far, so the earliest contact wins. The sphere-sphere and
 * box-box pairs only log and report no contact.
 */
using System;
using MelviNia.Config;
using MelviNia.Maths;
using MelviNia.Utils;

namespace MelviNia.Physics
{
	/// <summary>
	/// Main collision tests. Returns the parameterized movement to the point of collision [0.0 - 1.0]. Possible collision normal and DebugShape provided.
	/// If no collision, parameter for movement is 1.0f for deltaMove.
	/// Second collider position should be provided in the static frame, deltaMove expresses the movement of the first object towards the second object.
	/// </summary>
	static class CollisionTests
	{
		/// <summary>
		/// The sphere is approximated by its AABB for timing and by a square of side twice Radius
		/// for the cross-section check, so contacts are face-aligned and the normal is always one
		/// of the six axis directions.
		/// </summary>
		public static bool TestCollision( SphericalCollider sphere, AABoxCollider box, Vector deltaMove, ILogger logger, out CollisionResults data )
		{
			Vector sphereMin, sphereMax;
			// The AABB faces are the leading faces whose crossing times are computed below.
			sphere.GetAABB( out sphereMin, out sphereMax );

			bool collided = false;
			data = new CollisionResults();
			data.normal = new Vector( 0.0f, 0.0f, 0.0f );
			// movePct starts at the full move and is lowered by each accepted hit, which is what
			// lets the later axis checks reject contacts that happen after an earlier one.
			data.movePct = 1.0f;

			float param;
			// The box's projections onto the planes perpendicular to x, y and z; each one is the
			// footprint the mover must overlap when it reaches the matching face.
			Rect boxRectYZ = new Rect( new Vector2D( box.MinPoint.y, box.MinPoint.z ), new Vector2D( box.MaxPoint.y, box.MaxPoint.z ) );
			Rect boxRectXZ = new Rect( new Vector2D( box.MinPoint.x, box.MinPoint.z ), new Vector2D( box.MaxPoint.x, box.MaxPoint.z ) );
			Rect boxRectXY = new Rect( new Vector2D( box.MinPoint.x, box.MinPoint.y ), new Vector2D( box.MaxPoint.x, box.MaxPoint.y ) );

			// Moving toward -x can only hit the box's max-x face. Example: sphereMin.x = 5,
			// box.MaxPoint.x = 3, deltaMove.x = -4 gives param = (3 - 5) / -4 = 0.5.
			if ( deltaMove.x < 0.0f )
			{
				param = ( box.MaxPoint.x - sphereMin.x ) / deltaMove.x;
				// A negative param means the leading face is already past the box face, so it is
				// skipped; a param above movePct is later than a contact already accepted.
				if ( param >= 0.0f && param <= data.movePct )
				{
					// Takes the leading-face x with the centre's y and z and advances it to the
					// contact time; only the y and z of the result are used below.
					Vector newSphereMin = new Vector( sphereMin.x, sphere.Position.y, sphere.Position.z ) + deltaMove * param;
					Vector2D newSphereMin2D = new Vector2D( newSphereMin.y, newSphereMin.z );

					// Square of half-size Radius around the contact point encloses the sphere's
					// cross-section in the YZ plane.
					Vector2D newMinBoxPoint = new Vector2D( newSphereMin2D.x - sphere.Radius, newSphereMin2D.y - sphere.Radius );
					Vector2D newMaxBoxPoint = new Vector2D( newSphereMin2D.x + sphere.Radius, newSphereMin2D.y + sphere.Radius );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectYZ, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						// The normal points out of the hit face, against the direction of travel.
						data.normal = new Vector( 1.0f, 0.0f, 0.0f );
						collided = true;
					}
				}
			}

			// Mirror of the -x case: moving toward +x meets the box's min-x face with the sphere's
			// max-x face, and the normal points to -x.
			if ( deltaMove.x > 0.0f )
			{
				param = ( box.MinPoint.x - sphereMax.x ) / deltaMove.x;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newSphereMax = new Vector( sphereMax.x, sphere.Position.y, sphere.Position.z ) + deltaMove * param;
					Vector2D newSphereMax2D = new Vector2D( newSphereMax.y, newSphereMax.z );

					Vector2D newMinBoxPoint = new Vector2D( newSphereMax2D.x - sphere.Radius, newSphereMax2D.y - sphere.Radius );
					Vector2D newMaxBoxPoint = new Vector2D( newSphereMax2D.x + sphere.Radius, newSphereMax2D.y + sphere.Radius );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectYZ, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( -1.0f, 0.0f, 0.0f );
						collided = true;
					}
				}
			}

			// Same slab test on y; the cross-section is checked in the XZ plane and a hit on the
			// top face gives an upward normal.
			if ( deltaMove.y < 0.0f )
			{
				param = ( box.MaxPoint.y - sphereMin.y ) / deltaMove.y;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newSphereMin = new Vector( sphere.Position.x, sphereMin.y, sphere.Position.z ) + deltaMove * param;
					Vector2D newSphereMin2D = new Vector2D( newSphereMin.x, newSphereMin.z );

					Vector2D newMinBoxPoint = new Vector2D( newSphereMin2D.x - sphere.Radius, newSphereMin2D.y - sphere.Radius );
					Vector2D newMaxBoxPoint = new Vector2D( newSphereMin2D.x + sphere.Radius, newSphereMin2D.y + sphere.Radius );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectXZ, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, 1.0f, 0.0f );
						collided = true;
					}
				}
			}

			// Moving up meets the box's underside, so the normal points down.
			if ( deltaMove.y > 0.0f )
			{
				param = ( box.MinPoint.y - sphereMax.y ) / deltaMove.y;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newSphereMax = new Vector( sphere.Position.x, sphereMax.y, sphere.Position.z ) + deltaMove * param;
					Vector2D newSphereMax2D = new Vector2D( newSphereMax.x, newSphereMax.z );

					Vector2D newMinBoxPoint = new Vector2D( newSphereMax2D.x - sphere.Radius, newSphereMax2D.y - sphere.Radius );
					Vector2D newMaxBoxPoint = new Vector2D( newSphereMax2D.x + sphere.Radius, newSphereMax2D.y + sphere.Radius );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectXZ, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, -1.0f, 0.0f );
						collided = true;
					}
				}
			}

			// Same slab test on z, with the cross-section checked in the XY plane.
			if ( deltaMove.z < 0.0f )
			{
				param = ( box.MaxPoint.z - sphereMin.z ) / deltaMove.z;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newSphereMin = new Vector( sphere.Position.x, sphere.Position.y, sphereMin.z ) + deltaMove * param;
					Vector2D newSphereMin2D = new Vector2D( newSphereMin.x, newSphereMin.y );

					Vector2D newMinBoxPoint = new Vector2D( newSphereMin2D.x - sphere.Radius, newSphereMin2D.y - sphere.Radius );
					Vector2D newMaxBoxPoint = new Vector2D( newSphereMin2D.x + sphere.Radius, newSphereMin2D.y + sphere.Radius );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectXY, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, 0.0f, 1.0f );
						collided = true;
					}
				}
			}

			// Moving toward +z meets the min-z face with the sphere's max-z face; the normal
			// points to -z.
			if ( deltaMove.z > 0.0f )
			{
				param = ( box.MinPoint.z - sphereMax.z ) / deltaMove.z;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newSphereMin = new Vector( sphere.Position.x, sphere.Position.y, sphereMax.z ) + deltaMove * param;
					Vector2D newSphereMin2D = new Vector2D( newSphereMin.x, newSphereMin.y );

					Vector2D newMinBoxPoint = new Vector2D( newSphereMin2D.x - sphere.Radius, newSphereMin2D.y - sphere.Radius );
					Vector2D newMaxBoxPoint = new Vector2D( newSphereMin2D.x + sphere.Radius, newSphereMin2D.y + sphere.Radius );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectXY, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, 0.0f, -1.0f );
						collided = true;
					}
				}
			}

			// True if any axis accepted a hit; data then holds the earliest one, otherwise movePct
			// stays 1 and the normal stays zero.
			return collided;
		}

		/// <summary>
		/// Logs a warning and returns no contact with the full move allowed.
		/// </summary>
		public static bool TestCollision( SphericalCollider sphere1, SphericalCollider sphere2, Vector deltaMove, ILogger logger, out CollisionResults data )
		{
			logger.Log( "Warning: Collision test between two spheres not implemented yet.", SupressedLogConfigKey.Physics );

			data = new CollisionResults();
			data.normal = new Vector( 0.0f, 0.0f, 0.0f );
			data.movePct = 1.0f;
			return false;
		}

		/// <summary>
		/// First sweeps the horizontal motion against the cylinder's side, then handles landing on
		/// the cylinder's cap when moving down; the cap result replaces the side result only if it
		/// happens no later.
		/// </summary>
		public static bool TestCollision( SphericalCollider sphere, CylinderCollider cylinder, Vector deltaMove, ILogger logger, out CollisionResults data )
		{
			bool collided = false;
			data = new CollisionResults();
			data.normal = new Vector( 0.0f, 0.0f, 0.0f );
			data.movePct = 1.0f;

			// A zero horizontal move also fails this test, so a purely vertical move skips the
			// side sweep.
			if ( Vector2D.Dot( deltaMove.ToVector2D(), ( cylinder.Position - sphere.Position ).ToVector2D() ) > 0.0f ) // cylinder lies ahead in the direction of movement - otherwise they can't collide
			{
				Vector2D circleCenter = cylinder.Position.ToVector2D();
				// Growing the circle by the sphere's radius lets the sphere's centre be swept as a
				// point ray.
				float combinedRadius = sphere.Radius + cylinder.Radius;
				Vector2D rayStart = sphere.Position.ToVector2D();
				Vector2D rayEnd = rayStart + deltaMove.ToVector2D();

				Vector2D normal = new Vector2D();
				float param = 0.0f;
				// On a hit, param is the fraction of deltaMove at which the centre reaches the
				// grown circle.
				if ( RayCircleCollision( circleCenter, combinedRadius, rayStart, rayEnd, logger, ref param, ref normal ) )
				{
					// Vertical gap between centres at contact time. Example: cylinder y = 2,
					// Height = 4, sphere Radius = 0.5 gives a limit of 2.5, so a sphere centre at
					// y = 4.2 counts as touching and one at y = 4.6 does not.
					float halfHeightsSum = Math.Abs( cylinder.Position.y - ( sphere.Position.y + deltaMove.y * param ) );
					if ( halfHeightsSum < sphere.Radius + cylinder.Height * 0.5f ) // we have collision, but wait! Is the circle layed between the sphere center and the cylinder height? If true - collision detected!
					{
						data.movePct = param;
						// The 2D normal's components are written back into x and z, giving a
						// horizontal normal.
						data.normal = new Vector( normal.x, 0.0f, normal.y );
						collided = true;
					}
				}
			}

			// Downward motion: checks the sphere's lowest point against the plane half a height
			// above the cylinder's Position.
			if ( deltaMove.y < 0.0f )
			{
				Vector sphereMin, sphereMax;
				sphere.GetAABB( out sphereMin, out sphereMax );

				// cylinderBottom sits at Position.y plus half the height, the cap that a sphere
				// coming down from above reaches.
				Vector cylinderBottom = new Vector( cylinder.Position.x, cylinder.Position.y + cylinder.Height * 0.5f, cylinder.Position.z );
				// Fraction of deltaMove at which the sphere's lowest point reaches that plane; it
				// is negative if the point is already below it.
				float param = ( cylinderBottom.y - sphereMin.y ) / deltaMove.y;

				// A side hit from the first stage lowers movePct, so this cap contact must come no
				// later to replace it.
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newSphereMin = new Vector( sphere.Position.x, sphereMin.y, sphere.Position.z ) + deltaMove * param;

					float ySphereSliceRadius;
					// Remaining downward travel after contact; it decides how wide a slice of the
					// sphere could still reach the cap.
					float yValueAlign = Math.Abs( deltaMove.y * ( 1.0f - param ) );
					if ( yValueAlign > sphere.Radius ) // here we're aligning onto the bounding box
						ySphereSliceRadius = sphere.Radius;
					else
					{
						float remaining = sphere.Radius - yValueAlign;
						// Radius of the sphere's horizontal slice at height yValueAlign above its
						// lowest point. Example: Radius = 1, yValueAlign = 0.5 gives remaining =
						// 0.5 and a slice radius of sqrt(1 - 0.25) ≈ 0.87.
						ySphereSliceRadius = (float)Math.Sqrt( sphere.Radius * sphere.Radius - remaining * remaining );
					}

					// Compared squared to avoid a square root: the contact counts when the
					// horizontal offset is within the slice radius plus the cylinder radius.
					float distSq = ( cylinderBottom - newSphereMin ).Size2DSq;
					float margin = ( ySphereSliceRadius + cylinder.Radius ) * ( ySphereSliceRadius + cylinder.Radius );

					if ( distSq <= margin )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, 1.0f, 0.0f );
						collided = true;
					}
				}
			}

			return collided;
		}

		/// <summary>
		/// Same per-axis slab sweep as the sphere-box test, using the cylinder's AABB. Side faces
		/// are checked with a rectangle of Radius by half the height, and top and bottom faces with
		/// the circular footprint against the box rectangle.
		/// </summary>
		public static bool TestCollision( CylinderCollider cylinder, AABoxCollider box, Vector deltaMove, ILogger logger, out CollisionResults data )
		{
			bool collided = false;
			data = new CollisionResults();
			data.normal = new Vector( 0.0f, 0.0f, 0.0f );
			data.movePct = 1.0f;

			float param;
			Vector cylinderAABBMin = new Vector(), cylinderAABBMax = new Vector();
			cylinder.GetAABB( out cylinderAABBMin, out cylinderAABBMax );

			// Components are stored as (z, y), so the rectangles built for the x-axis checks below
			// must use the same order.
			Rect boxRectZY = new Rect( new Vector2D( box.MinPoint.z, box.MinPoint.y ), new Vector2D( box.MaxPoint.z, box.MaxPoint.y ) );
			Rect boxRectXZ = new Rect( new Vector2D( box.MinPoint.x, box.MinPoint.z ), new Vector2D( box.MaxPoint.x, box.MaxPoint.z ) );
			Rect boxRectXY = new Rect( new Vector2D( box.MinPoint.x, box.MinPoint.y ), new Vector2D( box.MaxPoint.x, box.MaxPoint.y ) );

			// Half the height is the vertical half-extent of the cylinder's rectangle when it hits
			// a side face.
			float halfHeight = cylinder.Height * 0.5f;

			if ( deltaMove.x < 0.0f )
			{
				param = ( box.MaxPoint.x - cylinderAABBMin.x ) / deltaMove.x;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newCylinderMin = new Vector( cylinderAABBMin.x, cylinder.Position.y, cylinder.Position.z ) + deltaMove * param;
					// Built as (z, y) to line up with boxRectZY; building it as (y, z) would test
					// the wrong extents.
					Vector2D newCylinderMin2D = new Vector2D( newCylinderMin.z, newCylinderMin.y );

					Vector2D newMinBoxPoint = new Vector2D( newCylinderMin2D.x - cylinder.Radius, newCylinderMin2D.y - halfHeight );
					Vector2D newMaxBoxPoint = new Vector2D( newCylinderMin2D.x + cylinder.Radius, newCylinderMin2D.y + halfHeight );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectZY, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( 1.0f, 0.0f, 0.0f );
						collided = true;
					}
				}
			}

			if ( deltaMove.x > 0.0f )
			{
				param = ( box.MinPoint.x - cylinderAABBMax.x ) / deltaMove.x;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newCylinderMax = new Vector( cylinderAABBMax.x, cylinder.Position.y, cylinder.Position.z ) + deltaMove * param;
					Vector2D newCylinderMax2D = new Vector2D( newCylinderMax.z, newCylinderMax.y );

					Vector2D newMinBoxPoint = new Vector2D( newCylinderMax2D.x - cylinder.Radius, newCylinderMax2D.y - halfHeight );
					Vector2D newMaxBoxPoint = new Vector2D( newCylinderMax2D.x + cylinder.Radius, newCylinderMax2D.y + halfHeight );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectZY, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( -1.0f, 0.0f, 0.0f );
						collided = true;
					}
				}
			}

			if ( deltaMove.y < 0.0f )
			{
				param = ( box.MaxPoint.y - cylinderAABBMin.y ) / deltaMove.y;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newCylinderMin = new Vector( cylinder.Position.x, cylinderAABBMin.y, cylinder.Position.z ) + deltaMove * param;
					Vector2D newCylinderMin2D = new Vector2D( newCylinderMin.x, newCylinderMin.z );

					// For top and bottom faces the cylinder's footprint is a true circle, so it is
					// tested directly against the box's XZ rectangle rather than through a
					// bounding square.
					if ( boxRectXZ.TestCircleIntersection( newCylinderMin2D, cylinder.Radius ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, 1.0f, 0.0f );
						collided = true;
					}
				}
			}

			// Moving up meets the box's underside with the cylinder's top, giving a downward
			// normal.
			if ( deltaMove.y > 0.0f )
			{
				param = ( box.MinPoint.y - cylinderAABBMax.y ) / deltaMove.y;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newCylinderMin = new Vector( cylinder.Position.x, cylinderAABBMax.y, cylinder.Position.z ) + deltaMove * param;
					Vector2D newCylinderMin2D = new Vector2D( newCylinderMin.x, newCylinderMin.z );

					if ( boxRectXZ.TestCircleIntersection( newCylinderMin2D, cylinder.Radius ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, -1.0f, 0.0f );
						collided = true;
					}
				}
			}

			// On z the cross-section lies in the XY plane: Radius wide in x and half the height
			// tall in y.
			if ( deltaMove.z < 0.0f )
			{
				param = ( box.MaxPoint.z - cylinderAABBMin.z ) / deltaMove.z;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newCylinderMin = new Vector( cylinder.Position.x, cylinder.Position.y, cylinderAABBMin.z ) + deltaMove * param;
					Vector2D newCylinderMin2D = new Vector2D( newCylinderMin.x, newCylinderMin.y );

					Vector2D newMinBoxPoint = new Vector2D( newCylinderMin2D.x - cylinder.Radius, newCylinderMin2D.y - halfHeight );
					Vector2D newMaxBoxPoint = new Vector2D( newCylinderMin2D.x + cylinder.Radius, newCylinderMin2D.y + halfHeight );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectXY, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, 0.0f, 1.0f );
						collided = true;
					}
				}
			}

			if ( deltaMove.z > 0.0f )
			{
				param = ( box.MinPoint.z - cylinderAABBMax.z ) / deltaMove.z;
				if ( param >= 0.0f && param <= data.movePct )
				{
					Vector newCylinderMin = new Vector( cylinder.Position.x, cylinder.Position.y, cylinderAABBMax.z ) + deltaMove * param;
					Vector2D newCylinderMin2D = new Vector2D( newCylinderMin.x, newCylinderMin.y );

					Vector2D newMinBoxPoint = new Vector2D( newCylinderMin2D.x - cylinder.Radius, newCylinderMin2D.y - halfHeight );
					Vector2D newMaxBoxPoint = new Vector2D( newCylinderMin2D.x + cylinder.Radius, newCylinderMin2D.y + halfHeight );
					Rect boundingBoxForCollisionTest = new Rect( newMinBoxPoint, newMaxBoxPoint );

					if ( Rect.TestRectIntersection( boxRectXY, boundingBoxForCollisionTest ) )
					{
						data.movePct = param;
						data.normal = new Vector( 0.0f, 0.0f, -1.0f );
						collided = true;
					}
				}
			}

			return collided;
		}

		/// <summary>
		/// Sweeps only the horizontal motion against the other cylinder grown by the mover's
		/// radius. Vertical motion only shifts the mover's height at the contact time, so landing
		/// on a cap is never detected.
		/// </summary>
		public static bool TestCollision( CylinderCollider cylinder1, CylinderCollider cylinder2, Vector deltaMove, ILogger logger, out CollisionResults data )
		{
			bool collided = false;
			data = new CollisionResults();
			data.normal = new Vector( 0.0f, 0.0f, 0.0f );
			data.movePct = 1.0f;

			if ( Vector2D.Dot( deltaMove.ToVector2D(), ( cylinder2.Position - cylinder1.Position ).ToVector2D() ) > 0.0f ) // other cylinder lies ahead in the direction of movement - otherwise they can't collide
			{
				Vector2D circleCenter = cylinder2.Position.ToVector2D();
				float combinedRadius = cylinder1.Radius + cylinder2.Radius;
				Vector2D rayStart = cylinder1.Position.ToVector2D();
				Vector2D rayEnd = rayStart + deltaMove.ToVector2D();

				Vector2D normal = new Vector2D();
				float param = 0.0f;
				if ( RayCircleCollision( circleCenter, combinedRadius, rayStart, rayEnd, logger, ref param, ref normal ) )
				{
					// Vertical gap between centres at contact. Example: Heights 2 and 4 give a
					// limit of 3, so centres 2.9 apart touch and centres 3 apart do not.
					float halfHeightsSum = Math.Abs( cylinder2.Position.y - ( cylinder1.Position.y + deltaMove.y * param ) );
					if ( halfHeightsSum < ( cylinder1.Height + cylinder2.Height ) * 0.5f ) // we have collision, but wait! Is the cylinder layed between the other cylinder base and the height of the other cylinder? If true - collision detected!
					{
						data.movePct = param;
						data.normal = new Vector( normal.x, 0.0f, normal.y );
						collided = true;
					}
				}
			}

			return collided;
		}

		/// <summary>
		/// Logs a warning and returns no contact with the full move allowed.
		/// </summary>
		public static bool TestCollision( AABoxCollider box1, AABoxCollider box2, Vector deltaMove, ILogger logger, out CollisionResults data )
		{
			logger.Log( "Warning: Collision test between two boxes not implemented yet.", SupressedLogConfigKey.Physics );

			data = new CollisionResults();
			data.normal = new Vector( 0.0f, 0.0f, 0.0f );
			data.movePct = 1.0f;
			return false;
		}

		/// <summary>
		/// Sweeps a point from rayStart to rayEnd against a circle. On a hit it writes the fraction
		/// of the ray travelled before entry into _movePct, and the unit normal from the centre to
		/// the entry point into normal. Example: start (0,0), end (10,0), centre (6,0), radius 2
		/// gives entry at distance 4, _movePct = 0.4 and normal (-1,0).
		/// </summary>
		static bool RayCircleCollision( Vector2D circleCenter, float circleRadius, Vector2D rayStart, Vector2D rayEnd, ILogger logger, ref float _movePct, ref Vector2D normal )
		{
			bool collided = false;
			Vector2D direction = rayEnd - rayStart;
			// A zero-length ray makes the dot product zero, so it returns false before the
			// projection is attempted.
			if ( Vector2D.Dot( direction, ( circleCenter - rayStart ) ) > 0.0f ) // if the circle is behind us, we can't intersect!
			{
				// Foot of the perpendicular from the circle centre onto the ray's line.
				Vector2D centerOnRayPsoition = Vector2D.Project( circleCenter - rayStart, direction ) + rayStart;
				float centerOnRayToCenterSq = ( centerOnRayPsoition - circleCenter ).SizeSq;
				float circleRadiusSq = circleRadius * circleRadius;
				// A ray that only grazes the circle, at exactly the radius, is not counted.
				if ( centerOnRayToCenterSq < circleRadiusSq ) // the ray passes through the circle
				{
					// The distance to the foot minus half the chord length gives the distance to
					// the first crossing of the circle.
					float distToIntersection1 = ( centerOnRayPsoition - rayStart ).Size - (float)Math.Sqrt( circleRadiusSq - centerOnRayToCenterSq );
					float rayLength = direction.Size;
					if ( distToIntersection1 < rayLength ) // collision detected in the ray length
					{
						// A negative distance means the start point is already inside the circle,
						// so the move is clamped to zero.
						if ( distToIntersection1 < 0.0f ) // Ball might be located inside the collider
							_movePct = 0.0f;
						else
							_movePct = distToIntersection1 / rayLength;
						Vector2D intersectionPoint = rayStart + direction * _movePct;
						// The normal points from the circle centre toward the contact point, away
						// from the obstacle.
						normal = intersectionPoint - circleCenter;
						normal.Normalize();
						collided = true;
					}
				}
			}

			// On a miss, _movePct and normal are left as the caller passed them.
			return collided;
		}
	}
}
