using System;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Handler of a bound input; eventType is the KeyboardEvent or MouseEvent that fired.
	/// </summary>
	public delegate void InputDelegate(TimeSpan totalGameTime, InputCombination input, object info, Enum eventType);
}
