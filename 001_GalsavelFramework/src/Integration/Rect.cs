/*
 * Holds an integer rectangle that converts implicitly to and from System.Drawing.Rectangle and the
 * XNA Rectangle. Both types take x, y, width and height in the same order, so each conversion
 * copies the four values unchanged. No value is checked: a negative width passes through as it is.
 * A default Rect is all zeros.
 */
namespace Galsavel.Framework.Integration
{
    /// <summary>
    /// Rectangle that converts implicitly to and from both the System.Drawing and XNA rectangle
    /// types.
    /// </summary>
    public struct Rect
    {
        private int x;
        private int y;
        private int width;
        private int height;

        public Rect(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static implicit operator System.Drawing.Rectangle(Rect rect)
        {
            return new System.Drawing.Rectangle(rect.x, rect.y, rect.width, rect.height);
        }

        public static implicit operator Microsoft.Xna.Framework.Rectangle(Rect rect)
        {
            return new Microsoft.Xna.Framework.Rectangle(rect.x, rect.y, rect.width, rect.height);
        }

        public static implicit operator Rect(System.Drawing.Rectangle rect)
        {
            return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static implicit operator Rect(Microsoft.Xna.Framework.Rectangle rect)
        {
            return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
