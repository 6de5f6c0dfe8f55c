// Stands in for XNA 4.0's Microsoft.Xna.Framework.Audio.DynamicSoundEffectInstance: submitted buffers are consumed as if played, by the wall clock.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// While playing, a buffer counts as played once its length (at the pitch's rate) has passed
    /// on the wall clock; each read of PendingBufferCount (and each SubmitBuffer) drops the played
    /// ones. Paused or stopped, nothing is consumed. A starved instance keeps playing, as in XNA.
    /// </summary>
    public sealed class DynamicSoundEffectInstance : SoundEffectInstance
    {
        private readonly int sampleRate;
        private readonly AudioChannels channels;
        private readonly Queue<TimeSpan> buffers = new Queue<TimeSpan>();
        private TimeSpan headStart;

        public DynamicSoundEffectInstance(int sampleRate, AudioChannels channels)
            : base(null)
        {
            if (sampleRate < 8000 || sampleRate > 48000)
                throw new ArgumentOutOfRangeException("sampleRate");
            if (channels != AudioChannels.Mono && channels != AudioChannels.Stereo)
                throw new ArgumentOutOfRangeException("channels");

            this.sampleRate = sampleRate;
            this.channels = channels;
        }

        public int PendingBufferCount
        {
            get
            {
                lock (sync)
                {
                    Consume();
                    return buffers.Count;
                }
            }
        }

        /// <summary>
        /// 16 bit PCM; the size must be a whole number of sample frames.
        /// </summary>
        public void SubmitBuffer(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (buffer.Length == 0 || buffer.Length % BlockAlign != 0)
                throw new ArgumentException("The buffer size must be a non-zero multiple of the sample frame size.");
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            lock (sync)
            {
                Consume();
                buffers.Enqueue(TimeSpan.FromTicks((long)(buffer.Length / BlockAlign) * TimeSpan.TicksPerSecond / sampleRate));
            }
        }

        /// <summary>
        /// Stopping drops every pending buffer.
        /// </summary>
        public override void Stop()
        {
            lock (sync)
            {
                base.Stop();
                buffers.Clear();
                headStart = TimeSpan.Zero;
            }
        }

        private void Consume()
        {
            TimeSpan played = Position;
            while (buffers.Count > 0 && headStart + buffers.Peek() <= played)
                headStart += buffers.Dequeue();
            // A starved instance plays silence: the next buffer starts from now.
            if (buffers.Count == 0)
                headStart = played;
        }

        private int BlockAlign { get { return 2 * (int)channels; } }
    }
}
