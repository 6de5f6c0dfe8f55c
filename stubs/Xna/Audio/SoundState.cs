// Stands in for XNA 4.0's Microsoft.Xna.Framework.Audio.SoundState.

namespace Microsoft.Xna.Framework.Audio
{
    public enum SoundState
    {
        Playing = 0,
        Paused = 1,
        Stopped = 2
    }
}
