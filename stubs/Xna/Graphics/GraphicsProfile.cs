// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.GraphicsProfile.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum GraphicsProfile
    {
        Reach = 0,
        HiDef = 1
    }
}
