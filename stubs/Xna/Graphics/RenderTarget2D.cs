// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.RenderTarget2D: a Texture2D that can be bound on the device.

namespace Microsoft.Xna.Framework.Graphics
{
    public class RenderTarget2D : Texture2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(graphicsDevice, width, height, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.DiscardContents)
        {
        }

        /// <summary>
        /// preferredMultiSampleCount is dropped here, while XNA keeps it as MultiSampleCount.
        /// </summary>
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat, DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
            : base(graphicsDevice, width, height, mipMap, preferredFormat)
        {
            DepthStencilFormat = preferredDepthFormat;
            RenderTargetUsage = usage;
        }

        public DepthFormat DepthStencilFormat { get; private set; }

        public RenderTargetUsage RenderTargetUsage { get; private set; }
    }
}
