using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Physics
{
    /// <summary>
    /// Drives a shape's position and receives it back once collisions are solved.
    /// </summary>
    public interface IPositionProvider
    {
        Vector3 GetShapePosition();
        void SetPosition(Vector3 position);
    }
}
