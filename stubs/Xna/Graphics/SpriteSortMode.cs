// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.SpriteSortMode.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteSortMode
    {
        Deferred = 0,
        Immediate = 1,
        Texture = 2,
        BackToFront = 3,
        FrontToBack = 4
    }
}
