namespace Galsavel.Framework.Physics
{
    /// <summary>
    /// The collision solver a Collider is handed to; nothing in this code calls into it.
    /// </summary>
    public class Solver
    {
    }
}
