// Stands in for XNA 4.0's Microsoft.Xna.Framework.FrameworkDispatcher: moves the stand-in's audio on (Game calls it every frame).
using Microsoft.Xna.Framework.Audio;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        /// <summary>
        /// Each playing DynamicSoundEffectInstance drops the buffers whose play time has passed
        /// and raises BufferNeeded when two or fewer are left.
        /// </summary>
        public static void Update()
        {
            DynamicSoundEffectInstance.UpdateAll();
        }
    }
}
