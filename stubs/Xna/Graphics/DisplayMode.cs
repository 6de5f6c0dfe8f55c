// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.DisplayMode.

namespace Microsoft.Xna.Framework.Graphics
{
    public class DisplayMode
    {
        internal DisplayMode(int width, int height, SurfaceFormat format)
        {
            Width = width;
            Height = height;
            Format = format;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public SurfaceFormat Format { get; private set; }

        public override string ToString()
        {
            return "{Width:" + Width + " Height:" + Height + " Format:" + Format + "}";
        }
    }
}
