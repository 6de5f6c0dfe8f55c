/*
 * Holds an integer point that converts implicitly to either System.Drawing.Point or the XNA Point,
 * so one value can pass to both APIs. Each conversion copies X and Y unchanged. A default Pnt is
 * (0, 0).
 */
namespace Galsavel.Framework.Integration
{
    /// <summary>
    /// Point that converts implicitly to and from both the System.Drawing and XNA point types.
    /// </summary>
    public struct Pnt
    {
        private int x;
        private int y;

        public Pnt(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator System.Drawing.Point(Pnt point)
        {
            return new System.Drawing.Point(point.x, point.y);
        }

        public static implicit operator Microsoft.Xna.Framework.Point(Pnt point)
        {
            return new Microsoft.Xna.Framework.Point(point.x, point.y);
        }

        public static implicit operator Pnt(System.Drawing.Point point)
        {
            return new Pnt(point.X, point.Y);
        }

        public static implicit operator Pnt(Microsoft.Xna.Framework.Point point)
        {
            return new Pnt(point.X, point.Y);
        }
    }
}
