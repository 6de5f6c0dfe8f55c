/*
 * TestGame and LogMode are the minimal game and mode the GameTests drive. TestGame clears input
 * state and builds its default mode through First. LogMode writes every lifecycle call into the
 * game's shared Log, pumps input, and clears the screen.
 */
using System;
using System.Collections.Generic;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Galsavel.Framework.Tests.Xna
{
	/// <summary>
	/// A game as a caller writes one: its default mode comes from First.
	/// </summary>
	internal class TestGame : GameManager
	{
		public readonly List<string> Log = new List<string>();
		/// <summary>
		/// Called when the default mode is activated. Tests replace it before the first Tick.
		/// </summary>
		public Func<TestGame, GameMode> First;

		public TestGame(int width, int height, FullscreenMode fullscreenMode = FullscreenMode.PillarBox)
			: base(width, height, true, true, false, fullscreenMode)
		{
			// Clears the keyboard and mouse state, so keys set by an earlier test do not reach a
			// new game.
			Keyboard.SetState(new KeyboardState());
			Mouse.SetState(new MouseState());
			First = g => new LogMode(g, "a");
		}

		protected override void ActivateDefaultMode()
		{
			SwitchMode(First(this));
		}

		/// <summary>
		/// Exposes the protected KeybindRequested to tests.
		/// </summary>
		public void RequestKeybind(IKeybinder keybinder)
		{
			KeybindRequested(keybinder);
		}

		public GameMode Mode
		{
			// Exposes the protected current mode, so a test can reach its input handler.
			get { return currentMode; }
		}
	}

	/// <summary>
	/// Logs its calls; pumps its input handler every update and clears the screen red.
	/// </summary>
	internal class LogMode : GameMode
	{
		private readonly string name;
		/// <summary>
		/// The same list as the game's Log, so entries from successive modes appear in call order.
		/// </summary>
		private readonly List<string> log;
		public Action<LogMode> OnUpdate;

		public LogMode(TestGame game, string name) : base(game)
		{
			this.name = name;
			log = game.Log;
		}

		public override void LoadContent(TimeSpan totalGameTime) { log.Add(name + " load"); }
		public override void UnloadContent() { log.Add(name + " unload"); }
		public override void Stop() { log.Add(name + " stop"); }

		public override void Start(TimeSpan totalGameTime)
		{
			base.Start(totalGameTime);
			log.Add(name + " start");
		}

		public override void Update(TimeSpan totalGameTime)
		{
			// Both devices are pumped on layer 0 with the mode's IsActive, and the mouse is never
			// blocked.
			inputHandler.Keyboard.HandleEvents(totalGameTime, 0, IsActive);
			inputHandler.Mouse.HandleEvents(totalGameTime, 0, IsActive, false);
			log.Add(name + " update");
			if (OnUpdate != null)
				OnUpdate(this);
		}

		public override void Draw(TimeSpan totalGameTime)
		{
			// The screen is cleared red before base.Draw runs. The screenshot test samples this
			// red.
			GraphicsDevice.Clear(new Color(255, 0, 0));
			base.Draw(totalGameTime);
			log.Add(name + " draw");
		}

		/// <summary>
		/// Exposes the protected inputHandler, so tests can check its viewport.
		/// </summary>
		public InputHandler Input { get { return inputHandler; } }
	}
}
