using System;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Receives the next key or mouse button pressed after InputHandler.AnyKey.
	/// </summary>
	public delegate void AnyKeyDelegate(TimeSpan totalGameTime, ButtonOrKey input);
}
