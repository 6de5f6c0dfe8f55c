// Stands in for XNA 4.0's Microsoft.Xna.Framework.Input.Keyboard: GetState returns the state last given to SetState (the stand-in's input hook).
using System;

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        // Per thread, so callers on different threads (parallel tests) do not see each other's state.
        [ThreadStatic]
        private static KeyboardState state;

        public static KeyboardState GetState()
        {
            return state;
        }

        /// <summary>
        /// Stand-in hook: the state GetState returns from now on.
        /// </summary>
        public static void SetState(KeyboardState keyboardState)
        {
            state = keyboardState;
        }
    }
}
