using System;

namespace MelviNia.Maths
{
	/// <summary>
	/// 2D vector on the ground plane: built from a Vector, y holds the world z.
	/// </summary>
	[Serializable]
	public struct Vector2D
	{
		public float x, y;

		public Vector2D(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float SizeSq { get { return x * x + y * y; } }

		/// <summary>
		/// Setting rescales to that length; a zero vector stays zero.
		/// </summary>
		public float Size
		{
			get { return (float)Math.Sqrt(SizeSq); }
			set
			{
				float size = Size;
				if (size > 0)
					this = this * (value / size);
			}
		}

		public bool IsAlmostZero { get { return SizeSq < 0.000001f; } }

		public void Normalize()
		{
			Size = 1;
		}

		public Vector ToVector3D()
		{
			return new Vector(x, 0, y);
		}

		public float ToYawAngle()
		{
			return SimpleMath.RadianToDegree((float)Math.Atan2(x, y));
		}

		public static float Dot(Vector2D a, Vector2D b)
		{
			return a.x * b.x + a.y * b.y;
		}

		public static Vector2D Project(Vector2D a, Vector2D onto)
		{
			float sq = onto.SizeSq;
			return sq > 0 ? onto * (Dot(a, onto) / sq) : new Vector2D();
		}

		public static float Distance(Vector2D a, Vector2D b)
		{
			return (a - b).Size;
		}

		public static Vector2D operator +(Vector2D a, Vector2D b)
		{
			return new Vector2D(a.x + b.x, a.y + b.y);
		}

		public static Vector2D operator -(Vector2D a, Vector2D b)
		{
			return new Vector2D(a.x - b.x, a.y - b.y);
		}

		public static Vector2D operator *(Vector2D a, float f)
		{
			return new Vector2D(a.x * f, a.y * f);
		}
	}
}
