// Stands in for XNA 4.0's Microsoft.Xna.Framework.Rectangle.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public static Rectangle Empty { get { return new Rectangle(); } }

        public int Left { get { return X; } }

        public int Right { get { return X + Width; } }

        public int Top { get { return Y; } }

        public int Bottom { get { return Y + Height; } }

        public Point Location
        {
            get { return new Point(X, Y); }
            set { X = value.X; Y = value.Y; }
        }

        public bool IsEmpty { get { return Width == 0 && Height == 0 && X == 0 && Y == 0; } }

        public bool Contains(Point value)
        {
            return X <= value.X && value.X < X + Width && Y <= value.Y && value.Y < Y + Height;
        }

        public static Rectangle Intersect(Rectangle value1, Rectangle value2)
        {
            int left = Math.Max(value1.X, value2.X);
            int top = Math.Max(value1.Y, value2.Y);
            int right = Math.Min(value1.Right, value2.Right);
            int bottom = Math.Min(value1.Bottom, value2.Bottom);

            if (right > left && bottom > top)
                return new Rectangle(left, top, right - left, bottom - top);

            return Empty;
        }

        public static bool operator ==(Rectangle a, Rectangle b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }

        public static bool operator !=(Rectangle a, Rectangle b)
        {
            return !(a == b);
        }

        public bool Equals(Rectangle other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Rectangle && this == (Rectangle)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
        }

        public override string ToString()
        {
            return "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + "}";
        }
    }
}
