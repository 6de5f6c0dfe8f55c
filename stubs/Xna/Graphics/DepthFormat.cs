// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.DepthFormat.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum DepthFormat
    {
        None = 0,
        Depth16 = 1,
        Depth24 = 2,
        Depth24Stencil8 = 3
    }
}
