/*
 * Drives GameManager through TestGame and LogMode one frame at a time with Tick, covering mode
 * switches, fixed steps on the game clock, presentation settings and fullscreen boxing, the
 * hardware cursor, the screenshot key and keybind capture. Input reaches the game by setting
 * keyboard and mouse state before a tick. LogMode appends each lifecycle call to the game's Log,
 * so most tests assert call order through that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Point = Microsoft.Xna.Framework.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace Galsavel.Framework.Tests.Xna
{
	public class GameTests
	{
		/// <summary>
		/// Records each call as text, so a test can assert both which calls came and in what order.
		/// </summary>
		private class Binder : IKeybinder
		{
			public readonly List<string> Calls = new List<string>();
			/// <summary>
			/// ToString(true, false) gives the text the keybind test expects, which is "LMB" for
			/// the left mouse button.
			/// </summary>
			public void BindKey(ButtonOrKey input) { Calls.Add("bind " + input.ToString(true, false)); }
			public void CancelBind() { Calls.Add("cancel"); }
		}

		[Fact]
		public void DefaultModeRunsAndModesSwitchBetweenFrames()
		{
			using (var game = new TestGame(320, 200))
			{
				// Mode a switches to b from its first update. The switch is still pending after
				// that tick, as SwitchingModes shows, and a is still drawn that frame.
				game.First = g => new LogMode(g, "a") { OnUpdate = m => g.SwitchMode(new LogMode(g, "b")) };
				game.Tick();
				Assert.True(game.SwitchingModes);
				game.Tick();

				// The old mode stops and then unloads before the new one loads and starts, and all
				// of this happens before b's first update.
				Assert.Equal(new[] { "a load", "a start", "a update", "a draw",
					"a stop", "a unload", "b load", "b start", "b update", "b draw" }, game.Log);
			}
		}

		/// <summary>
		/// Logs each 100 ms Step with the game time it is given, and each Interpolate alpha.
		/// </summary>
		private class StepMode : SteppedGameMode
		{
			private readonly System.Collections.Generic.List<string> log;

			public StepMode(TestGame game) : base(TimeSpan.FromMilliseconds(100), game)
			{
				log = game.Log;
			}

			protected override void Step(TimeSpan totalGameTime) { log.Add("step " + totalGameTime.TotalMilliseconds); }
			protected override void Interpolate(float alpha) { log.Add("alpha " + alpha); }
		}

		[Fact]
		public void SteppedGameModeRunsFixedStepsOnTheGameClock()
		{
			using (var game = new TestGame(320, 200))
			{
				game.First = g => new StepMode(g);
				// 250 ms frames against 100 ms steps. The first tick runs one step at 250 with
				// alpha 0. The second tick reaches 500, runs steps at 350 and 450, and leaves 50
				// of 100 ms, giving alpha 0.5. The third tick reaches 750 with three steps and
				// alpha 0.
				game.TargetElapsedTime = TimeSpan.FromMilliseconds(250);
				game.Tick();
				game.Tick();
				game.Tick();

				Assert.Equal(new[] { "step 250", "alpha 0", "step 350", "step 450", "alpha 0.5",
					"step 550", "step 650", "step 750", "alpha 0" }, game.Log);
				Assert.Equal(TimeSpan.FromMilliseconds(750), Timing.GameTime);
			}
		}

		[Fact]
		public void ResolutionFullscreenBoxesVsyncAndWindowPositionReachTheDevice()
		{
			// The window is 40 pixels narrower than the display mode and just as high, so pillar
			// boxing puts 20 pixels on each side.
			var screen = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
			using (var game = new TestGame(screen.Width - 40, screen.Height))
			{
				game.Tick();
				var pp = game.GraphicsDevice.PresentationParameters;
				// Before SetVsync(false) the device presents once per refresh, and after it
				// presents immediately.
				Assert.Equal(PresentInterval.One, pp.PresentationInterval);

				// PillarBox: the screen's mode is as high and wider, so bars go left and right.
				game.ToggleFullscreen();
				Assert.True(game.IsFullscreen);
				Assert.Equal(screen.Width, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
				Assert.Equal(new Rectangle(20, 0, screen.Width - 40, screen.Height), game.Viewport.Bounds);

				game.SetVsync(false);
				Assert.Equal(PresentInterval.Immediate, game.GraphicsDevice.PresentationParameters.PresentationInterval);

				game.ToggleFullscreen();
				// The position is pushed far off the desktop before the resize to 160x100. The
				// expected position is the screen size minus the window size minus one.
				game.Window.SetPosition(new Point(5000, 5000));
				game.SetResolution(160, 100);
				game.Tick();
				Assert.False(game.IsFullscreen);
				Assert.Equal(new Rectangle(0, 0, 160, 100), game.Viewport.Bounds);
				// The current mode's input handler is given the new viewport as well.
				Assert.Equal(game.Viewport, ((LogMode)game.Mode).Input.Viewport);
				// The window is moved back onto the desktop.
				Assert.Equal(new Point(screen.Width - 161, screen.Height - 101), game.Window.GetPosition());
			}

			// The window is 40 pixels shorter than the screen, so letter boxing puts 20-pixel bars
			// at the top and bottom.
			using (var game = new TestGame(screen.Width, screen.Height - 40, FullscreenMode.LetterBox))
			{
				game.Tick();
				game.ToggleFullscreen();
				Assert.Equal(new Rectangle(0, 20, screen.Width, screen.Height - 40), game.Viewport.Bounds);
			}
		}

		[Fact]
		public void HardwareCursorIsSetOnTheFormAndTheScreenshotKeySavesAFile()
		{
			// Joined as GameMode joins it.
			string dir = AppDomain.CurrentDomain.BaseDirectory + "screenshots";
			// The folder is emptied first, so the single file found later can only come from this
			// tick.
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);

			using (var game = new TestGame(64, 48))
			{
				game.Tick();
				using (var bitmap = new Bitmap(16, 16))
				{
					bitmap.SetPixel(3, 4, System.Drawing.Color.Black);
					// The hotspot is set on the black pixel drawn above.
					game.SetHardwareCursor(bitmap, new Point(3, 4));
				}
				// The cursor is read back from the WinForms control behind the game window's
				// handle.
				var form = System.Windows.Forms.Control.FromHandle(game.Window.Handle);
				Assert.Equal(new Size(16, 16), form.Cursor.Size);

				// The file is written outside the tick, so the loop polls every 100 ms for up to 5
				// s until a jpg appears.
				Keyboard.SetState(new KeyboardState(game.ScreenshotKey));
				game.Tick();

				string[] files = new string[0];
				for (int i = 0; i < 50 && files.Length == 0; i++)
				{
					Thread.Sleep(100);
					files = Directory.Exists(dir) ? Directory.GetFiles(dir, "screenshot *.jpg") : files;
				}
				Assert.Single(files);
				// This short pause lets the writer finish before the file is opened.
				Thread.Sleep(200);
				using (var shot = new Bitmap(files[0]))
				{
					Assert.Equal(new Size(64, 48), shot.Size);
					// LogMode clears to red every draw. The tolerances leave room for jpg
					// compression.
					Assert.True(shot.GetPixel(10, 10).R > 200 && shot.GetPixel(10, 10).G < 50);
				}
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void KeybindRequestCapturesTheNextInputRefusingReservedKeysAndEscapeCancels()
		{
			using (var game = new TestGame(320, 200))
			{
				var binder = new Binder();
				game.Tick();
				// Keybind requests go through the protected KeybindRequested, reached via
				// TestGame.
				game.RequestKeybind(binder);

				// F12 and LeftWindows are both refused, so neither reaches the binder. Escape then
				// cancels the request.
				Keyboard.SetState(new KeyboardState(Keys.F12));
				game.Tick();
				Keyboard.SetState(new KeyboardState(Keys.LeftWindows));
				game.Tick();
				Assert.Empty(binder.Calls);
				Keyboard.SetState(new KeyboardState(Keys.Escape));
				game.Tick();

				// With the keyboard empty, the left mouse press answers the second request as
				// "bind LMB". The A press after it is not reported.
				game.RequestKeybind(binder);
				Keyboard.SetState(new KeyboardState());
				Mouse.SetState(new MouseState(10, 10, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
				game.Tick();
				Keyboard.SetState(new KeyboardState(Keys.A));
				game.Tick();

				Assert.Equal(new[] { "cancel", "bind LMB" }, binder.Calls);
				Assert.Contains(new ButtonOrKey(Keys.F12), game.ReservedKeys);
			}
		}
	}
}
