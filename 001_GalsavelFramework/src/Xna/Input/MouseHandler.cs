using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Mouse half of an InputHandler. Presses count only inside the owner's Viewport; a press of
	/// the same button within the double click time of the last one also fires DOUBLE_CLICK.
	/// </summary>
	public class MouseHandler
	{
		private class ButtonBind
		{
			public MouseButton Button;
			public int Index;
			public MouseEvent Event;
			public InputDelegate Handler;
			public InputCombination Combination;
			public object Info;
		}

		private static readonly MouseButton[] buttons = { MouseButton.LMB, MouseButton.RMB, MouseButton.MMB };

		private InputHandler owner;
		private List<ButtonBind> binds = new List<ButtonBind>();
		private Dictionary<int, MouseState> lastStates = new Dictionary<int, MouseState>();
		private Dictionary<int, TimeSpan?[]> lastClicks = new Dictionary<int, TimeSpan?[]>();
		private MouseState baseState;

		internal MouseHandler(InputHandler owner)
		{
			this.owner = owner;
		}

		internal void Bind(MouseButton button, int index, MouseEvent mouseEvent, InputDelegate handler, bool control, bool shift, object info)
		{
			binds.Add(new ButtonBind { Button = button, Index = index, Event = mouseEvent, Handler = handler,
				Combination = new InputCombination(new ButtonOrKey(button), control, shift), Info = info });
		}

		internal void ClearBinds()
		{
			binds.Clear();
		}

		/// <summary>
		/// Takes the buttons held now as already seen.
		/// </summary>
		internal void Reset()
		{
			baseState = Microsoft.Xna.Framework.Input.Mouse.GetState();
			foreach (int index in new List<int>(lastStates.Keys))
				lastStates[index] = baseState;
		}

		/// <summary>
		/// Fires the binds of index for the buttons pressed and released since the last call.
		/// blocked (e.g. the GUI holds the mouse) and an inactive game only record the state.
		/// </summary>
		public void HandleEvents(TimeSpan totalGameTime, int index, bool isActive, bool blocked)
		{
			MouseState state = Microsoft.Xna.Framework.Input.Mouse.GetState();
			MouseState last;
			if (!lastStates.TryGetValue(index, out last))
				last = baseState;
			lastStates[index] = state;

			TimeSpan?[] clicks;
			if (!lastClicks.TryGetValue(index, out clicks))
				lastClicks[index] = clicks = new TimeSpan?[buttons.Length];

			if (!isActive || blocked)
				return;

			Rectangle bounds = owner.Viewport.Bounds;
			bool inside = bounds.IsEmpty || bounds.Contains(new Point(state.X, state.Y));

			for (int i = 0; i < buttons.Length; i++)
			{
				bool down = IsDown(state, buttons[i]);
				bool wasDown = IsDown(last, buttons[i]);

				if (down && !wasDown && inside)
				{
					if (owner.CaptureAnyKey(totalGameTime, new ButtonOrKey(buttons[i])))
						continue;

					Fire(totalGameTime, index, buttons[i], MouseEvent.CLICK_DOWN);

					if (clicks[i] != null && totalGameTime - clicks[i].Value <= owner.DoubleClickTime)
					{
						// The pair is used up, so a third press starts a new pair.
						clicks[i] = null;
						Fire(totalGameTime, index, buttons[i], MouseEvent.DOUBLE_CLICK);
					}
					else
					{
						clicks[i] = totalGameTime;
					}
				}
				else if (!down && wasDown)
				{
					Fire(totalGameTime, index, buttons[i], MouseEvent.CLICK_UP);
				}
			}
		}

		private static bool IsDown(MouseState state, MouseButton button)
		{
			switch (button)
			{
				case MouseButton.LMB: return state.LeftButton == ButtonState.Pressed;
				case MouseButton.RMB: return state.RightButton == ButtonState.Pressed;
				default: return state.MiddleButton == ButtonState.Pressed;
			}
		}

		private void Fire(TimeSpan totalGameTime, int index, MouseButton button, MouseEvent mouseEvent)
		{
			KeyboardState keys = Microsoft.Xna.Framework.Input.Keyboard.GetState();
			bool control = InputHandler.ModifierDown(keys, Keys.LeftControl, Keys.RightControl, Keys.None);
			bool shift = InputHandler.ModifierDown(keys, Keys.LeftShift, Keys.RightShift, Keys.None);

			foreach (ButtonBind bind in binds.ToArray())
			{
				if (bind.Button == button && bind.Index == index && bind.Event == mouseEvent &&
					bind.Combination.Control == control && bind.Combination.Shift == shift)
				{
					bind.Handler(totalGameTime, bind.Combination, bind.Info, mouseEvent);
				}
			}
		}
	}
}
