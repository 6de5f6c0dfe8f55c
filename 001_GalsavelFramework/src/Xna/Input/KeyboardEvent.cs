namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// When a key bind fires: on the frame the key goes down, on the frame it comes up, or on
	/// every frame it is held.
	/// </summary>
	public enum KeyboardEvent
	{
		TAP_DOWN,
		TAP_UP,
		HOLD
	}
}
