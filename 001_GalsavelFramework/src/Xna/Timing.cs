using System;
using Galsavel.Framework.Time;

namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// The game clock (advanced in fixed steps by SteppedGameMode) and the real clock (the
	/// frame time), each driving a pool of durations that follow it.
	/// </summary>
	public static class Timing
	{
		private static TimeSpan gameTime;
		private static DurationPool gameDurations = new DurationPool();
		private static DurationPool realDurations = new DurationPool();

		public static void SetGameTime(TimeSpan time)
		{
			gameTime = time;
			gameDurations.SetTime(time);
		}

		public static void SetRealTime(TimeSpan time)
		{
			realDurations.SetTime(time);
		}

		/// <summary>
		/// Drops the durations that have ended.
		/// </summary>
		public static void CleanUp()
		{
			gameDurations.CleanUp();
			realDurations.CleanUp();
		}

		/// <summary>
		/// Drops every duration.
		/// </summary>
		public static void Clear()
		{
			gameDurations.Clear();
			realDurations.Clear();
		}

		public static TimeSpan GameTime
		{
			get { return gameTime; }
		}

		public static DurationPool GameDurations
		{
			get { return gameDurations; }
		}

		public static DurationPool RealDurations
		{
			get { return realDurations; }
		}
	}
}
