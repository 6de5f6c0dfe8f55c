// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.Texture.

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture : GraphicsResource
    {
        internal Texture()
        {
        }
    }
}
