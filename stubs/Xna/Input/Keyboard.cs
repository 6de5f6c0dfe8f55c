// Stands in for XNA 4.0's Microsoft.Xna.Framework.Input.Keyboard: GetState returns the state last given to SetState (the stand-in's input hook).

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        private static readonly object sync = new object();
        private static KeyboardState state;

        public static KeyboardState GetState()
        {
            lock (sync)
                return state;
        }

        /// <summary>
        /// Stand-in hook: the state GetState returns from now on.
        /// </summary>
        public static void SetState(KeyboardState keyboardState)
        {
            lock (sync)
                state = keyboardState;
        }
    }
}
