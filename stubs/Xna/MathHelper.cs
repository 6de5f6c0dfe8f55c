// Stands in for XNA 4.0's Microsoft.Xna.Framework.MathHelper.

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float Pi = 3.1415927f;

        public const float PiOver2 = 1.5707964f;

        public const float TwoPi = 6.2831855f;
    }
}
