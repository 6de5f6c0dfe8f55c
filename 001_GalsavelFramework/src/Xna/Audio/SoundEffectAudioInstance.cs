using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Audio;

namespace Galsavel.Framework.Xna.Audio {
	/// <summary>
	/// IAudioInstance over an XNA SoundEffectInstance. One adapter per instance (Get), since
	/// SFXInstance equality and SoundManager's bookkeeping compare adapters by reference.
	/// </summary>
	public class SoundEffectAudioInstance : IAudioInstance {

		static ConditionalWeakTable<SoundEffectInstance, SoundEffectAudioInstance> adapters =
			new ConditionalWeakTable<SoundEffectInstance, SoundEffectAudioInstance>();

		public static SoundEffectAudioInstance Get(SoundEffectInstance instance) {
			return adapters.GetValue(instance, i => new SoundEffectAudioInstance(i));
		}

		SoundEffectAudioInstance(SoundEffectInstance instance) {
			Instance = instance;
		}

		public SoundEffectInstance Instance { get; private set; }

		public float Volume {
			get { return Instance.Volume; }
			set { Instance.Volume = value; }
		}

		public SoundState State {
			get { return Instance.State; }
		}

		public void Play() {
			Instance.Play();
		}

		public void Resume() {
			Instance.Resume();
		}

		public void Stop() {
			Instance.Stop();
		}
	}
}
