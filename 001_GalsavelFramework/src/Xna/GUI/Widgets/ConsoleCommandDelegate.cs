namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// Runs a console command with its arguments already converted to the command's types.
	/// </summary>
	public delegate void ConsoleCommandDelegate(ConsoleCommand command, object[] args);
}
