namespace Galsavel.Framework.Xna.GUI
{
	/// <summary>
	/// Supplies the clipboard contents to GUIManager.GetClipboardData; text is returned as a string.
	/// </summary>
	public delegate object GetClipboardDataDelegate();
}
