// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.TextureAddressMode.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum TextureAddressMode
    {
        Wrap = 0,
        Clamp = 1,
        Mirror = 2
    }
}
