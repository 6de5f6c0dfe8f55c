namespace Galsavel.Framework.Xna.GUI
{
	/// <summary>
	/// Horizontal placement of text inside its area.
	/// </summary>
	public enum HorizontalAlign
	{
		Left,
		Center,
		Right
	}
}
