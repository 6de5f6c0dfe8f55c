using System;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Angles in radians, positive in SpriteBatch's rotation direction (from +X towards +Y, i.e.
	/// clockwise on screen).
	/// </summary>
	public static class VectorMath
	{
		/// <summary>
		/// The angle from the origin's direction to vector, in -pi..pi. Example: (1, 0) from
		/// Bottom (0, 1) is -pi/2.
		/// </summary>
		public static float GetRotation(Vector2 vector, RotationOrigin origin)
		{
			double angle = Math.Atan2(vector.Y, vector.X);
			switch (origin)
			{
				case RotationOrigin.Top: angle += Math.PI / 2; break;
				case RotationOrigin.Bottom: angle -= Math.PI / 2; break;
				case RotationOrigin.Left: angle -= Math.PI; break;
			}

			if (angle > Math.PI)
				angle -= 2 * Math.PI;
			else if (angle <= -Math.PI)
				angle += 2 * Math.PI;

			return (float)angle;
		}

		public static Vector2 RotateVector(Vector2 vector, float angle)
		{
			float cos = (float)Math.Cos(angle);
			float sin = (float)Math.Sin(angle);
			return new Vector2(vector.X * cos - vector.Y * sin, vector.X * sin + vector.Y * cos);
		}
	}
}
