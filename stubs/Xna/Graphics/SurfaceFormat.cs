// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.SurfaceFormat.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color = 0
    }
}
