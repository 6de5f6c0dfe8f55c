/*
 * Converts between world tile coordinates and screen pixels for a diamond-shaped isometric grid,
 * keeping the world point Position at the centre of the screen. Transform and Unproject are
 * inverses of each other, and overloads without a screen size use the parent's viewport.
 * GetQuadrant classifies a pixel inside one tile.
 */
using System;
using Microsoft.Xna.Framework;

namespace Galsavel.Framework.Xna
{
    public class IsometricCamera
    {
        public Vector2 Position;

        private readonly int tileWidth, tileHeight;
        /// <summary>
        /// These halves use integer division: with an odd tile width such as 65, halfWidth is 32,
        /// so Transform and Unproject invert each other exactly only for even sizes.
        /// </summary>
        private readonly int halfWidth, halfHeight;
        protected GameMode parent;

        public IsometricCamera (GameMode parent, int tileWidth, int tileHeight)
        {
            this.parent = parent;
            this.tileWidth = tileWidth;
            this.tileHeight = tileHeight;
            this.halfWidth = tileWidth/2;
            this.halfHeight = tileHeight/2;
        }

        public Vector2 Transform (Point position)
        {
            return Transform (new Vector2 (position.X, position.Y));
        }

        public Vector2 Transform (Point position, int screenWidth, int screenHeight)
        {
            return Transform (new Vector2 (position.X, position.Y), screenWidth, screenHeight);
        }

        public Vector2 Transform (Vector2 position)
        {
            return Transform (position, this.parent.GraphicsDevice.Viewport.Width,
                this.parent.GraphicsDevice.Viewport.Height);
        }

        public Vector2 Transform (Vector2 position, int screenWidth, int screenHeight)
        {
            Vector2 framebufferCenter = new Vector2 (screenWidth/2, screenHeight/2);
            Vector2 screen = Vector2.Zero;

            position -= Position;

            // With 64x32 tiles, Position at zero and an 800x600 screen, world (1,0) gives (32,16),
            // plus the centre (400,300), giving (432,316).
            screen.X += position.X*halfWidth - position.Y*halfWidth;
            screen.Y += position.X*halfHeight + position.Y*halfHeight;

            screen = screen + framebufferCenter;

            return screen;
        }

        public Vector2 Unproject (Point screen)
        {
            return Unproject (new Vector2 (screen.X, screen.Y));
        }

        public Vector2 Unproject (Point screen, int screenWidth, int screenHeight)
        {
            return Unproject (new Vector2 (screen.X, screen.Y), screenWidth, screenHeight);
        }

        public Vector2 Unproject (Vector2 screen)
        {
            return Unproject (screen, this.parent.GraphicsDevice.Viewport.Width,
                this.parent.GraphicsDevice.Viewport.Height);
        }

        public Vector2 Unproject (Vector2 screen, int screenWidth, int screenHeight)
        {
            Vector2 framebufferCenter = new Vector2 (screenWidth/2, screenHeight/2);

            Vector2 adjustedScreen = screen - framebufferCenter;
            Vector2 world = Vector2.Zero;

            // Tracing (432,316) back: the offset (32,16) gives regX 0.5 and regY 0.5, so world X
            // is 0.5+0.5 = 1 and Y is -0.5+0.5 = 0.
            float regX = adjustedScreen.X/tileWidth;
            float regY = adjustedScreen.Y/tileHeight;

            world.X += regX;
            world.Y -= regX;

            world.X += regY;
            world.Y += regY;

            return world + this.Position;
        }

        public TileQuadrant GetQuadrant (int x, int y)
        {
            // x and y are pixels within one tile; anything outside the tile rectangle counts as
            // Center.
            if (x < 0 || x >= tileWidth || y < 0 || y >= tileHeight) { return TileQuadrant.Center; }


            int adjustedY = y - (tileHeight/2 - 1);
            int rowDistance = Math.Abs (adjustedY);
            // span holds the left and right pixel edges of the diamond on row y. For a 64x32 tile,
            // row 15 gives span (0,63), so every pixel is Center. Row 0 gives (30,33), so x 10 is
            // TopLeft. Row 31 gives (32,31); the edges cross, so that row splits by x alone.
            Point span = new Point (rowDistance*2, tileWidth - 1 - rowDistance*2);

            if (span.X > span.Y) { return x < tileWidth/2 ? TileQuadrant.BottomLeft : TileQuadrant.BottomRight; }
            if (x < span.X) { return adjustedY >= 0 ? TileQuadrant.BottomLeft : TileQuadrant.TopLeft; }
            if (x > span.Y) { return adjustedY >= 0 ? TileQuadrant.BottomRight : TileQuadrant.TopRight; }

            return TileQuadrant.Center;
        }
    }
}
