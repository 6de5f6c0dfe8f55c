/*
 * Pairs an audio instance with a base volume and runs an optional fade of that base volume.
 * FadeToVolume arms a fade, and Update, called with the total game time each frame, interpolates
 * BaseVolume from the starting value to the target until the duration ends. Equality and both
 * operators compare only the wrapped instances by reference, and the hash comes from that
 * instance, so two wrappers of one instance count as equal.
 */
using System;
using Galsavel.Framework.Easing;
using Galsavel.Framework.Time;

namespace Galsavel.Framework.Xna.Audio {
	public class SFXInstance: IEquatable<SFXInstance> {
        public SFXInstance(IAudioInstance instance, float baseVolume)
        {
            Instance = instance;
            BaseVolume = baseVolume;
        }

        public IAudioInstance Instance;
		public float BaseVolume;
		public Duration FadeDuration;
        private float fromVolume;
        private float toVolume;
        private TimeSpan? fadeStartTime = null;

        /// <summary>
        /// The fade starts from the current BaseVolume, even in the middle of another fade; the
        /// start time is reset because this method has no clock, so the next Update records it.
        /// </summary>
        public void FadeToVolume(float volume, TimeSpan time)
        {
            FadeDuration = new Duration(time);
            fromVolume = BaseVolume;
            toVolume = volume;
            fadeStartTime = null;
        }

        public void Update(TimeSpan totalGameTime)
        {
            if (FadeDuration != null)
            {
                // The first Update after FadeToVolume only records the start, so the volume begins
                // to change on the following call.
                if (fadeStartTime == null)
                {
                    fadeStartTime = totalGameTime;
                    return;
                }
                FadeDuration.SetElapsed(totalGameTime - fadeStartTime.Value);
                BaseVolume = Calc.Lerp(fromVolume, toVolume, FadeDuration.Modifier);
                // Clearing the duration stops further interpolation, and BaseVolume keeps the last
                // interpolated value.
                if (FadeDuration.Ended) FadeDuration = null;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            SFXInstance sfx = obj as SFXInstance;
            if ((object)sfx == null)
            {
                return false;
            }
            return (sfx.Instance == Instance);
        }

        public bool Equals(SFXInstance effect)
        {
            if ((object)effect == null)
            {
                return false;
            }

            return (effect.Instance == Instance);
        }

        public static bool operator ==(SFXInstance a, SFXInstance b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            return (a.Instance == b.Instance);
        }

        public static bool operator !=(SFXInstance a, SFXInstance b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return Instance.GetHashCode();
        }
    }
}
