namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Where a pixel of an isometric tile's bounding box lies: inside the diamond or in one of
	/// the four corners outside it.
	/// </summary>
	public enum TileQuadrant
	{
		Center,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
}
