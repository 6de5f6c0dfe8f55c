/*
 * Drives eased durations through a DurationPool by setting absolute times, and checks the TimeSpan
 * arithmetic helpers. A Heartbeat is run on its own thread until a beat handler stops it, then
 * started again to check that time spent before the restart fires no catch-up beats.
 */
using System;
using System.Threading;
using Galsavel.Framework.Easing;
using Galsavel.Framework.Time;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class TimeTests
    {
        // F6
        [Fact]
        public void PoolDrivesEasedDurationsAndRemovesEndedOnes()
        {
            int ends = 0;
            var duration = new Duration(TimeSpan.FromSeconds(2), new QuadraticEase(EaseMode.In), onEnd: d => ends++);
            var pool = new DurationPool();
            // The duration is added at 1 s, so at 2 s one of its 2 seconds has run: Progress is
            // 0.5, and quadratic ease-in squares that to a Modifier of 0.25.
            pool.Add(duration, TimeSpan.FromSeconds(1), true);

            pool.SetTime(TimeSpan.FromSeconds(2));
            Assert.Equal(0.5f, duration.Progress);
            Assert.Equal(0.25f, duration.Modifier);

            pool.SetTime(TimeSpan.FromSeconds(3));
            Assert.Equal(1, ends);
            // By 3 s the duration has ended, fired onEnd once and left the pool, so Remove finds
            // nothing to take out.
            Assert.False(pool.Remove(duration));

            Assert.Equal(TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(5).Multiply(2));
            Assert.Equal(1.5, TimeSpan.FromSeconds(90).Divide(TimeSpan.FromSeconds(60)));
        }

        [Fact]
        public void HeartbeatBeatsUntilStopped()
        {
            var heartbeat = new Heartbeat(5) { VariableTimestep = false };
            int beats = 0;
            heartbeat.OnBeat += (elapsed, current) => { Assert.Equal(TimeSpan.FromMilliseconds(5), elapsed); if (++beats == 3) heartbeat.Stop(); };
            var thread = new Thread(heartbeat.Start);
            thread.Start();
            // Start blocks until Stop is called; Join bounds the wait so a heartbeat that never
            // stops fails the test instead of hanging it.
            Assert.True(thread.Join(5000));
            Assert.True(beats >= 3);
            // With fixed steps, CurrentTime is the sum of the 5 ms beats, for example 15 ms after
            // three beats.
            Assert.Equal(TimeSpan.FromMilliseconds(5 * beats), heartbeat.CurrentTime);

            // Started again after Stop, it counts from the new start: the time it ran before fires
            // no burst of beats.
            var again = new Heartbeat(20) { VariableTimestep = false };
            int runBeats = 0;
            again.OnBeat += (e, c) => { if (++runBeats == 5) again.Stop(); };
            thread = new Thread(again.Start);
            thread.Start();
            Assert.True(thread.Join(5000));
            runBeats = 0;
            // The first handler stays subscribed and runs first, so it also counts this run's
            // beats; a burst of replayed beats would drive runBeats to 5.
            again.OnBeat += (e, c) => again.Stop();
            thread = new Thread(again.Start);
            thread.Start();
            Assert.True(thread.Join(5000));
            Assert.True(runBeats < 5, runBeats + " beats");
        }
    }
}
