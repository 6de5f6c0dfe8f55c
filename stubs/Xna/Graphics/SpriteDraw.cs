// Stand-in only (not an XNA type): one Draw or DrawString call made on the XNA 4.0 stand-in's SpriteBatch.

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteDraw
    {
        internal SpriteDraw()
        {
            Color = Color.White;
            Scale = new Vector2(1f, 1f);
        }

        /// <summary>
        /// Null for DrawString.
        /// </summary>
        public Texture2D Texture { get; internal set; }

        /// <summary>
        /// Set by the Draw overloads that take a destination rectangle, else null.
        /// </summary>
        public Rectangle? DestinationRectangle { get; internal set; }

        /// <summary>
        /// Set by the overloads that take a position (and DrawString).
        /// </summary>
        public Vector2 Position { get; internal set; }

        public Rectangle? SourceRectangle { get; internal set; }

        public Color Color { get; internal set; }

        public float Rotation { get; internal set; }

        public Vector2 Origin { get; internal set; }

        public Vector2 Scale { get; internal set; }

        public SpriteEffects Effects { get; internal set; }

        public float LayerDepth { get; internal set; }

        public SpriteFont Font { get; internal set; }

        public string Text { get; internal set; }
    }
}
