/*
 * Drives a list of Duration objects, each paired with a start offset and an auto-remove flag.
 * SetTime sets each one's elapsed time from an absolute time, and AddTime advances each one by a
 * delta; either pass drops auto-remove entries once they have ended. CleanUp drops every ended
 * entry, whatever its flag.
 */
using System;
using System.Collections.Generic;

namespace Galsavel.Framework.Time {
	public struct WrappedDuration : IEquatable<WrappedDuration> {
		public WrappedDuration(Duration duration, TimeSpan start, bool autoRemove = false) {
			this.duration = duration;
			this.autoRemove = autoRemove;
			this.start = start;
		}

		public override bool Equals(object obj) {
			if (obj is WrappedDuration)
				return Equals((WrappedDuration)obj);
			else if (obj is Duration)
				return duration.Equals((Duration)obj);
			return false;
		}

		/// <summary>
		/// Start and AutoRemove are ignored, so LinkedList.Remove matches an entry by its Duration
		/// alone, whatever start was passed.
		/// </summary>
		public bool Equals(WrappedDuration d) {
			return d.duration == duration;
		}

		public override int GetHashCode() {
			return duration.GetHashCode();
		}

		public static bool operator ==(WrappedDuration lhs, WrappedDuration rhs) {
			return lhs.duration.Equals(rhs.duration);
		}

		public static bool operator !=(WrappedDuration lhs, WrappedDuration rhs) {
			return !lhs.duration.Equals(rhs.duration);
		}

		public static implicit operator Duration(WrappedDuration d) {
			return d.duration;
		}

		public bool AutoRemove { get { return autoRemove; } }
		public Duration Duration { get { return duration; } }
		public TimeSpan Start { get { return start; } }

		TimeSpan start;
		Duration duration;
		bool autoRemove;
	}

	public class DurationPool {
		LinkedList<WrappedDuration> durations;

		public DurationPool() {
			durations = new LinkedList<WrappedDuration>();
		}

		public void Add(Duration duration, TimeSpan? start = null, bool autoRemove = false) {
			if (start == null) start = TimeSpan.Zero;
			durations.AddLast(new WrappedDuration(duration, start.Value, autoRemove));
		}

		public bool Remove(Duration duration, TimeSpan? start = null) {
			if (start == null) start = TimeSpan.Zero;
			return durations.Remove(new WrappedDuration(duration, start.Value));
		}

		public void SetTime(TimeSpan time) {
			var node = durations.First;

			while (node != null) {
				// Next is read before any removal, because a removed node's Next becomes null and
				// the walk would stop early.
				var next = node.Next;

				WrappedDuration wrappedD = node.Value;

				// Elapsed time is measured from this entry's own start; for example, time 5s with
				// start 2s sets elapsed to 3s.
				wrappedD.Duration.SetElapsed(time - wrappedD.Start);

				if (node.Value.AutoRemove) {
					if (node.Value.Duration.Ended) {
						durations.Remove(node);
					}
				}

				node = next;
			}
		}

		public void AddTime(TimeSpan elapsed) {
			var node = durations.First;

			while (node != null) {
				var next = node.Next;

				WrappedDuration wrappedD = node.Value;

				wrappedD.Duration.AddTime(elapsed);

				if (node.Value.AutoRemove) {
					if (node.Value.Duration.Ended) {
						durations.Remove(node);
					}
				}

				node = next;
			}
		}

		public void CleanUp() {
			var node = durations.First;

			while (node != null) {
				var next = node.Next;

				if (node.Value.Duration.Ended) {
					durations.Remove(node);
				}

				node = next;
			}
		}

		public void Clear() {
			durations.Clear();
		}
	}
}
