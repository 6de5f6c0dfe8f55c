using System;
using Microsoft.Xna.Framework.Audio;

namespace Galsavel.Framework.Xna.Audio {
	/// <summary>
	/// A sound effect that plays through its SoundManager (or, without one, the SoundScheduler's
	/// general manager), optionally shifting its pitch on every play.
	/// </summary>
	public class Sound {

		SoundEffect effect;
		float pitchShift;
		bool stepped;
		int step = 0;

		public Sound(SoundManager manager, SoundEffect effect)
			: this(manager, effect, 0f, false) {
		}

		public Sound(SoundEffect effect, float pitchShift, bool stepped)
			: this(null, effect, pitchShift, stepped) {
		}

		/// <summary>
		/// Without steps each play picks a random pitch within ±pitchShift. Stepped, the plays go
		/// up one pitchShift at a time (0, pitchShift, 2 pitchShift, ...) and start again at 0 once
		/// the next step would pass the highest pitch (1).
		/// </summary>
		public Sound(SoundManager manager, SoundEffect effect, float pitchShift, bool stepped) {
			Manager = manager;
			this.effect = effect;
			this.pitchShift = pitchShift;
			this.stepped = stepped;
		}

		public SFXInstance Play() {
			return Play(1f);
		}

		public virtual SFXInstance Play(float volume, float pan = 0f, float? pitch = null) {
			SoundEffectInstance sound = CreateInstance();
			sound.Pan = pan;
			sound.Pitch = pitch ?? NextPitch();

			SFXInstance instance = new SFXInstance(SoundEffectAudioInstance.Get(sound), volume);
			if (Manager != null)
				Manager.PlayInstance(instance);
			else
				SoundScheduler.PlayUnmanagedInstance(instance);
			return instance;
		}

		float NextPitch() {
			if (pitchShift == 0f)
				return 0f;
			if (stepped) {
				float pitch = step * pitchShift;
				step++;
				if (Math.Abs(step * pitchShift) > 1f)
					step = 0;
				return pitch;
			}
			return Calc.Clamp(((float)random.NextDouble() * 2f - 1f) * pitchShift, -1f, 1f);
		}

		static System.Random random = new System.Random();

		protected virtual SoundEffectInstance CreateInstance() {
			return effect.CreateInstance();
		}

		public virtual string Name {
			get { return effect.Name; }
		}

		public virtual TimeSpan Duration {
			get { return effect.Duration; }
		}

		public SoundManager Manager { get; private set; }
	}
}
