namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// Raised when a keybind control takes focus and waits for the input to bind.
	/// </summary>
	public delegate void RequestKeybindHandler(KeybindControl sender);
}
