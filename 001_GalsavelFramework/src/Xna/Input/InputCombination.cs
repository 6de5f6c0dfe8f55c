namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// A bound input: the key or mouse button and the modifier keys that must be held with it.
	/// </summary>
	public class InputCombination
	{
		public InputCombination(ButtonOrKey input, bool control, bool shift)
		{
			Input = input;
			Control = control;
			Shift = shift;
		}

		public ButtonOrKey Input { get; private set; }
		public bool Control { get; private set; }
		public bool Shift { get; private set; }
	}
}
