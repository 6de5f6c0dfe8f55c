// Stand-in for TextureFontLib's TextureFont (the outside bitmap-font library that Font.cs uses).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TextureFontLib
{
	/// <summary>
	/// A bitmap font: lays text out glyph by glyph in font units (the units of its texture), with
	/// newlines and word wrapping, and hands the result to a SpriteString to draw.
	/// </summary>
	public class TextureFont
	{
		public TextureFont(TextureFontInfo info, Texture2D texture)
		{
			FontInfo = info;
			Texture = texture;
		}

		public TextureFontInfo FontInfo { get; private set; }

		public Texture2D Texture { get; private set; }

		public int LineSize
		{
			get { return FontInfo.LineSize; }
		}

		/// <summary>
		/// Lays the text out at (x, y) drawn at the given scale; maxWidth is in drawn pixels (0 = no
		/// wrapping), speed the per-letter fade-in per draw (0 = none).
		/// </summary>
		public SpriteString CreateString(string text, int x, int y, Color color, int maxWidth, int speed, bool visible, float scale)
		{
			List<Line> lines = Layout(text, maxWidth > 0 ? maxWidth / scale : 0);
			List<SpriteString.Glyph> glyphs = new List<SpriteString.Glyph>();
			int width = 0;

			for (int l = 0; l < lines.Count; l++)
			{
				foreach (Placed p in lines[l].Glyphs)
				{
					if (char.IsWhiteSpace(p.Char))
						continue;
					glyphs.Add(new SpriteString.Glyph(p.Source, new Vector2(x + p.X * scale, y + l * LineSize * scale)));
				}
				if (lines[l].Width > width)
					width = lines[l].Width;
			}

			return new SpriteString(Texture, glyphs, color, scale, speed, visible,
				(int)System.Math.Round(width * scale), (int)System.Math.Round(lines.Count * LineSize * scale));
		}

		/// <summary>
		/// Width in font units of the widest line, wrapped at maxWidth font units (0 = no wrapping);
		/// trailing whitespace is not counted.
		/// </summary>
		public int CalcWidth(string text, int maxWidth)
		{
			int width = 0;
			foreach (Line line in Layout(text, maxWidth))
			{
				if (line.Width > width)
					width = line.Width;
			}
			return width;
		}

		/// <summary>
		/// Index of the last character of the text that still ends within maxWidth font units
		/// (-1 when none does).
		/// </summary>
		public int GetClipChar(string text, int maxWidth)
		{
			int pen = 0;
			for (int i = 0; i < text.Length; i++)
			{
				pen += GlyphWidth(text[i]);
				if (pen > maxWidth)
					return i - 1;
			}
			return text.Length - 1;
		}

		public void Dispose()
		{
			if (Texture != null)
				Texture.Dispose();
		}

		private int GlyphWidth(char c)
		{
			Rectangle source;
			return FontInfo.TryGetGlyph(c, out source) ? source.Width : 0;
		}

		private struct Placed
		{
			public char Char;
			public Rectangle Source;
			public int X;
		}

		private class Line
		{
			public List<Placed> Glyphs = new List<Placed>();

			/// <summary>
			/// Right edge of the last glyph that is not whitespace.
			/// </summary>
			public int Width
			{
				get
				{
					for (int i = Glyphs.Count - 1; i >= 0; i--)
					{
						if (!char.IsWhiteSpace(Glyphs[i].Char))
							return Glyphs[i].X + Glyphs[i].Source.Width;
					}
					return 0;
				}
			}
		}

		/// <summary>
		/// Splits the text into lines at newlines and, when maxWidth is above 0, before the word
		/// that would pass maxWidth (a word wider than a whole line is broken between letters).
		/// Characters the font lacks are skipped.
		/// </summary>
		private List<Line> Layout(string text, float maxWidth)
		{
			List<Line> lines = new List<Line>();
			Line line = new Line();
			lines.Add(line);
			int pen = 0;
			// Index in line.Glyphs of the first letter of the word being written.
			int wordStart = 0;
			bool afterSpace = true;

			foreach (char c in text ?? "")
			{
				if (c == '\n')
				{
					line = new Line();
					lines.Add(line);
					pen = 0;
					wordStart = 0;
					afterSpace = true;
					continue;
				}

				Rectangle source;
				if (!FontInfo.TryGetGlyph(c, out source))
					continue;

				bool space = char.IsWhiteSpace(c);
				if (!space && afterSpace)
					wordStart = line.Glyphs.Count;
				afterSpace = space;

				if (maxWidth > 0 && !space && pen + source.Width > maxWidth && line.Width > 0)
				{
					Line next = new Line();
					if (wordStart > 0 && line.Glyphs.Count > wordStart)
					{
						// Move the word started on this line down whole.
						int shift = line.Glyphs[wordStart].X;
						for (int i = wordStart; i < line.Glyphs.Count; i++)
						{
							Placed p = line.Glyphs[i];
							p.X -= shift;
							next.Glyphs.Add(p);
						}
						line.Glyphs.RemoveRange(wordStart, line.Glyphs.Count - wordStart);
						pen -= shift;
					}
					else
					{
						pen = 0;
					}
					// A word that fills the whole new line (or began at this letter) can only be
					// broken here, between letters.
					if (pen + source.Width > maxWidth && next.Glyphs.Count > 0)
					{
						lines.Add(next);
						next = new Line();
						pen = 0;
					}
					line = next;
					lines.Add(line);
					wordStart = 0;
				}

				line.Glyphs.Add(new Placed { Char = c, Source = source, X = pen });
				pen += source.Width;
			}

			return lines;
		}
	}
}
