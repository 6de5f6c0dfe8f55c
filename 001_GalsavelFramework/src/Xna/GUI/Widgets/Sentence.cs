/*
 * Wraps a string so a console command can declare an argument that takes the rest of the input
 * line, spaces included; it converts implicitly to and from string.
 */
using System;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public struct Sentence : IFormattable
	{
		public Sentence(string str)
		{
			value = str;
		}

		string value;
		public string Value { get { return value; } }

		public static implicit operator string(Sentence str) { return str.value; }

		public static implicit operator Sentence(string str) { return new Sentence(str); }

		public override string ToString() { return value.ToString(); }

		public string ToString(IFormatProvider formatProvider) { return value.ToString(formatProvider); }

		public string ToString(string format, IFormatProvider formatProvider) { return value.ToString(formatProvider); }
	}
}
