// Stands in for XNA 4.0's Microsoft.Xna.Framework.Audio.DynamicSoundEffectInstance: submitted buffers are consumed as if played, by the wall clock.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// While playing, a buffer counts as played once its length (at the pitch's rate) has passed
    /// on the wall clock: reading PendingBufferCount drops the played ones, and
    /// FrameworkDispatcher.Update (which Game calls every frame) also raises BufferNeeded when a
    /// buffer was used up (or play started) and two or fewer are left. A starved instance keeps
    /// playing, as in XNA.
    /// </summary>
    public sealed class DynamicSoundEffectInstance : SoundEffectInstance
    {
        private static readonly List<WeakReference> instances = new List<WeakReference>();

        private readonly object sync = new object();
        private readonly int sampleRate;
        private readonly AudioChannels channels;
        private readonly Queue<TimeSpan> buffers = new Queue<TimeSpan>();
        private TimeSpan headStart;
        private bool needRaised;

        public DynamicSoundEffectInstance(int sampleRate, AudioChannels channels)
            : base(null)
        {
            if (sampleRate < 8000 || sampleRate > 48000)
                throw new ArgumentOutOfRangeException("sampleRate");
            if (channels != AudioChannels.Mono && channels != AudioChannels.Stereo)
                throw new ArgumentOutOfRangeException("channels");

            this.sampleRate = sampleRate;
            this.channels = channels;

            lock (instances)
            {
                instances.RemoveAll(w => !w.IsAlive);
                instances.Add(new WeakReference(this));
            }
        }

        public event EventHandler<EventArgs> BufferNeeded;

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

        public override bool IsLooped
        {
            get { return false; }
            set { throw new InvalidOperationException("A DynamicSoundEffectInstance cannot be looped."); }
        }

        public void SubmitBuffer(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            SubmitBuffer(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// 16 bit PCM; count must be a whole number of sample frames.
        /// </summary>
        public void SubmitBuffer(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (count <= 0 || offset < 0 || offset + count > buffer.Length)
                throw new ArgumentException("The buffer range is empty or lies outside the buffer.");
            if (count % BlockAlign != 0)
                throw new ArgumentException("The buffer size must be a multiple of the sample frame size.");
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            lock (sync)
            {
                Consume();
                buffers.Enqueue(GetSampleDuration(count));
            }
        }

        public TimeSpan GetSampleDuration(int sizeInBytes)
        {
            if (sizeInBytes < 0)
                throw new ArgumentException("sizeInBytes");
            return TimeSpan.FromTicks((long)(sizeInBytes / BlockAlign) * TimeSpan.TicksPerSecond / sampleRate);
        }

        public int GetSampleSizeInBytes(TimeSpan duration)
        {
            if (duration < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException("duration");
            return (int)(duration.Ticks * sampleRate / TimeSpan.TicksPerSecond) * BlockAlign;
        }

        public override void Play()
        {
            lock (sync)
            {
                bool wasStopped = State == SoundState.Stopped;
                base.Play();
                if (wasStopped)
                    headStart = TimeSpan.Zero;
                needRaised = true;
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

        internal static void UpdateAll()
        {
            List<DynamicSoundEffectInstance> alive = new List<DynamicSoundEffectInstance>();
            lock (instances)
            {
                instances.RemoveAll(w => !w.IsAlive);
                foreach (var w in instances)
                {
                    var instance = w.Target as DynamicSoundEffectInstance;
                    if (instance != null)
                        alive.Add(instance);
                }
            }

            foreach (var instance in alive)
                instance.Update();
        }

        private void Update()
        {
            bool raise;
            lock (sync)
            {
                if (IsDisposed || State != SoundState.Playing)
                    return;
                Consume();
                raise = needRaised && buffers.Count <= 2;
                if (raise)
                    needRaised = false;
            }

            var handler = BufferNeeded;
            if (raise && handler != null)
                handler(this, EventArgs.Empty);
        }

        private void Consume()
        {
            TimeSpan played = Position;
            while (buffers.Count > 0 && headStart + buffers.Peek() <= played)
            {
                headStart += buffers.Dequeue();
                needRaised = true;
            }
            // A starved instance plays silence: the next buffer starts from now.
            if (buffers.Count == 0)
                headStart = played;
        }

        private int BlockAlign { get { return 2 * (int)channels; } }
    }
}
