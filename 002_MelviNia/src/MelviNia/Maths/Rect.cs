/*
 * Axis-aligned ground rectangle stored as min and max corners, with overlap tests against another
 * rectangle or a circle.
 */
namespace MelviNia.Maths
{
	/// <summary>
	/// Axis-aligned rectangle of the simulation (not UnityEngine.Rect).
	/// </summary>
	public struct Rect
	{
		public Rect(Vector2D min, Vector2D max)
		{
			MinPoint = min;
			MaxPoint = max;
		}

		public Rect(float x, float y, float width, float height)
			: this(new Vector2D(x, y), new Vector2D(x + width, y + height))
		{
		}

		public Vector2D MinPoint { get; private set; }

		public Vector2D MaxPoint { get; private set; }

		/// <summary>
		/// Touching edges count as an intersection.
		/// </summary>
		public static bool TestRectIntersection(Rect a, Rect b)
		{
			return a.MinPoint.x <= b.MaxPoint.x && b.MinPoint.x <= a.MaxPoint.x
				&& a.MinPoint.y <= b.MaxPoint.y && b.MinPoint.y <= a.MaxPoint.y;
		}

		public bool TestCircleIntersection(Vector2D center, float radius)
		{
			// Clamping the centre into the rectangle gives the rectangle's nearest point. The
			// circle hits when that point is within radius, compared squared. Example: centre (3,
			// 0), box 0..2, radius 1 gives distance 1, which counts as a hit.
			Vector2D closest = new Vector2D(SimpleMath.Clamp(center.x, MinPoint.x, MaxPoint.x), SimpleMath.Clamp(center.y, MinPoint.y, MaxPoint.y));
			return (closest - center).SizeSq <= radius * radius;
		}
	}
}
