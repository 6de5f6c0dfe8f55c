/*
 * Tests InputHandler binds, mouse filtering, any-key capture and Keybind slots. Each frame sets
 * keyboard and mouse state, then pumps the handler's Keyboard and Mouse at an explicit time in
 * seconds. xUnit builds a new instance per test, so each test starts with an empty log and a new
 * handler.
 */
using System;
using System.Collections.Generic;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Galsavel.Framework.Tests.Xna
{
	public class InputTests
	{
		private enum Action { Jump, Fire }

		private readonly List<string> log = new List<string>();
		private readonly InputHandler input = new InputHandler(TimeSpan.FromMilliseconds(500));

		public InputTests()
		{
			// With this viewport, x = 5 lies outside it and x = 50 inside.
			input.Viewport = new Viewport(10, 10, 100, 100);
		}

		/// <summary>
		/// Records the bind's info and the event name, for example "jump:TAP_DOWN".
		/// </summary>
		private void Log(TimeSpan t, InputCombination c, object info, Enum e)
		{
			log.Add(info + ":" + e);
		}

		private void Frame(double seconds, ButtonState left, ButtonState right, params Keys[] keys)
		{
			// Places the mouse at x = 50, inside the viewport, and not blocked.
			Frame(seconds, 50, left, right, false, keys);
		}

		private void Frame(double seconds, int x, ButtonState left, ButtonState right, bool blocked, params Keys[] keys)
		{
			Keyboard.SetState(new KeyboardState(keys));
			Mouse.SetState(new MouseState(x, 50, 0, left, ButtonState.Released, right, ButtonState.Released, ButtonState.Released));
			// The third argument is the active flag. The mouse's fourth argument marks the press
			// as blocked, which keeps it from firing.
			input.Keyboard.HandleEvents(TimeSpan.FromSeconds(seconds), 0, true);
			input.Mouse.HandleEvents(TimeSpan.FromSeconds(seconds), 0, true, blocked);
		}

		[Fact]
		public void BoundKeysAndButtonsFireOnTheirChanges()
		{
			var up = ButtonState.Released;
			var down = ButtonState.Pressed;
			// Space fires on both press and release. The Space bind on layer 1 never fires,
			// because every frame pumps layer 0.
			input.Bind(Keys.Space, 0, KeyboardEvent.TAP_DOWN, Log, false, false, "jump");
			input.Bind(Keys.Space, 0, KeyboardEvent.TAP_UP, Log, false, false, "land");
			input.Bind(Keys.S, 0, KeyboardEvent.TAP_DOWN, Log, true, false, "save");
			input.Bind(MouseButton.LMB, 0, MouseEvent.CLICK_DOWN, Log, false, false, "shoot");
			input.Bind(MouseButton.LMB, 0, MouseEvent.DOUBLE_CLICK, Log, false, false, "open");
			input.Bind(Keys.Space, 1, KeyboardEvent.TAP_DOWN, Log, false, false, "other");

			// Space held through 0.0 and 0.1 fires jump once, and its release at 0.2 fires land. S
			// alone at 0.3 fires save, but Control+S at 0.4 fires nothing more.
			Frame(0.0, up, up, Keys.Space);
			Frame(0.1, up, up, Keys.Space);
			Frame(0.2, up, up);
			Frame(0.3, up, up, Keys.S);
			Frame(0.35, up, up);
			Frame(0.4, up, up, Keys.LeftControl, Keys.S);
			// Every press fires shoot. The press at 1.3 comes 0.3 s after the one at 1.0 and also
			// fires open. The press at 1.5 and the one at 3.1 fire shoot only.
			Frame(1.0, down, up);
			Frame(1.1, up, up);
			Frame(1.3, down, up);
			Frame(1.4, up, up);
			Frame(1.5, down, up);
			Frame(3.0, up, up);
			Frame(3.1, down, up);

			Assert.Equal(new[] { "jump:TAP_DOWN", "land:TAP_UP", "save:TAP_DOWN",
				"shoot:CLICK_DOWN", "shoot:CLICK_DOWN", "open:DOUBLE_CLICK", "shoot:CLICK_DOWN", "shoot:CLICK_DOWN" }, log);

			// After ClearBinds, a fresh Space press adds nothing, so the log stays at eight
			// entries.
			input.ClearBinds();
			Frame(4.0, up, up, Keys.Space);
			Assert.Equal(8, log.Count);
		}

		[Fact]
		public void MousePressesOutsideTheViewportTakenByTheGuiOrWhileInactiveDoNotFire()
		{
			input.Bind(MouseButton.RMB, 0, MouseEvent.CLICK_DOWN, Log, false, false, "menu");
			var up = ButtonState.Released;
			var down = ButtonState.Pressed;

			// Three presses are dropped: one outside the viewport at x = 5, one marked blocked,
			// and one pumped with the active flag false at 0.4.
			Frame(0.0, 5, up, down, false);
			Frame(0.1, 5, up, up, false);
			Frame(0.2, 50, up, down, true);
			Frame(0.3, 50, up, up, false);
			Mouse.SetState(new MouseState(50, 50, 0, up, up, down, up, up));
			input.Mouse.HandleEvents(TimeSpan.FromSeconds(0.4), 0, false, false);
			Assert.Empty(log);

			// The release at 0.5 comes first, so the press at 0.6 is fresh and fires menu.
			Frame(0.5, 50, up, up, false);
			Frame(0.6, 50, up, down, false);
			Assert.Equal(new[] { "menu:CLICK_DOWN" }, log);
		}

		[Fact]
		public void AnyKeyTakesTheNextFreshPressOnceInsteadOfItsBind()
		{
			var up = ButtonState.Released;
			var captured = new List<ButtonOrKey>();
			input.Bind(Keys.B, 0, KeyboardEvent.TAP_DOWN, Log, false, false, "b");

			Frame(0.0, up, up, Keys.A);
			// A is already held when AnyKey is registered, so it is not fresh and is never
			// captured. B's fresh press at 0.2 is captured instead of firing its bind. B's next
			// fresh press at 0.4 fires the bind again.
			input.AnyKey((t, k) => captured.Add(k));
			Frame(0.1, up, up, Keys.A);
			Frame(0.2, up, up, Keys.A, Keys.B);
			Frame(0.3, up, up);
			Frame(0.4, up, up, Keys.B);
			Assert.Equal(new[] { new ButtonOrKey(Keys.B) }, captured);
			Assert.Equal(new[] { "b:TAP_DOWN" }, log);

			// Each AnyKey captures once, so capturing the right mouse button needs a new request.
			input.AnyKey((t, k) => captured.Add(k));
			Frame(0.5, up, ButtonState.Pressed);
			Assert.Equal(new ButtonOrKey(MouseButton.RMB), captured[1]);
		}

		[Fact]
		public void KeybindsKeepTheirSlots()
		{
			// The bind is built with one slot filled. Slot 1 reads null until SetBind(2) fills the
			// gap with ButtonOrKey.Empty and puts F at index 2.
			var kb = new Keybind(Action.Fire, "Fire", "Combat", false, new ButtonOrKey(MouseButton.LMB));
			Assert.Null(kb.GetBind(1));
			kb.SetBind(2, new ButtonOrKey(Keys.F));
			Assert.Equal(ButtonOrKey.Empty, kb.GetBind(1));
			Assert.Equal(2, kb.Binds.IndexOf(new ButtonOrKey(Keys.F)));
		}
	}
}
