// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.Viewport.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    [Serializable]
    public struct Viewport
    {
        /// <summary>
        /// No MinDepth, MaxDepth, AspectRatio, TitleSafeArea, Project or Unproject as XNA's
        /// Viewport has, so ToString also omits the depths.
        /// </summary>
        private int x;
        private int y;
        private int width;
        private int height;

        public Viewport(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Viewport(Rectangle bounds)
            : this(bounds.X, bounds.Y, bounds.Width, bounds.Height)
        {
        }

        public int X { get { return x; } set { x = value; } }

        public int Y { get { return y; } set { y = value; } }

        public int Width { get { return width; } set { width = value; } }

        public int Height { get { return height; } set { height = value; } }

        public Rectangle Bounds
        {
            get { return new Rectangle(x, y, width, height); }
            set { x = value.X; y = value.Y; width = value.Width; height = value.Height; }
        }

        public override string ToString()
        {
            return "{X:" + x + " Y:" + y + " Width:" + width + " Height:" + height + "}";
        }
    }
}
