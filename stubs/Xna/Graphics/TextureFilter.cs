// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.TextureFilter.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum TextureFilter
    {
        Linear = 0,
        Point = 1,
        Anisotropic = 2,
        LinearMipPoint = 3,
        PointMipLinear = 4,
        MinLinearMagPointMipLinear = 5,
        MinLinearMagPointMipPoint = 6,
        MinPointMagLinearMipLinear = 7,
        MinPointMagLinearMipPoint = 8
    }
}
