// Stand-in for TextureFontLib's TextureFontInfo (the outside bitmap-font library that Font.cs uses).
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace TextureFontLib
{
	/// <summary>
	/// The metrics of one bitmap font: its point size, the height of a line and where each
	/// character's glyph lies in the font texture. A glyph's width is also how far the pen moves.
	/// </summary>
	public class TextureFontInfo
	{
		private Dictionary<char, Rectangle> glyphs;

		public TextureFontInfo(float pointSize, int lineSize, Dictionary<char, Rectangle> glyphs)
		{
			PointSize = pointSize;
			LineSize = lineSize;
			this.glyphs = glyphs;
		}

		public float PointSize { get; private set; }

		public int LineSize { get; private set; }

		/// <summary>
		/// Finds the source rectangle of a character; false for characters the font lacks.
		/// </summary>
		public bool TryGetGlyph(char c, out Rectangle source)
		{
			return glyphs.TryGetValue(c, out source);
		}
	}
}
