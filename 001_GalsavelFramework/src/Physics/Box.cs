/*
 * Stores the two corners of an axis-aligned box as given. The corners are not checked against each
 * other.
 */
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Physics
{
    /// <summary>
    /// Axis-aligned bounding box.
    /// </summary>
    public class Box
    {
        public Box(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        public Vector3 Min { get; private set; }
        public Vector3 Max { get; private set; }
    }
}
