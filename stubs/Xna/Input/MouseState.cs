// Stands in for XNA 4.0's Microsoft.Xna.Framework.Input.MouseState.

namespace Microsoft.Xna.Framework.Input
{
    public struct MouseState
    {
        private readonly int x;
        private readonly int y;
        private readonly int scrollWheel;
        private readonly ButtonState leftButton;
        private readonly ButtonState middleButton;
        private readonly ButtonState rightButton;
        private readonly ButtonState xButton1;
        private readonly ButtonState xButton2;

        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton, ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
        {
            this.x = x;
            this.y = y;
            this.scrollWheel = scrollWheel;
            this.leftButton = leftButton;
            this.middleButton = middleButton;
            this.rightButton = rightButton;
            this.xButton1 = xButton1;
            this.xButton2 = xButton2;
        }

        public int X { get { return x; } }

        public int Y { get { return y; } }

        public int ScrollWheelValue { get { return scrollWheel; } }

        public ButtonState LeftButton { get { return leftButton; } }

        public ButtonState MiddleButton { get { return middleButton; } }

        public ButtonState RightButton { get { return rightButton; } }

        public ButtonState XButton1 { get { return xButton1; } }

        public ButtonState XButton2 { get { return xButton2; } }

        public static bool operator ==(MouseState left, MouseState right)
        {
            return left.x == right.x && left.y == right.y && left.scrollWheel == right.scrollWheel &&
                left.leftButton == right.leftButton && left.middleButton == right.middleButton &&
                left.rightButton == right.rightButton && left.xButton1 == right.xButton1 && left.xButton2 == right.xButton2;
        }

        public static bool operator !=(MouseState left, MouseState right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is MouseState && this == (MouseState)obj;
        }

        public override int GetHashCode()
        {
            return x ^ (y << 16) ^ scrollWheel ^ ((int)leftButton << 1) ^ ((int)middleButton << 2) ^ ((int)rightButton << 3) ^ ((int)xButton1 << 4) ^ ((int)xButton2 << 5);
        }

        public override string ToString()
        {
            return "{X:" + x + " Y:" + y + " LeftButton:" + leftButton + " MiddleButton:" + middleButton + " RightButton:" + rightButton + " XButton1:" + xButton1 + " XButton2:" + xButton2 + " ScrollWheelValue:" + scrollWheel + "}";
        }
    }
}
