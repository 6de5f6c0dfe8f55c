/*
 * Streams an Ogg file as a Sound across two threads. A static background thread, started by the
 * static constructor, refills decode buffers roughly every 50 ms for each registered Music in the
 * Playing state. UpdatePlayingMusic starts playback once buffering is done, resumes after a stall
 * by reopening the stream at the decoded position, and unregisters stopped entries. playLock
 * guards the shared list and each instance's oggLock guards its ogg; both paths take playLock
 * before oggLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Galsavel.Framework.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using ICSharpCode.SharpZipLib.Zip;

namespace Galsavel.Framework.Xna.Audio {
	public class Music : Sound {

		OggMusic ogg = null;
		string filename = "";
		SoundState state = SoundState.Stopped;
		SFXInstance instance = null;
		Lock oggLock = new Lock();


		public Music(SoundManager manager, string filename, bool playOnLoad, MusicLoadedDelegate onLoad = null)
			: base(manager, null) {

			this.filename = filename;
			ogg = new OggMusic(filename, 20);

			if (playOnLoad)
				Play();
			if (onLoad != null)
				onLoad(this);
		}

		public Music(string filename, bool playOnLoad, MusicLoadedDelegate onLoad = null)
			: this(null, filename, playOnLoad, onLoad) {
		}

		public override SFXInstance Play(float volume, float pan = 0f, float? pitch = null) {

			// Play always restarts from zero; setting Playing and registering the instance lets
			// both threads pick up the fresh stream.
			PlayFrom(TimeSpan.Zero);

			state = SoundState.Playing;

			AddPlayingMusic(this);

			instance = base.Play(volume, pan, pitch);
			return instance;
		}

		void Start() {
			using (oggLock.Enter()) {

				// Volume is read from the current instance, so instance must already be set by
				// Play.
				float volume = instance.BaseVolume;
				float pan = ogg.sound.Pan;
				float pitch = ogg.sound.Pitch;

				ogg.started = true;

				instance = base.Play(volume, pan, pitch);
				instance.Instance.Play();
			}
		}

		protected virtual void PlayFrom(TimeSpan time) {
			using (oggLock.Enter()) {
				if (ogg != null)
					ogg.Stop();

				// A fresh reader is opened and positioned at the requested time; ResumeOgg passes
				// the old reader's DecodedTime so that playback continues where decoding stopped.
				ogg = new OggMusic(filename, 20);
				ogg.reader.DecodedTime = time;
				ogg.Update();
			}
		}

		public void ResumeOgg() {
			using (oggLock.Enter()) {

				float volume = instance.BaseVolume;
				float pan = ogg.sound.Pan;
				float pitch = ogg.sound.Pitch;

				PlayFrom(ogg.reader.DecodedTime);
				instance = base.Play(volume, pan, pitch);
			}
		}

		protected override SoundEffectInstance CreateInstance() {
			using (oggLock.Enter()) {
				return ogg.sound;
			}
		}

		public void Stop() {
			state = SoundState.Stopped;
			if (instance != null)
				instance.Instance.Stop();
		}

		public virtual void SetVolume(float volume, bool fade = false, TimeSpan? fadeTime = null) {
			if (instance == null) return;
			if (fade && fadeTime.HasValue && Manager != null) {
				instance.FadeToVolume(volume, fadeTime.Value);
				return;
			}
			instance.BaseVolume = volume;
			// Effective volume is base × manager × master; for example, 0.5 × 0.8 × 1.0 gives 0.4.
			if (Manager != null)
				instance.Instance.Volume = instance.BaseVolume*Manager.Volume*SoundManager.MasterVolume;
			else
				instance.Instance.Volume = instance.BaseVolume*SoundManager.MasterVolume;
		}

		public SoundState State {
			get { return state; }
		}

		public override string Name {
			get { return filename; }
		}

		public override TimeSpan Duration {
			get {
				using (oggLock.Enter()) {
					return ogg.reader.TotalTime;
				}
			}
		}

		protected static List<Music> playingMusic = new List<Music>();
		static Lock playLock = new Lock();
		static Thread thread = new Thread(ReadBuffers);
		static volatile bool running = true;

		static Music() {
			thread.Priority = ThreadPriority.BelowNormal;
			thread.Start();
		}

		static void ReadBuffers() {
			while (running) {
				using (playLock.Enter()) {
					foreach (var music in playingMusic) {
						using (music.oggLock.Enter()) {
							if (music.State == SoundState.Playing) {
								music.ogg.ReadBuffer();
							}
						}
						// Sleep(0) yields between entries while playLock is still held.
						Thread.Sleep(0);
					}
				}

				Thread.Sleep(50);
			}
		}

		internal static void AddPlayingMusic(Music music) {
			using (playLock.Enter()) {
				if (!playingMusic.Contains(music))
					playingMusic.Add(music);
			}
		}

		internal static void Exit() {
			running = false;
		}

		internal static void UpdatePlayingMusic() {
			using (playLock.Enter()) {
				// The list is walked backwards so that RemoveAt(i) does not skip the next entry.
				for (int i = playingMusic.Count - 1; i >= 0; i--) {
					var music = playingMusic[i];
					if (music.State == SoundState.Playing) {
						using (music.oggLock.Enter()) {
							if (music.ogg.sound.State != SoundState.Playing && !music.ogg.buffering && !music.ogg.started) {
								music.Start();
							}

							music.ogg.Update();

							if (music.ogg.ended && music.ogg.sound.State == SoundState.Stopped) {
								music.Stop();
							} else if (music.ogg.sound.State != SoundState.Playing && !music.ogg.buffering && music.ogg.started) {
								music.ResumeOgg();
							}
						}
					}

					if (music.State == SoundState.Stopped) {
						playingMusic.RemoveAt(i);
					}
				}
			}
		}
	}
}
