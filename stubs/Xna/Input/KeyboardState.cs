// Stands in for XNA 4.0's Microsoft.Xna.Framework.Input.KeyboardState.
using System.Linq;

namespace Microsoft.Xna.Framework.Input
{
    public struct KeyboardState
    {
        private readonly Keys[] pressed;

        public KeyboardState(params Keys[] keys)
        {
            pressed = keys == null ? new Keys[0] : keys.Distinct().ToArray();
        }

        public bool IsKeyDown(Keys key)
        {
            return pressed != null && pressed.Contains(key);
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }

        public Keys[] GetPressedKeys()
        {
            return pressed == null ? new Keys[0] : (Keys[])pressed.Clone();
        }
    }
}
