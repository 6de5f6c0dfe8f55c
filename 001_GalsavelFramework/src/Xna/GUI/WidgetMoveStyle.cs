namespace Galsavel.Framework.Xna.GUI
{
	/// <summary>
	/// Path taken by Widget.MoveTo: a straight line, or along two sides of a rectangle with X first
	/// (RECTANGLEX) or Y first (RECTANGLEY).
	/// </summary>
	public enum WidgetMoveStyle
	{
		LINEAR,
		RECTANGLEX,
		RECTANGLEY
	}
}
