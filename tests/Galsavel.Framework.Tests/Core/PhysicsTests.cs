/*
 * Checks how a game's shape works with the physics code. The Ball shape serves as its own position
 * provider, so pulling a position in and pushing one back can be seen through its fields. Its box
 * is rebuilt in the broad phase and counted. A Collider is expected to compare equal by shape and
 * offset alone.
 */
using Galsavel.Framework.Physics;
using Microsoft.Xna.Framework;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class PhysicsTests
    {
        class Ball : Shape, IPositionProvider
        {
            public Vector3 Provided = new Vector3(1, 2, 3);
            public int Volumes;
            public Ball() : base(new Vector3(0, 0, 0)) { PositionProvider = this; }
            public Vector3 GetShapePosition() { return Provided; }
            public void SetPosition(Vector3 position) { Provided = position; }
            /// <summary>
            /// Counts each rebuild so the test can tell a fresh box from a kept one. The box runs
            /// from one unit below Position on every axis up to Position itself.
            /// </summary>
            protected override void CalculateBoundingVolume()
            {
                Volumes++;
                Volume = new Box(new Vector3(Position.X - 1, Position.Y - 1, Position.Z - 1), Position);
            }
        }

        // F10: a game's shape joins a collision system, moves, gets its box and hands its position back.
        [Fact]
        public void ShapeMovesActivatesAndBoundsItself()
        {
            var world = new CollisionSystem();
            var ball = new Ball { World = world };
            ball.Activate();
            Assert.True(ball.Active);

            ball.BroadPhase();
            Assert.Equal(new Vector3(-1, -1, -1), ball.Volume.Min);
            ball.UpdatePosition();
            ball.BroadPhase();
            // UpdatePosition took (1, 2, 3) from the provider, so the rebuilt box starts one unit
            // lower, at (0, 1, 2).
            Assert.Equal(new Vector3(0, 1, 2), ball.Volume.Min);
            ball.Position = new Vector3(5, 5, 5);
            ball.FinishedCollision();
            Assert.Equal(new Vector3(5, 5, 5), ball.Provided);
            ball.BroadPhase();
            ball.BroadPhase();
            // There are four broad phases but only three rebuilds: the last one follows a broad
            // phase with no position change in between, so the box is expected to be kept.
            Assert.Equal(3, ball.Volumes);

            ball.Deactivate();
            Assert.False(ball.Active);

            var collider = new Collider(ball, new Vector3(1, 1, 1)) { Solver = new Solver() };
            // The Solver set on the left does not take part in equality; only the shape and the
            // offset do.
            Assert.Equal(new Collider(ball, new Vector3(1, 1, 1)), collider);
            Assert.NotEqual(new Collider(ball, new Vector3(0, 0, 0)), collider);
        }
    }
}
