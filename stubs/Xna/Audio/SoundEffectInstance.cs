// Stands in for XNA 4.0's Microsoft.Xna.Framework.Audio.SoundEffectInstance: keeps state; a playing sound stops once its duration has passed on the wall clock.
using System;
using System.Diagnostics;

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffectInstance : IDisposable
    {
        // The game thread and a buffer-filling thread may both use an instance.
        internal readonly object sync = new object();
        private readonly SoundEffect effect;
        private SoundState state = SoundState.Stopped;
        private TimeSpan position;
        private long lastTimestamp;
        private float volume = 1f;
        private float pan;
        private float pitch;
        private bool isDisposed;

        internal SoundEffectInstance(SoundEffect effect)
        {
            this.effect = effect;
        }

        public SoundState State
        {
            get
            {
                lock (sync)
                {
                    Advance();
                    if (state == SoundState.Playing && effect != null && position >= effect.Duration)
                    {
                        state = SoundState.Stopped;
                        position = TimeSpan.Zero;
                    }
                    return state;
                }
            }
        }

        /// <summary>
        /// 0 (silent) to 1 (full).
        /// </summary>
        public float Volume
        {
            get { return volume; }
            set
            {
                if (value < 0f || value > 1f)
                    throw new ArgumentOutOfRangeException("value");
                volume = value;
            }
        }

        /// <summary>
        /// -1 (left) to 1 (right).
        /// </summary>
        public float Pan
        {
            get { return pan; }
            set
            {
                if (value < -1f || value > 1f)
                    throw new ArgumentOutOfRangeException("value");
                pan = value;
            }
        }

        /// <summary>
        /// -1 (an octave down) to 1 (an octave up); it changes how fast the sound plays through.
        /// </summary>
        public float Pitch
        {
            get { return pitch; }
            set
            {
                if (value < -1f || value > 1f)
                    throw new ArgumentOutOfRangeException("value");
                lock (sync)
                {
                    Advance();
                    pitch = value;
                }
            }
        }

        public bool IsDisposed { get { return isDisposed; } }

        /// <summary>
        /// How far the sound has played, in the sound's own time.
        /// </summary>
        internal TimeSpan Position
        {
            get
            {
                lock (sync)
                {
                    Advance();
                    return position;
                }
            }
        }

        public void Play()
        {
            CheckDisposed();
            lock (sync)
            {
                if (State == SoundState.Playing)
                    return;
                if (state == SoundState.Stopped)
                    position = TimeSpan.Zero;
                lastTimestamp = Stopwatch.GetTimestamp();
                state = SoundState.Playing;
            }
        }

        public void Pause()
        {
            CheckDisposed();
            lock (sync)
            {
                if (State == SoundState.Playing)
                    state = SoundState.Paused;
            }
        }

        public void Resume()
        {
            CheckDisposed();
            lock (sync)
            {
                if (state == SoundState.Paused)
                {
                    lastTimestamp = Stopwatch.GetTimestamp();
                    state = SoundState.Playing;
                }
            }
        }

        public virtual void Stop()
        {
            CheckDisposed();
            lock (sync)
            {
                state = SoundState.Stopped;
                position = TimeSpan.Zero;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                state = SoundState.Stopped;
                isDisposed = true;
            }
        }

        /// <summary>
        /// Time moves on only when this runs, that is, when State, Position, Pitch, Play or Pause
        /// reads it. It adds the wall-clock seconds since the last call, scaled by 2^pitch, so 0.5
        /// s at pitch 1 adds 1 s and at pitch -1 adds 0.25 s.
        /// </summary>
        private void Advance()
        {
            if (state != SoundState.Playing)
                return;
            long now = Stopwatch.GetTimestamp();
            double seconds = (double)(now - lastTimestamp) / Stopwatch.Frequency;
            lastTimestamp = now;
            position += TimeSpan.FromTicks((long)(seconds * Math.Pow(2.0, pitch) * TimeSpan.TicksPerSecond));
        }

        private void CheckDisposed()
        {
            if (isDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }
    }
}
