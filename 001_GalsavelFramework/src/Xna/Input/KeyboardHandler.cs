using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Keyboard half of an InputHandler. Each index (the number given to Bind and HandleEvents)
	/// keeps its own previous state, so pumping one index twice in a frame fires nothing twice.
	/// </summary>
	public class KeyboardHandler
	{
		private class KeyBind
		{
			public Keys Key;
			public int Index;
			public KeyboardEvent Event;
			public InputDelegate Handler;
			public InputCombination Combination;
			public object Info;
		}

		private InputHandler owner;
		private List<KeyBind> binds = new List<KeyBind>();
		private Dictionary<int, KeyboardState> lastStates = new Dictionary<int, KeyboardState>();
		private KeyboardState baseState;

		internal KeyboardHandler(InputHandler owner)
		{
			this.owner = owner;
		}

		internal void Bind(Keys key, int index, KeyboardEvent keyboardEvent, InputDelegate handler, bool control, bool shift, object info)
		{
			binds.Add(new KeyBind { Key = key, Index = index, Event = keyboardEvent, Handler = handler,
				Combination = new InputCombination(new ButtonOrKey(key), control, shift), Info = info });
		}

		internal void ClearBinds()
		{
			binds.Clear();
		}

		/// <summary>
		/// Takes the keys held now as already seen.
		/// </summary>
		internal void Reset()
		{
			baseState = Keyboard.GetState();
			foreach (int index in new List<int>(lastStates.Keys))
				lastStates[index] = baseState;
		}

		/// <summary>
		/// Fires the binds of index for the keys that went down, are held or came up since the
		/// last call. While the game is inactive the state is only recorded.
		/// </summary>
		public void HandleEvents(TimeSpan totalGameTime, int index, bool isActive)
		{
			KeyboardState state = Keyboard.GetState();
			KeyboardState last;
			if (!lastStates.TryGetValue(index, out last))
				last = baseState;
			lastStates[index] = state;

			if (!isActive)
				return;

			foreach (Keys key in state.GetPressedKeys())
			{
				if (last.IsKeyDown(key))
				{
					Fire(totalGameTime, index, key, KeyboardEvent.HOLD, state);
				}
				else if (!owner.CaptureAnyKey(totalGameTime, new ButtonOrKey(key)))
				{
					Fire(totalGameTime, index, key, KeyboardEvent.TAP_DOWN, state);
				}
			}

			foreach (Keys key in last.GetPressedKeys())
			{
				if (state.IsKeyUp(key))
					Fire(totalGameTime, index, key, KeyboardEvent.TAP_UP, state);
			}
		}

		private void Fire(TimeSpan totalGameTime, int index, Keys key, KeyboardEvent keyboardEvent, KeyboardState state)
		{
			// A modifier key does not count as held for its own bind.
			bool control = InputHandler.ModifierDown(state, Keys.LeftControl, Keys.RightControl, key);
			bool shift = InputHandler.ModifierDown(state, Keys.LeftShift, Keys.RightShift, key);

			foreach (KeyBind bind in binds.ToArray())
			{
				if (bind.Key == key && bind.Index == index && bind.Event == keyboardEvent &&
					bind.Combination.Control == control && bind.Combination.Shift == shift)
				{
					bind.Handler(totalGameTime, bind.Combination, bind.Info, keyboardEvent);
				}
			}
		}
	}
}
