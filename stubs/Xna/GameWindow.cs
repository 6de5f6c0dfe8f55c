// Stands in for XNA 4.0's Microsoft.Xna.Framework.GameWindow.
using System;

namespace Microsoft.Xna.Framework
{
    public abstract class GameWindow
    {
        public abstract IntPtr Handle { get; }
    }
}
