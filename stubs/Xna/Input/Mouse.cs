// Stands in for XNA 4.0's Microsoft.Xna.Framework.Input.Mouse: GetState returns the state last given to SetState (the stand-in's input hook).

namespace Microsoft.Xna.Framework.Input
{
    public static class Mouse
    {
        private static readonly object sync = new object();
        private static MouseState state;

        public static MouseState GetState()
        {
            lock (sync)
                return state;
        }

        /// <summary>
        /// Stand-in hook: the state GetState returns from now on (positions are in window client
        /// coordinates, as XNA reports them).
        /// </summary>
        public static void SetState(MouseState mouseState)
        {
            lock (sync)
                state = mouseState;
        }
    }
}
