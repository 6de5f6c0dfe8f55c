using Microsoft.Xna.Framework;
using System;

namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Runs game logic in fixed timeStep steps no matter how often frames come, and passes the
	/// leftover fraction to Interpolate.
	/// </summary>
	public class SteppedGameMode : GameMode
	{
		protected TimeSpan timeStep;
		protected TimeSpan maxStep;
		private TimeSpan lastTime;
		private TimeSpan accumulator;
		protected float timeScalar = 1.0f;

		private static TimeSpan defaultTimeStep;


		/// <summary>
		/// Instantiates a new stepped game mode with a default time step.
		/// </summary>
		public SteppedGameMode(GameManager manager) : this(DefaultTimeStep, manager, TimeSpan.Zero) { }


		/// <summary>
		/// Instantiates a new stepped game mode with the given time step.
		/// </summary>
		public SteppedGameMode(TimeSpan timeStep, GameManager manager) : this(timeStep, manager, TimeSpan.Zero) { }


		/// <summary>
		/// Instantiates a new stepped game mode with the given time step.
		/// </summary>
		public SteppedGameMode(TimeSpan timeStep, GameManager manager, TimeSpan maxStep) : base(manager)
		{
			this.timeStep = timeStep;
			this.maxStep = maxStep;
		}


		public override void Update(TimeSpan totalGameTime)
		{
			Timing.SetRealTime( totalGameTime );

			// Obtain the time elapsed since the last call to update
			TimeSpan td = (totalGameTime - lastTime).Multiply(this.timeScalar);

			// If we desire a maximum update time that we will allow
			if (maxStep > TimeSpan.Zero)
			{
				// Check if the elapsed time is higher than our maximum update time.
				// If so, clamp it to the maximum update time.
				// prevents the game from doing too many updates.
				if (td > maxStep)
					td = maxStep;

			}

			// Save the new update time as being the last update time.
			lastTime = totalGameTime;

			// Add time to the accumulator
			accumulator += td;

			// Run a step for every whole time step we've accumulated
			while (accumulator >= timeStep)
			{
				Timing.SetGameTime( Timing.GameTime + timeStep );
				Step(Timing.GameTime);
				accumulator -= timeStep;
			}

			// Alpha is the fraction of a step left over, from 0 up to just under 1. For example, 8
			// ms left with a 1/60 s step gives about 0.48.
			Interpolate((float)accumulator.Divide(timeStep));
		}


		/// <summary>
		/// Called when it's time to execute a step of the game.
		/// This is where game logic should go whenver you use a stepping
		/// game mode.
		/// </summary>
		protected virtual void Step(TimeSpan totalGameTime)
		{
		}


		/// <summary>
		/// Called when it's time to spit out a draw call of the game.
		/// </summary>
		protected virtual void Interpolate(float alpha)
		{
		}


		public override void Start(TimeSpan totalGameTime)
		{
			// lastTime starts at the start time so the first Update does not see all earlier game
			// time as elapsed.
			lastTime = totalGameTime;

			Timing.SetRealTime( totalGameTime );
			Timing.SetGameTime( totalGameTime );

			// Call the base implementation of this function to ensure that
			// we init input properly.
			base.Start(totalGameTime);

			// Render one single step of the game to start.
			Step(Timing.GameTime);
		}


		public override void Stop()
		{
			base.Stop();

			Timing.Clear();
		}


		public override void Draw(TimeSpan totalGameTime)
		{
			base.Draw(totalGameTime);

			Timing.CleanUp();
		}


		/// <summary>
		/// Default to how fast a "tick" is executed.  By default this is set to a 60th of a second.
		/// </summary>
		public static TimeSpan DefaultTimeStep
		{
			get
			{
				return defaultTimeStep;
			}
		}

		static SteppedGameMode()
		{
			// 10,000,000 ticks / 60 = 166,666 ticks, just under 1/60 of a second, because integer
			// division drops the remainder.
			defaultTimeStep = TimeSpan.FromTicks(TimeSpan.FromSeconds(1).Ticks / 60);
		}
	}
}
