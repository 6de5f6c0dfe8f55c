// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.SpriteEffects.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 2
    }
}
