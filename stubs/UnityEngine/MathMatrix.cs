// Stand-in for the Unity engine: Matrix4x4 (column vectors, as Unity uses).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		float[] ToArray()
		{
			return new float[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}

		static Matrix4x4 FromArray(float[] a)
		{
			Matrix4x4 m;
			m.m00 = a[0]; m.m01 = a[1]; m.m02 = a[2]; m.m03 = a[3];
			m.m10 = a[4]; m.m11 = a[5]; m.m12 = a[6]; m.m13 = a[7];
			m.m20 = a[8]; m.m21 = a[9]; m.m22 = a[10]; m.m23 = a[11];
			m.m30 = a[12]; m.m31 = a[13]; m.m32 = a[14]; m.m33 = a[15];
			return m;
		}

		/// <summary>Translation * rotation * scale.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 cx = q * new Vector3(s.x, 0f, 0f);
			Vector3 cy = q * new Vector3(0f, s.y, 0f);
			Vector3 cz = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m;
			m.m00 = cx.x; m.m01 = cy.x; m.m02 = cz.x; m.m03 = pos.x;
			m.m10 = cx.y; m.m11 = cy.y; m.m12 = cz.y; m.m13 = pos.y;
			m.m20 = cx.z; m.m21 = cy.z; m.m22 = cz.z; m.m23 = pos.z;
			m.m30 = 0f; m.m31 = 0f; m.m32 = 0f; m.m33 = 1f;
			return m;
		}

		/// <summary>The inverse matrix; all zeros when the matrix is singular.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				float[] a = ToArray();
				double[] m = new double[16];
				for (int i = 0; i < 16; i++)
					m[i] = a[i];
				// Gauss-Jordan elimination with partial pivoting on [m | I].
				double[] inv = new double[16];
				for (int i = 0; i < 4; i++)
					inv[i * 4 + i] = 1.0;
				for (int col = 0; col < 4; col++)
				{
					int pivot = col;
					for (int r = col + 1; r < 4; r++)
						if (Math.Abs(m[r * 4 + col]) > Math.Abs(m[pivot * 4 + col]))
							pivot = r;
					if (Math.Abs(m[pivot * 4 + col]) < 1e-30)
						return new Matrix4x4();
					if (pivot != col)
					{
						for (int k = 0; k < 4; k++)
						{
							double t = m[col * 4 + k]; m[col * 4 + k] = m[pivot * 4 + k]; m[pivot * 4 + k] = t;
							t = inv[col * 4 + k]; inv[col * 4 + k] = inv[pivot * 4 + k]; inv[pivot * 4 + k] = t;
						}
					}
					double p = m[col * 4 + col];
					for (int k = 0; k < 4; k++)
					{
						m[col * 4 + k] /= p;
						inv[col * 4 + k] /= p;
					}
					for (int r = 0; r < 4; r++)
					{
						if (r == col)
							continue;
						double f = m[r * 4 + col];
						for (int k = 0; k < 4; k++)
						{
							m[r * 4 + k] -= f * m[col * 4 + k];
							inv[r * 4 + k] -= f * inv[col * 4 + k];
						}
					}
				}
				for (int i = 0; i < 16; i++)
					a[i] = (float)inv[i];
				return FromArray(a);
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			float[] a = lhs.ToArray();
			float[] b = rhs.ToArray();
			float[] c = new float[16];
			for (int r = 0; r < 4; r++)
				for (int k = 0; k < 4; k++)
					c[r * 4 + k] = a[r * 4] * b[k] + a[r * 4 + 1] * b[4 + k] + a[r * 4 + 2] * b[8 + k] + a[r * 4 + 3] * b[12 + k];
			return FromArray(c);
		}

		/// <summary>Transforms a point by the affine part only.</summary>
		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}
}
