// Stands in for XNA 4.0's Microsoft.Xna.Framework.GameTime.
using System;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        public TimeSpan TotalGameTime { get; set; }
    }
}
