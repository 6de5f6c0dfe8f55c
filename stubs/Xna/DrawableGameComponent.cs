// Stands in for XNA 4.0's Microsoft.Xna.Framework.DrawableGameComponent.

namespace Microsoft.Xna.Framework
{
    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game)
            : base(game)
        {
            Visible = true;
        }

        public bool Visible { get; set; }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
