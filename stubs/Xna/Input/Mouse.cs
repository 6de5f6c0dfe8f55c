// Stands in for XNA 4.0's Microsoft.Xna.Framework.Input.Mouse: GetState returns the state last given to SetState (the stand-in's input hook).
using System;

namespace Microsoft.Xna.Framework.Input
{
    public static class Mouse
    {
        // Per thread, so callers on different threads (parallel tests) do not see each other's state.
        [ThreadStatic]
        private static MouseState state;

        public static MouseState GetState()
        {
            return state;
        }

        /// <summary>
        /// Stand-in hook: the state GetState returns from now on (positions are in window client
        /// coordinates, as XNA reports them).
        /// </summary>
        public static void SetState(MouseState mouseState)
        {
            state = mouseState;
        }
    }
}
