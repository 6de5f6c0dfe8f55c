namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// When a mouse bind fires: on the frame the button goes down, on the frame it comes up, or
	/// on a second press within the double click time.
	/// </summary>
	public enum MouseEvent
	{
		CLICK_DOWN,
		CLICK_UP,
		DOUBLE_CLICK
	}
}
