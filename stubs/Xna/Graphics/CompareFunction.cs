// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.CompareFunction.

namespace Microsoft.Xna.Framework.Graphics
{
    public enum CompareFunction
    {
        Always = 0,
        Never = 1,
        Less = 2,
        LessEqual = 3,
        Equal = 4,
        GreaterEqual = 5,
        Greater = 6,
        NotEqual = 7
    }
}
