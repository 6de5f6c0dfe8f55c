// Stands in for XNA 4.0's Microsoft.Xna.Framework.IGraphicsDeviceManager.

namespace Microsoft.Xna.Framework
{
    public interface IGraphicsDeviceManager
    {
        bool BeginDraw();

        void CreateDevice();

        void EndDraw();
    }
}
