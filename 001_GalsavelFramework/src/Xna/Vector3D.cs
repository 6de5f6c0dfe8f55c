/*
 * Holds a position in doubles, scales it by multiplying or dividing each component by one scalar,
 * and converts explicitly to XNA's float Vector3.
 */
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Double-precision 3D vector.
	/// </summary>
	public struct Vector3D
	{
		public double X;
		public double Y;
		public double Z;

		public Vector3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static Vector3D operator *(Vector3D v, double s)
		{
			return new Vector3D(v.X * s, v.Y * s, v.Z * s);
		}

		/// <summary>
		/// Dividing by zero gives infinity or NaN components, since double division does not throw.
		/// </summary>
		public static Vector3D operator /(Vector3D v, double s)
		{
			return new Vector3D(v.X / s, v.Y / s, v.Z / s);
		}

		/// <summary>
		/// Explicit because each component is rounded to float.
		/// </summary>
		public static explicit operator Vector3(Vector3D v)
		{
			return new Vector3((float)v.X, (float)v.Y, (float)v.Z);
		}
	}
}
