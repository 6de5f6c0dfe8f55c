using System;

namespace Galsavel.Framework.Xna.Input
{
	/// <summary>
	/// Source of typed text: Buffer holds the characters typed since the last ClearBuffer.
	/// </summary>
	public interface ITextInput : IDisposable
	{
		string Buffer { get; }
		void ClearBuffer();
	}
}
