// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.PresentInterval.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum PresentInterval
    {
        Default = 0,
        One = 1,
        Two = 2,
        Immediate = 3
    }
}
