using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Physics
{
    /// <summary>
    /// A collision shape: its position and its broad-phase bounds.
    /// </summary>
    public interface IShape
    {
        Vector3 Position { get; }
        Box Volume { get; }
    }
}
