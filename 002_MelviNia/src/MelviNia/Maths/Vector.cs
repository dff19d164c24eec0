/*
 * Value-type 3D vector with arithmetic, lengths, ground-plane (x/z) helpers and yaw conversions
 * for the simulation. Normalize, ClampSize and Reflect change the struct in place, so calling them
 * on a copy leaves the original unchanged. Yaw angles are in degrees, measured from +z toward +x.
 */
using System;

namespace MelviNia.Maths
{
	/// <summary>
	/// 3D vector of the simulation: y is up, the ground is the x/z plane.
	/// </summary>
	[Serializable]
	public struct Vector
	{
		public float x, y, z;

		public Vector(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector zero { get { return new Vector(0, 0, 0); } }

		public float SizeSq { get { return x * x + y * y + z * z; } }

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
					this *= value / size;
			}
		}

		public float Size2DSq { get { return x * x + z * z; } }

		public float Size2D { get { return (float)Math.Sqrt(Size2DSq); } }

		public bool IsAlmostZero { get { return SizeSq < 0.000001f; } }

		public void Normalize()
		{
			Size = 1;
		}

		public void ClampSize(float min, float max)
		{
			// A zero vector stays zero even when min is above zero, because the Size setter leaves
			// it alone.
			float size = Size;
			if (size > max)
				Size = max;
			else if (size < min)
				Size = min;
		}

		public void Reflect(Vector normal)
		{
			// Subtracts twice the component along normal, which flips that component; normal must
			// be unit length for an exact reflection. Example: (1, -1, 0) against (0, 1, 0) has
			// dot -1 and becomes (1, 1, 0).
			this -= normal * (2 * Dot(this, normal));
		}

		public Vector2D ToVector2D()
		{
			return new Vector2D(x, z);
		}

		public float ToYawAngle()
		{
			// Example: (1, 0, 0) gives 90 and (0, 0, -1) gives 180.
			return SimpleMath.RadianToDegree((float)Math.Atan2(x, z));
		}

		public float[] ToArray()
		{
			return new float[] { x, y, z };
		}

		public static Vector FromYawAngle(float degrees)
		{
			float rad = SimpleMath.DegreeToRadian(degrees);
			// Inverse of ToYawAngle: 90 degrees gives (1, 0, 0), a flat unit vector.
			return new Vector((float)Math.Sin(rad), 0, (float)Math.Cos(rad));
		}

		public static float Dot(Vector a, Vector b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector Cross(Vector a, Vector b)
		{
			return new Vector(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>
		/// Projection of a onto the direction of onto; zero when onto is zero.
		/// </summary>
		public static Vector Project(Vector a, Vector onto)
		{
			float sq = onto.SizeSq;
			return sq > 0 ? onto * (Dot(a, onto) / sq) : zero;
		}

		public static float Distance(Vector a, Vector b)
		{
			return (a - b).Size;
		}

		public static float DistanceSq(Vector a, Vector b)
		{
			return (a - b).SizeSq;
		}

		public static float Distance2D(Vector a, Vector b)
		{
			return (a - b).Size2D;
		}

		/// <summary>
		/// In radians; 0 when either vector is zero.
		/// </summary>
		public static float AngleBetween(Vector a, Vector b)
		{
			float sizes = a.Size * b.Size;
			if (sizes <= 0)
				return 0;
			// The clamp stops rounding from pushing the cosine past ±1, where Acos would return
			// NaN.
			return (float)Math.Acos(SimpleMath.Clamp(Dot(a, b) / sizes, -1, 1));
		}

		public static Vector operator +(Vector a, Vector b)
		{
			return new Vector(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector operator -(Vector a, Vector b)
		{
			return new Vector(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector operator -(Vector a)
		{
			return new Vector(-a.x, -a.y, -a.z);
		}

		public static Vector operator *(Vector a, float f)
		{
			return new Vector(a.x * f, a.y * f, a.z * f);
		}

		public static Vector operator *(float f, Vector a)
		{
			return a * f;
		}

		public static Vector operator /(Vector a, float f)
		{
			return new Vector(a.x / f, a.y / f, a.z / f);
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}
}
