namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Which axes SpriteBatchExtensions.DrawCentered centres on.
	/// </summary>
	public enum CenterOptions
	{
		None,
		CenterX,
		CenterY,
		Center
	}
}
