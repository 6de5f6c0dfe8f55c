using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
    /// <summary>
    /// SpriteBatch overloads that accept SourceTexture and forward the call to the texture.
    /// </summary>
    public static class SpriteBatchExtensions
    {
        /// <summary>
        /// Draws the texture according to the given options.
        /// </summary>
        /// <param name="batch">The current spritebatch.</param>
        /// <param name="options">Centering options.</param>
        /// <param name="texture">The texture to draw.</param>
        /// <param name="destinationRectangle">The destination rectangle.</param>
        /// <param name="color">Color to tint the image.</param>
        public static void DrawCentered (this SpriteBatch batch, CenterOptions options, SourceTexture texture,
            Rectangle destinationRectangle, Color color)
        {
            DrawCentered (batch, options, texture, destinationRectangle, color, 1.0f);
        }

        /// <summary>
        /// Draws the texture according to the given options.
        /// </summary>
        /// <param name="batch">The current spritebatch.</param>
        /// <param name="options">Centering options.</param>
        /// <param name="texture">The texture to draw.</param>
        /// <param name="destinationRectangle">The destination rectangle.</param>
        /// <param name="color">Color to tint the image.</param>
        /// <param name="scale">The scale to draw the texture.</param>
        public static void DrawCentered (this SpriteBatch batch, CenterOptions options, SourceTexture texture,
            Rectangle destinationRectangle, Color color, float scale)
        {
            // Offsets are taken from the scaled texture size, so a texture wider than the
            // rectangle gets a negative offset and overflows both sides equally.
            int x = destinationRectangle.X;
            int y = destinationRectangle.Y;

            if (options == CenterOptions.CenterX || options == CenterOptions.Center)
            {
                // Rectangle width 100, texture width 40, scale 1.5: (100 - 60) / 2 = 20 pixels
                // from the left.
                x = destinationRectangle.X + Calc.Round ((destinationRectangle.Width - (texture.Width*scale))/2f);
            }
            if (options == CenterOptions.CenterY || options == CenterOptions.Center)
            {
                y = destinationRectangle.Y + Calc.Round ((destinationRectangle.Height - (texture.Height*scale))/2f);
            }

            // The position is already offset, so the origin stays zero and scaling grows the
            // texture from its top-left corner.
            texture.Draw (batch, new Vector2 (x, y), null, color, 0, Vector2.Zero, scale, SpriteEffects.None, 0.0f);
        }


        public static
            void Begin (this SpriteBatch batch, SpriteSortMode sortMode, Effect effect)
        {
            // Passing null for blend, sampler, depth-stencil and rasterizer state makes XNA use
            // its default state for each.
            batch.Begin (sortMode, null, null, null, null, effect);
        }

        /// <summary>
        /// Draws a texture.
        /// </summary>
        /// <param name="batch">The current spritebatch.</param>
        /// <param name="texture">The texture to draw.</param>
        /// <param name="destinationRectangle">The destination rectangle.</param>
        /// <param name="color">Color to tint the image.</param>
        public static
            void Draw (this SpriteBatch batch, SourceTexture texture, Rectangle destinationRectangle, Color color)
        {
            texture.Draw (batch, destinationRectangle, color);
        }

        public static
            void Draw (this SpriteBatch batch, SourceTexture texture, Vector2 position, Color color)
        {
            texture.Draw (batch, position, color);
        }

        public static
            void Draw (this SpriteBatch batch, SourceTexture texture, Vector2 position, Color color, SpriteEffects effects)
        {
            texture.Draw (batch, position, null, color, 0f, Vector2.Zero, 1f, effects, 0f);
        }

        public static void Draw (this SpriteBatch batch, SourceTexture texture, Rectangle destinationRectangle,
            Rectangle? sourceRectangle, Color color)
        {
            texture.Draw (batch, destinationRectangle, sourceRectangle, color);
        }

        public static void Draw (this SpriteBatch batch, SourceTexture texture, Vector2 position,
            Rectangle? sourceRectangle,
            Color color)
        {
            texture.Draw (batch, position, sourceRectangle, color);
        }

        public static void Draw (this SpriteBatch batch, SourceTexture texture, Rectangle destinationRectangle,
            Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects,
            float layerDepth)
        {
            texture.Draw (batch, destinationRectangle, sourceRectangle, color, rotation, origin, effects, layerDepth);
        }

        public static void Draw (this SpriteBatch batch, SourceTexture texture, Vector2 position,
            Rectangle? sourceRectangle,
            Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            texture.Draw (batch, position, sourceRectangle, color, rotation, origin, scale, effects, layerDepth);
        }
    }
}
