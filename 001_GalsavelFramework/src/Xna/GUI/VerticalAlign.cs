namespace Galsavel.Framework.Xna.GUI
{
	/// <summary>
	/// Vertical placement of text inside its area.
	/// </summary>
	public enum VerticalAlign
	{
		Top,
		Center,
		Bottom
	}
}
