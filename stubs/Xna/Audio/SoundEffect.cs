// Stands in for XNA 4.0's Microsoft.Xna.Framework.Audio.SoundEffect: reads a PCM WAV's format and length, plays nothing.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// Unlike XNA's SoundEffect, this one has no public constructor taking a PCM buffer, no Play
    /// methods and no static MasterVolume. Effects come only from FromStream, and playback goes
    /// only through CreateInstance.
    /// </summary>
    public sealed class SoundEffect : IDisposable
    {
        private readonly int sampleRate;
        private readonly AudioChannels channels;
        private readonly int bitsPerSample;
        private readonly byte[] data;
        private bool isDisposed;

        private SoundEffect(byte[] data, int sampleRate, AudioChannels channels, int bitsPerSample)
        {
            this.data = data;
            this.sampleRate = sampleRate;
            this.channels = channels;
            this.bitsPerSample = bitsPerSample;
            Name = string.Empty;
        }

        public string Name { get; set; }

        public TimeSpan Duration
        {
            get
            {
                int blockAlign = (int)channels * bitsPerSample / 8;
                return TimeSpan.FromTicks((long)(data.Length / blockAlign) * TimeSpan.TicksPerSecond / sampleRate);
            }
        }

        public bool IsDisposed { get { return isDisposed; } }

        /// <summary>
        /// Reads a RIFF WAVE stream of 8 or 16 bit PCM, mono or stereo, as XNA accepts.
        /// </summary>
        public static SoundEffect FromStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            var reader = new BinaryReader(stream);
            if (ReadId(reader) != "RIFF")
                throw new ArgumentException("The stream is not a RIFF file.", "stream");
            reader.ReadInt32();
            if (ReadId(reader) != "WAVE")
                throw new ArgumentException("The stream is not a WAVE file.", "stream");

            int format = -1, channelCount = 0, rate = 0, bits = 0;
            byte[] samples = null;

            while (samples == null)
            {
                if (stream.CanSeek && stream.Position + 8 > stream.Length)
                    break;
                string id = ReadId(reader);
                int size = reader.ReadInt32();
                if (id == "fmt ")
                {
                    byte[] fmt = reader.ReadBytes(size);
                    format = BitConverter.ToInt16(fmt, 0);
                    channelCount = BitConverter.ToInt16(fmt, 2);
                    rate = BitConverter.ToInt32(fmt, 4);
                    bits = BitConverter.ToInt16(fmt, 14);
                }
                else if (id == "data")
                {
                    samples = reader.ReadBytes(size);
                }
                else
                {
                    reader.ReadBytes(size);
                }

                if ((size & 1) == 1 && samples == null)
                    reader.ReadByte();
            }

            if (format == -1 || samples == null)
                throw new ArgumentException("The WAVE file has no fmt or data chunk.", "stream");
            if (format != 1 || (bits != 8 && bits != 16) || (channelCount != 1 && channelCount != 2))
                throw new ArgumentException("Only 8 or 16 bit PCM, mono or stereo, is supported.", "stream");
            if (rate < 8000 || rate > 48000)
                throw new ArgumentOutOfRangeException("stream", "The sample rate must be between 8000 and 48000 Hz.");

            return new SoundEffect(samples, rate, (AudioChannels)channelCount, bits);
        }

        public SoundEffectInstance CreateInstance()
        {
            if (isDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return new SoundEffectInstance(this);
        }

        public void Dispose()
        {
            isDisposed = true;
        }

        private static string ReadId(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }
    }
}
