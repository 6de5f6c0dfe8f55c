using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Physics
{
    // Basic design: Shape and rigidbody would probably have been single class if not for
    // the possibility of deformable objects.

    /// <summary>
    /// The object's collision representation
    /// </summary>
    public abstract class Shape : IShape, IWorldObject
    {
        /// <summary>
        /// An optional position provider
        /// </summary>
        IPositionProvider positionProvider;

        /// <summary>
        /// Head lagged behind position by one frame
        /// </summary>
        Vector3 lastPosition;

        /// <summary>
        /// Position of the shape
        /// </summary>
        Vector3 position;

        /// <summary>
        /// The lastPosition value at the most recent bounding-volume calculation.
        /// </summary>
        Vector3 oldLastPosition;

        /// <summary>
        /// If the shape can be moved
        /// </summary>
        bool dynamic;

        bool active = true;

        /// <summary>
        /// The bounds of the shape
        /// </summary>
        Box volume;

        /// <summary>
        /// Create the shapes with its starting position in 3D space
        /// </summary>
        /// <param name="position"></param>
        public Shape(Vector3 position)
        {
            this.position = position;
            lastPosition = this.position;
        }

        /// <summary>
        /// Create the shape with a position provider (usually if it works in conjunction with another object)
        /// </summary>
        public Shape(IPositionProvider positionProvider)
            : this(positionProvider.GetShapePosition())
        {
            this.positionProvider = positionProvider;
        }

        /// <summary>
        /// Update the shape's position using the position provider (projected)
        /// </summary>
        public virtual void UpdatePosition()
        {
            // Without a provider, position changes only through the Position setter.
            if (positionProvider != null)
                position = positionProvider.GetShapePosition();
        }

        /// <summary>
        /// Activate the shape in the simulation (for CPU usage saving)
        /// </summary>
        public virtual void Activate()
        {
            // Without a World, Activate and Deactivate do nothing.
            if (World != null)
                World.ActivateObject(this);
        }

        /// <summary>
        /// Deactivate the shape in the simulation (for CPU usage saving)
        /// </summary>
        public virtual void Deactivate()
        {
            if (World != null)
                World.DeactivateObject(this);
        }

        /// <summary>
        /// Calculate the bounding volume for broad phase collision stage.
        /// The volume is only recalculated when the shape has moved.
        /// </summary>
        public virtual void BroadPhase()
        {
            // The volume is skipped only when the shape has one and has stayed still across two
            // checks. After a move, FinishedCollision changes lastPosition, so the next BroadPhase
            // recalculates once more before it stops.
            if (volume != null && oldLastPosition == lastPosition && lastPosition == position)
                return;

            CalculateBoundingVolume();

            oldLastPosition = lastPosition;
        }

        /// <summary>
        /// Calculate boundings volumes on each call
        /// </summary>
        protected abstract void CalculateBoundingVolume();

        /// <summary>
        /// Set the last position of the shape (typically done after collisions are solved and moved)
        /// </summary>
        public virtual void FinishedCollision()
        {
            // lastPosition is updated first, then the provider receives the position as it stands
            // after collisions are solved.
            lastPosition = position;

            if (positionProvider != null)
                positionProvider.SetPosition(position);
        }

        /// <summary>
        /// A position provider (optional)
        /// </summary>
        public IPositionProvider PositionProvider { get { return positionProvider; } set {positionProvider = value; } }

        /// <summary>
        /// Head lagged behind position by one frame
        /// </summary>
        public Vector3 LastPosition { get { return lastPosition; } }

        /// <summary>
        /// Position of the shape
        /// </summary>
        public Vector3 Position { get { return position; } set { position = value; } }

        /// <summary>
        /// If the shape can be moved (Basically rigidbody or not)
        /// </summary>
        public bool Dynamic { get { return dynamic; } set { dynamic = value; } }

        public bool Active { get { return active; } set { active = value; } }

        /// <summary>
        /// The shape's collision system
        /// </summary>
        public CollisionSystem World { get; set; }

        /// <summary>
        /// The bounds of the shape
        /// </summary>
        public Box Volume { get { return volume; } protected set { volume = value; } }
    }
}
