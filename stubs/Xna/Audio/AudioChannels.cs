// Stands in for XNA 4.0's Microsoft.Xna.Framework.Audio.AudioChannels.

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioChannels
    {
        Mono = 1,
        Stereo = 2
    }
}
