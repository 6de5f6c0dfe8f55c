namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Something waiting for an input to bind: it gets the captured input or is told the bind
	/// was cancelled.
	/// </summary>
	public interface IKeybinder
	{
		void BindKey(ButtonOrKey input);
		void CancelBind();
	}
}
