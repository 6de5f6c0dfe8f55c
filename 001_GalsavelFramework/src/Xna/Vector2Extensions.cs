/*
 * Vector2 extension methods that forward to VectorMath. The obsolete parameterless GetRotation
 * always measures from RotationOrigin.Bottom.
 */
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna
{
    public static class Vector2Extensions
    {
        [System.Obsolete("Call GetRotation(RotationOrigin) instead.")]
        public static float GetRotation(this Vector2 vector)
        {
            return VectorMath.GetRotation(vector, RotationOrigin.Bottom);
        }

        public static float GetRotation(this Vector2 vector, RotationOrigin origin)
        {
            return VectorMath.GetRotation(vector, origin);
        }

        public static Vector2 Rotate(this Vector2 vector, float angle)
        {
            return VectorMath.RotateVector(vector, angle);
        }
    }
}
