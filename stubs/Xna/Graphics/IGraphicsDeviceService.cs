// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService.

namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }
}
