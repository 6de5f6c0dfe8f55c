using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Binds keys and mouse buttons to handlers. The game pumps Keyboard.HandleEvents and
	/// Mouse.HandleEvents once a frame; mouse presses count only inside Viewport, and a second
	/// press of a button within the double click time is a double click. AnyKey hands the next
	/// pressed key or button to one handler, once, instead of to the binds.
	/// </summary>
	public class InputHandler
	{
		private TimeSpan doubleClickTime;
		private KeyboardHandler keyboard;
		private MouseHandler mouse;
		private AnyKeyDelegate anyKey;

		public InputHandler(TimeSpan doubleClickTime)
		{
			this.doubleClickTime = doubleClickTime;
			keyboard = new KeyboardHandler(this);
			mouse = new MouseHandler(this);
		}

		public void Bind(Keys key, int index, KeyboardEvent keyboardEvent, InputDelegate handler, bool control, bool shift, object info)
		{
			keyboard.Bind(key, index, keyboardEvent, handler, control, shift, info);
		}

		public void Bind(MouseButton button, int index, MouseEvent mouseEvent, InputDelegate handler, bool control, bool shift, object info)
		{
			mouse.Bind(button, index, mouseEvent, handler, control, shift, info);
		}

		public void ClearBinds()
		{
			keyboard.ClearBinds();
			mouse.ClearBinds();
		}

		/// <summary>
		/// The next key or button pressed goes to handler and to no bind; inputs already held
		/// now do not count. The hook is then gone: call again to wait for another.
		/// </summary>
		public void AnyKey(AnyKeyDelegate handler)
		{
			anyKey = handler;
			keyboard.Reset();
			mouse.Reset();
		}

		internal bool CaptureAnyKey(TimeSpan totalGameTime, ButtonOrKey input)
		{
			if (anyKey == null)
				return false;

			AnyKeyDelegate handler = anyKey;
			anyKey = null;
			handler(totalGameTime, input);
			return true;
		}

		internal static bool ModifierDown(KeyboardState state, Keys left, Keys right, Keys except)
		{
			return (left != except && state.IsKeyDown(left)) || (right != except && state.IsKeyDown(right));
		}

		public Viewport Viewport { get; set; }

		public TimeSpan DoubleClickTime
		{
			get { return doubleClickTime; }
		}

		public KeyboardHandler Keyboard
		{
			get { return keyboard; }
		}

		public MouseHandler Mouse
		{
			get { return mouse; }
		}
	}
}
