using Microsoft.Xna.Framework.Input;

namespace Galsavel.Framework.Xna
{
    public static class MouseStateExtensions
    {
        /// <summary>
        /// Get the state given the position of the mouse
        /// </summary>
        /// <returns>MouseState given the position</returns>
        public static MouseState SetPosition(this MouseState state, int x, int y)
        {
            // MouseState has no position setters, so a copy is built that keeps the wheel and
            // every button.
            return new MouseState(x, y, state.ScrollWheelValue, state.LeftButton, state.MiddleButton, state.RightButton, state.XButton1, state.XButton2);
        }
    }
}
