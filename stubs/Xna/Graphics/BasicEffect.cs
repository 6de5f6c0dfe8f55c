// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.BasicEffect.

namespace Microsoft.Xna.Framework.Graphics
{
    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device)
            : base(device, new byte[0])
        {
        }
    }
}
