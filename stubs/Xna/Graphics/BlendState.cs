// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.BlendState.

namespace Microsoft.Xna.Framework.Graphics
{
    public class BlendState : GraphicsResource
    {
        public static readonly BlendState AlphaBlend = new BlendState();
    }
}
