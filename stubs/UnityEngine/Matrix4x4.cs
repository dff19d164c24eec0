// Part of the stand-in for the Unity engine (UnityEngine): 4x4 matrix (column vectors, as in Unity).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		readonly float[] m; // row-major m[row * 4 + col]

		Matrix4x4(float[] v) { m = v; }

		float[] M => m ?? new float[16];

		public static Matrix4x4 TRS(Vector3 t, Quaternion r, Vector3 s)
		{
			Vector3 x = r * new Vector3(s.x, 0f, 0f), y = r * new Vector3(0f, s.y, 0f), z = r * new Vector3(0f, 0f, s.z);
			return new Matrix4x4(new float[] { x.x, y.x, z.x, t.x, x.y, y.y, z.y, t.y, x.z, y.z, z.z, t.z, 0, 0, 0, 1 });
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			float[] p = a.M, q = b.M, o = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					o[i * 4 + j] = p[i * 4] * q[j] + p[i * 4 + 1] * q[4 + j] + p[i * 4 + 2] * q[8 + j] + p[i * 4 + 3] * q[12 + j];
			return new Matrix4x4(o);
		}

		public Vector3 MultiplyPoint(Vector3 v)
		{
			float[] p = M;
			float w = p[12] * v.x + p[13] * v.y + p[14] * v.z + p[15];
			Vector3 r = new Vector3(p[0] * v.x + p[1] * v.y + p[2] * v.z + p[3], p[4] * v.x + p[5] * v.y + p[6] * v.z + p[7], p[8] * v.x + p[9] * v.y + p[10] * v.z + p[11]);
			// When w is 0 the point comes back undivided, unlike Unity's MultiplyPoint, which
			// divides by w anyway and gives infinities or NaN.
			return w != 0f && w != 1f ? r / w : r;
		}

		// Gauss-Jordan inverse; a singular matrix gives zeros, as in Unity.
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				float[] p = M;
				for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) a[i, j] = p[i * 4 + j]; a[i, 4 + i] = 1; }
				for (int c = 0; c < 4; c++)
				{
					int piv = c;
					for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[piv, c])) piv = r;
					if (Math.Abs(a[piv, c]) < 1e-12) return new Matrix4x4(new float[16]);
					for (int j = 0; j < 8; j++) { double t = a[c, j]; a[c, j] = a[piv, j]; a[piv, j] = t; }
					double d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int r = 0; r < 4; r++)
						if (r != c) { double f = a[r, c]; for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j]; }
				}
				float[] o = new float[16];
				for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) o[i * 4 + j] = (float)a[i, 4 + j];
				return new Matrix4x4(o);
			}
		}
	}
}
