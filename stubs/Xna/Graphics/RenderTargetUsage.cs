// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.RenderTargetUsage.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum RenderTargetUsage
    {
        DiscardContents = 0,
        PreserveContents = 1,
        PlatformContents = 2
    }
}
