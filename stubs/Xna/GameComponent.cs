// Stands in for XNA 4.0's Microsoft.Xna.Framework.GameComponent.

namespace Microsoft.Xna.Framework
{
    public class GameComponent
    {
        public GameComponent(Game game)
        {
            Game = game;
            Enabled = true;
        }

        public Game Game { get; private set; }

        public bool Enabled { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
