/*
 * Runs a blocking timing loop on the calling thread, raising OnBeat with each step and the
 * accumulated current time until Stop sets a flag from another thread. With a variable timestep,
 * each pass scales the step to a whole multiple of the base step (at least one) based on the
 * backlog, so a late loop fires fewer, larger beats.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Galsavel.Framework.Time {
	public delegate void HeartbeatDelegate(TimeSpan elapsed, TimeSpan current);
	public class Heartbeat {
		volatile bool variableTimestep = true;
		TimeSpan baseTimestep;
		TimeSpan timestep;
		TimeSpan currentTime = TimeSpan.Zero;

		volatile bool stopped = false;
		Stopwatch time;

		public event HeartbeatDelegate OnBeat;

		public Heartbeat(int milliseconds = 50)
			: this(TimeSpan.FromMilliseconds(milliseconds)) {
		}

		public Heartbeat(TimeSpan timeStep) {
			baseTimestep = timeStep;
			timestep = timeStep;
		}

		public void Start() {
			TimeSpan timeSinceLastRan = TimeSpan.Zero;
			TimeSpan lastTime = TimeSpan.Zero;

			if (time == null)
				time = new Stopwatch();

			// Restarted from zero, as lastTime is; else a second Start fires the time already run.
			time.Restart();
			stopped = false;
			while (!stopped) {
				TimeSpan current = time.Elapsed;
				timeSinceLastRan += current - lastTime;
				lastTime = current;

				if (variableTimestep) {
					int multiple = Math.Max((int)TimeSpanExtensions.Divide(timeSinceLastRan, baseTimestep), 1);
					timestep = TimeSpanExtensions.Multiply(baseTimestep, multiple);
				} else {
					timestep = baseTimestep;
				}

				// Whole steps are drained here and the remainder stays in timeSinceLastRan for the
				// next pass; currentTime is advanced first, so handlers see the time after the
				// step.
				while (timeSinceLastRan >= timestep) {
					timeSinceLastRan -= timestep;
					currentTime += timestep;

					if (OnBeat != null)
						OnBeat(timestep, currentTime);
				}

				Thread.Sleep(1);
			}
			time.Stop();
		}

		public void Stop() {
			stopped = true;
		}

		public TimeSpan CurrentTime {
			get { return currentTime; }
			set { currentTime = value; }
		}

		public bool VariableTimestep {
			get { return variableTimestep; }
			set { variableTimestep = value; }
		}
	}
}
