using System.Collections.Generic;

namespace Galsavel.Framework.Physics
{
    /// <summary>
    /// Keeps the set of objects that take part in the simulation; deactivated objects are left
    /// out to save CPU.
    /// </summary>
    public class CollisionSystem
    {
        HashSet<IWorldObject> activeObjects = new HashSet<IWorldObject>();

        public void ActivateObject(IWorldObject obj)
        {
            obj.Active = true;
            activeObjects.Add(obj);
        }

        public void DeactivateObject(IWorldObject obj)
        {
            obj.Active = false;
            activeObjects.Remove(obj);
        }
    }
}
