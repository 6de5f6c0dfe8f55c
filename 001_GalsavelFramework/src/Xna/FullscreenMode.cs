namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Which display modes fullscreen may grow into when the exact size is missing: LetterBox
	/// keeps the width and allows a taller mode (bars above and below), PillarBox keeps the
	/// height and allows a wider mode (bars left and right).
	/// </summary>
	public enum FullscreenMode
	{
		LetterBox,
		PillarBox
	}
}
