using System;
using Microsoft.Xna.Framework.Audio;

namespace Galsavel.Framework.Xna.Audio {
	/// <summary>
	/// Decodes an Ogg Vorbis file (through OggReader) into the buffers of a DynamicSoundEffectInstance.
	/// Music calls ReadBuffer from its background thread and Update from the game thread, both
	/// under its lock. Until Music starts it (started), the sound is held paused while the first
	/// buffers fill (buffering); after that, running dry pauses it so that Music resumes from
	/// reader.DecodedTime, and ended is set once the whole file has been played.
	/// </summary>
	public class OggMusic {

		public OggReader reader;
		public DynamicSoundEffectInstance sound;
		public bool started = false;
		public bool buffering = true;
		public bool ended = false;

		int bufferCount;
		bool decoded = false;
		float[] samples;
		byte[] bytes;

		/// <summary>
		/// bufferCount is how many buffers of a tenth of a second are kept queued ahead.
		/// </summary>
		public OggMusic(string filename, int bufferCount) {
			this.bufferCount = bufferCount;
			reader = new OggReader(filename);
			sound = new DynamicSoundEffectInstance(reader.SampleRate, reader.Channels == 1 ? AudioChannels.Mono : AudioChannels.Stereo);
			samples = new float[reader.SampleRate / 10 * reader.Channels];
			bytes = new byte[samples.Length * 2];
		}

		/// <summary>
		/// Decodes and submits buffers until bufferCount are queued or the file is decoded.
		/// </summary>
		public void ReadBuffer() {
			while (!decoded && sound.PendingBufferCount < bufferCount) {
				int count = reader.ReadSamples(samples, 0, samples.Length);
				if (count <= 0) {
					decoded = true;
					break;
				}

				// 16-bit little-endian PCM, interleaved as NVorbis gives it.
				for (int i = 0; i < count; i++) {
					short s = (short)(Calc.Clamp(samples[i], -1f, 1f) * short.MaxValue);
					bytes[i * 2] = (byte)s;
					bytes[i * 2 + 1] = (byte)(s >> 8);
				}
				byte[] buffer = new byte[count * 2];
				Array.Copy(bytes, buffer, buffer.Length);
				sound.SubmitBuffer(buffer);
			}
		}

		public void Update() {
			if (decoded && sound.PendingBufferCount == 0) {
				ended = true;
				buffering = false;
				if (sound.State != SoundState.Stopped)
					sound.Stop();
				return;
			}

			if (!started) {
				buffering = !decoded && sound.PendingBufferCount < bufferCount;
				if (sound.State == SoundState.Playing)
					sound.Pause();
			} else if (sound.PendingBufferCount == 0 && sound.State == SoundState.Playing) {
				sound.Pause();
			}
		}

		public void Stop() {
			sound.Stop();
			reader.Dispose();
		}
	}
}
