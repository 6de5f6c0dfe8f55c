namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// A mouse button. LMB, LeftButton and Left are three names of the one left button.
	/// </summary>
	public enum MouseButton
	{
		None = 0,
		LMB = 1,
		LeftButton = LMB,
		Left = LMB,
		RMB = 2,
		MMB = 3
	}
}
