// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.RasterizerState.

namespace Microsoft.Xna.Framework.Graphics
{
    public class RasterizerState : GraphicsResource
    {
    }
}
