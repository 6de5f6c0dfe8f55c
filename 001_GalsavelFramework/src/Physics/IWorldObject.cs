namespace Galsavel.Framework.Physics
{
    /// <summary>
    /// An object a CollisionSystem can activate and deactivate.
    /// </summary>
    public interface IWorldObject
    {
        bool Active { get; set; }
    }
}
