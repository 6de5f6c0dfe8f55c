using Microsoft.Xna.Framework.Audio;

namespace Galsavel.Framework.Xna.Audio {
	/// <summary>
	/// A playing sound as SFXInstance and SoundManager see it.
	/// </summary>
	public interface IAudioInstance {
		float Volume { get; set; }
		SoundState State { get; }
		void Play();
		void Resume();
		void Stop();
	}
}
