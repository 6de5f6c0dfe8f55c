namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Asks for the next input to be captured and handed to the keybinder.
	/// </summary>
	public delegate void KeybindHandler(IKeybinder keybinder);
}
