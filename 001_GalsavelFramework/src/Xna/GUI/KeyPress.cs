namespace Galsavel.Framework.Xna.GUI
{
	/// <summary>
	/// Raised for each typed character of a focused widget. Setting received keeps the widget's own
	/// KeyPressed from handling the character; the return value tells whether the input was taken.
	/// </summary>
	public delegate bool KeyPress(Widget sender, char c, out bool received);
}
