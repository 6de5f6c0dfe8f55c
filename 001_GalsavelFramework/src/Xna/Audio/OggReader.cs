using System;
using NVorbis;

namespace Galsavel.Framework.Xna.Audio {
	/// <summary>
	/// Reads an Ogg Vorbis file's samples in order with NVorbis. Setting DecodedTime seeks by
	/// decoding from the start of the file up to that time, since NVorbis 0.10.5's own seeking
	/// fails on short files (it throws, or never returns).
	/// </summary>
	public class OggReader : IDisposable {

		string filename;
		VorbisReader reader;
		long position;

		public OggReader(string filename) {
			this.filename = filename;
			reader = new VorbisReader(filename);
		}

		public int Channels {
			get { return reader.Channels; }
		}

		public int SampleRate {
			get { return reader.SampleRate; }
		}

		public TimeSpan TotalTime {
			get { return reader.TotalTime; }
		}

		/// <summary>
		/// The time of the next sample to be read.
		/// </summary>
		public TimeSpan DecodedTime {
			get { return TimeSpan.FromTicks(position * TimeSpan.TicksPerSecond / SampleRate); }
			set {
				long target = value.Ticks * SampleRate / TimeSpan.TicksPerSecond;
				if (target < position) {
					reader.Dispose();
					reader = new VorbisReader(filename);
					position = 0;
				}

				float[] skip = new float[4096 * Channels];
				while (position < target) {
					int count = reader.ReadSamples(skip, 0, (int)Math.Min(skip.Length / Channels, target - position) * Channels);
					if (count <= 0)
						break;
					position += count / Channels;
				}
			}
		}

		/// <summary>
		/// Reads interleaved samples; returns how many were read, 0 at the end of the file.
		/// </summary>
		public int ReadSamples(float[] buffer, int offset, int count) {
			int read = reader.ReadSamples(buffer, offset, count);
			position += read / Channels;
			return read;
		}

		public void Dispose() {
			reader.Dispose();
		}
	}
}
