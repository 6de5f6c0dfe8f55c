/*
 * Tests sound playback through SoundManager, SoundScheduler and Music: volume, pan and pitch as
 * they reach the underlying SoundEffectInstance, timed fades, the master volume, and streamed Ogg
 * music with seeking. Playing unwraps an SFXInstance to that instance, so the assertions read the
 * values that were actually set. One static stopwatch supplies the scheduler's time. The
 * MusicThread fixture ends Music's buffer thread after the class has run, and one test runs Music
 * in its own AppDomain to check that Exit ends a freshly started thread.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Audio;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Galsavel.Framework.Tests.Media
{
    /// <summary>
    /// Music's buffer thread keeps the process alive until Music.Exit (which GameManager calls
    /// when the game exits); the audio tests share it and end it when they are done.
    /// </summary>
    public sealed class MusicThread : IDisposable
    {
        public void Dispose()
        {
            // Exit is non-public and static, so it is reached through reflection, once after all
            // tests of the class have run.
            typeof(Music).GetMethod("Exit", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
    }

    public class AudioTests : IClassFixture<MusicThread>
    {
        /// <summary>
        /// Started once for the class, so every scheduler update gets a time that only grows.
        /// </summary>
        static readonly Stopwatch clock = Stopwatch.StartNew();

        static SoundEffectInstance Playing(SFXInstance sfx)
        {
            // Both casts throw InvalidCastException if the sound is not played through a
            // SoundEffectAudioInstance.
            return ((SoundEffectAudioInstance)sfx.Instance).Instance;
        }

        // X6
        [Fact]
        public void SoundsPlayThroughTheirManagerWithVolumePanPitchStepsAndFades()
        {
            using (var media = new MediaContent())
            {
                // The manager volume of 0.5 scales every sound it manages; the 0.25 passed to
                // LoadSound shows up below as the pitch step.
                var manager = new SoundManager { Volume = 0.5f };
                Sound sound = media.Content.LoadSound(manager, "beep", 0.25f, true);

                SFXInstance sfx = sound.Play(0.8f, -0.5f);
                SoundEffectInstance instance = Playing(sfx);
                Assert.Equal(SoundState.Playing, instance.State);
                // The requested 0.8 times the manager's 0.5 gives 0.4.
                Assert.Equal(0.4f, instance.Volume, 3);
                Assert.Equal(-0.5f, instance.Pan);
                Assert.Equal(0f, instance.Pitch);
                // Stepped: every play one step higher, back to 0 after the highest pitch.
                Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f, 0f }, Enumerable.Range(0, 5).Select(i => Playing(sound.Play()).Pitch));

                // The one second fade counts from the first update, at 10 s, so the update at 10.5
                // s is half way through it.
                sfx.FadeToVolume(0f, TimeSpan.FromSeconds(1));
                manager.Update(TimeSpan.FromSeconds(10));
                manager.Update(TimeSpan.FromSeconds(10.5));
                // Half way from 0.8 to 0, at the manager's volume of 0.5.
                Assert.Equal(0.2f, instance.Volume, 3);
                // The sound's own faded volume of 0.4 is now multiplied by 1 instead of 0.5.
                manager.Volume = 1f;
                Assert.Equal(0.4f, instance.Volume, 3);

                // A stopped sound leaves its manager.
                instance.Stop();
                manager.Update(TimeSpan.FromSeconds(10.6));
                // The update at 10.6 s still applies the fade, 0.8 * 0.4 = 0.32 at manager volume
                // 1; after that the manager no longer changes the sound, so halving the manager
                // volume leaves 0.32.
                Assert.Equal(0.32f, instance.Volume, 3);
                manager.Volume = 0.5f;
                Assert.Equal(0.32f, instance.Volume, 3);
            }
        }

        [Fact]
        public void UnsteppedPitchShiftVariesWithinItsRange()
        {
            using (var media = new MediaContent())
            {
                Sound sound = media.Content.LoadSound("beep", 0.5f);
                float[] pitches = Enumerable.Range(0, 20).Select(i => Playing(sound.Play()).Pitch).ToArray();

                // Without stepping, each play picks a pitch within plus or minus 0.5, and 20 plays
                // give more than one value.
                Assert.All(pitches, p => Assert.InRange(p, -0.5f, 0.5f));
                Assert.True(pitches.Distinct().Count() > 1);
                // A third argument of 0 gives a pitch of exactly 0 instead of a random shift.
                Assert.Equal(0f, Playing(sound.Play(1f, 0f, 0f)).Pitch);
            }
        }

        [Fact]
        public void SchedulerPlaysUnmanagedSoundsAndFollowsTheMasterVolume()
        {
            using (var media = new MediaContent())
            {
                // Loaded without a manager, the sound takes its volume of 0.5 unscaled.
                Sound sound = media.Content.LoadSound("beep");
                SoundEffectInstance instance = Playing(sound.Play(0.5f));
                Assert.Equal(SoundState.Playing, instance.State);
                Assert.Equal(0.5f, instance.Volume);

                // The finally block puts the static master volume back to 1 even when an assert
                // fails, because tests share that state.
                try
                {
                    SoundManager.MasterVolume = 0.5f;
                    SoundScheduler.Update(clock.Elapsed);
                    // The sound's own volume times the master volume: 0.5 * 0.5.
                    Assert.Equal(0.25f, instance.Volume);
                }
                finally
                {
                    SoundManager.MasterVolume = 1f;
                    SoundScheduler.Update(clock.Elapsed);
                }
            }
        }

        [Fact]
        public void MusicStreamsAnOggFileUntilItEnds()
        {
            // The Ogg file in the build output lasts half a second.
            var music = new Music(new SoundManager(), MediaContent.OggFile, false);
            Assert.Equal(0.5, music.Duration.TotalSeconds, 2);

            // Music plays through a DynamicSoundEffectInstance that is fed buffer by buffer.
            var sound = (DynamicSoundEffectInstance)Playing(music.Play(1f));
            // The first update holds the sound paused while the buffer thread decodes.
            SoundScheduler.Update(clock.Elapsed);
            Thread.Sleep(300);
            Assert.Equal(SoundState.Paused, sound.State);
            // 0.5 s of 8000 Hz mono in buffers of a tenth of a second.
            Assert.Equal(5, sound.PendingBufferCount);

            var watch = Stopwatch.StartNew();
            bool volumeSet = false;
            // The loop drives the scheduler until the music stops or 5 s have passed; once the
            // sound plays, the volume is set a single time, and one more update passes it to the
            // instance.
            while (music.State == SoundState.Playing && watch.Elapsed < TimeSpan.FromSeconds(5))
            {
                SoundScheduler.Update(clock.Elapsed);
                if (!volumeSet && sound.State == SoundState.Playing)
                {
                    music.SetVolume(0.5f);
                    SoundScheduler.Update(clock.Elapsed);
                    Assert.Equal(0.5f, sound.Volume);
                    volumeSet = true;
                }
                Thread.Sleep(10);
            }

            Assert.True(volumeSet);
            Assert.Equal(SoundState.Stopped, music.State);
            Assert.Equal(SoundState.Stopped, sound.State);
            // At least 0.45 s must pass, so the music played about its full half second and did
            // not stop early.
            Assert.InRange(watch.Elapsed.TotalSeconds, 0.45, 5);
        }

        [Fact]
        public void ExitRightAfterTheBufferThreadStartsEndsIt()
        {
            // A fresh domain, so Music's static constructor starts the thread just before Exit.
            AppDomain domain = AppDomain.CreateDomain("music", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(ExitAtStart);
                // The flag comes back through the domain's data, because the callback ran in the
                // other domain.
                Assert.True((bool)domain.GetData("ended"));
            }
            finally
            {
                // Unloading in finally discards that domain's statics, including Music's, even
                // when the assert fails.
                AppDomain.Unload(domain);
            }
        }

        static void ExitAtStart()
        {
            typeof(Music).GetMethod("Exit", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var thread = (Thread)typeof(Music).GetField("thread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Join returns false if the thread is still running after one second, so the stored
            // flag records whether Exit ended it.
            AppDomain.CurrentDomain.SetData("ended", thread.Join(1000));
        }

        /// <summary>
        /// Adds From to every position it plays from, so decoding starts later in the file than
        /// asked.
        /// </summary>
        class SeekingMusic : Music
        {
            public TimeSpan From;

            public SeekingMusic(string filename) : base(filename, false) { }

            protected override void PlayFrom(TimeSpan time)
            {
                base.PlayFrom(time + From);
            }
        }

        [Fact]
        public void MusicDecodesFromWhereItSeeks()
        {
            var music = new SeekingMusic(MediaContent.OggFile) { From = TimeSpan.FromSeconds(0.3) };
            var sound = (DynamicSoundEffectInstance)Playing(music.Play(1f));
            SoundScheduler.Update(clock.Elapsed);
            Thread.Sleep(300);

            // Starting 0.3 s into the 0.5 s file leaves 0.2 s, which is two buffers of a tenth of
            // a second.
            Assert.Equal(2, sound.PendingBufferCount);

            music.Stop();
            // A stop takes effect on the instance at the next scheduler update.
            SoundScheduler.Update(clock.Elapsed);
            Assert.Equal(SoundState.Stopped, sound.State);
        }
    }
}
