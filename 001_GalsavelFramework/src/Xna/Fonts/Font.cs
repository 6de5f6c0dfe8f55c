using TextureFontLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Galsavel.Framework.IO;


namespace Galsavel.Framework.Xna.Fonts
{
	public class FontNotFoundException : CustomException
	{
		public FontNotFoundException(string fontName)
			: base(string.Format("Font '{0}' was not found.", fontName))
		{
		}

		public FontNotFoundException(string fontName, System.Exception innerEx)
			: base(string.Format("Font '{0}' was not found.", fontName), innerEx)
		{
		}
	}

	public class FontDecorationException : CustomException
	{
		public FontDecorationException(string fontName, string notFound, string substitute)
			: base(string.Format("Decoration {0} for font '{1}' not found, substituting {2}.", notFound, fontName, substitute))
		{
		}

		public FontDecorationException(string fontName, string notFound, string substitute, System.Exception innerEx)
			: base(string.Format("Decoration {0} for font '{1}' not found, substituting {2}.", notFound, fontName, substitute), innerEx)
		{
		}
	}



	/// <summary>
	/// A family of up to four texture fonts (normal, bold, italic, bold italic), drawn at any point
	/// size by scaling relative to DefaultSize.
	/// </summary>
	public class Font
	{
		public string Name { get; private set; }
		public float DefaultSize { get; private set; }

		private TextureFont normalFont;
		private TextureFont boldFont;
		private TextureFont italicFont;
		private TextureFont boldItalicFont;

		private bool disposed;


		/// <summary>
		/// Creates a new font out of an existing collection of texture fonts.
		/// Expects at least the normal font to be non-null, although if it is not, may substitute one of the others.
		/// </summary>
		/// <param name="name">Display name for the font, used primarily for debugging purposes.</param>
		public Font(string name, TextureFont normalFont, TextureFont boldFont, TextureFont italicFont, TextureFont boldItalicFont)
		{
			Name = name;
			disposed = false;

			this.normalFont = normalFont;
			this.boldFont = boldFont;
			this.italicFont = italicFont;
			this.boldItalicFont = boldItalicFont;

			// DefaultSize comes from the first non-null style in the order normal, bold, italic,
			// bold italic; all sizes are scaled against it.
			if (this.normalFont != null)
				DefaultSize = this.normalFont.FontInfo.PointSize;
			else if (this.boldFont != null)
				DefaultSize = this.boldFont.FontInfo.PointSize;
			else if (this.italicFont != null)
				DefaultSize = this.italicFont.FontInfo.PointSize;
			else if (this.boldItalicFont != null)
				DefaultSize = this.boldItalicFont.FontInfo.PointSize;
		}


		/// <summary>
		/// Gets a font based on the desired decoration.
		/// If the requested decoration is not available, it will substitute whatever 
		/// is available.  A log will be written noting the substitution.
		/// </summary>
		private TextureFont GetFont(bool bold, bool italic)
		{
			// When the requested style is missing, the closest existing style is used and a
			// warning is logged; nothing is thrown.
			FontDecorationException substitution = null;
			TextureFont font;

			if (!bold && !italic)
			{
				if (normalFont != null)
					font = normalFont;
				else if (boldFont != null)
				{
					substitution = new FontDecorationException(Name, "default", "bold");
					font = boldFont;
				}
				else if (italicFont != null)
				{
					substitution = new FontDecorationException(Name, "default", "italic");
					font = italicFont;
				}
				else
				{
					// This last fallback can still be null if no styles exist; Load refuses that
					// case, but the constructor does not.
					substitution = new FontDecorationException(Name, "default", "bolditalic");
					font = boldItalicFont;
				}
			}
			else if (bold && !italic)
			{
				if (boldFont != null)
					font = boldFont;
				else if (normalFont != null)
				{
					substitution = new FontDecorationException(Name, "bold", "default");
					font = normalFont;
				}
				else if (boldItalicFont != null)
				{
					substitution = new FontDecorationException(Name, "bold", "bolditalic");
					font = boldItalicFont;
				}
				else
				{
					substitution = new FontDecorationException(Name, "bold", "italic");
					font = italicFont;
				}
			}
			else if (!bold && italic)
			{
				if (italicFont != null)
					font = italicFont;
				else if (boldItalicFont != null)
				{
					substitution = new FontDecorationException(Name, "italic", "bolditalic");
					font = boldItalicFont;
				}
				else if (normalFont != null)
				{
					substitution = new FontDecorationException(Name, "italic", "default");
					font = normalFont;
				}
				else
				{
					substitution = new FontDecorationException(Name, "italic", "bold");
					font = boldFont;
				}
			}
			else // bold && italic
			{
				if (boldItalicFont != null)
					font = boldItalicFont;
				else if (boldFont != null)
				{
					substitution = new FontDecorationException(Name, "bolditalic", "bold");
					font = boldFont;
				}
				else if (italicFont != null)
				{
					substitution = new FontDecorationException(Name, "bolditalic", "italic");
					font = italicFont;
				}
				else
				{
					substitution = new FontDecorationException(Name, "bolditalic", "default");
					font = normalFont;
				}
			}

			if (substitution != null)
				Dev.WriteLine(LogType.Warning, substitution.Message);

			return font;
		}




		/// <summary>
		/// Writes a string of text to the screen with a specific font size.
		/// </summary>
		/// <param name="text">What to write.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="x">The upper-left corner of the text.</param>
		/// <param name="y">The upper-left corner of the text.</param>
		/// <param name="color">The color to render the text.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		/// <param name="speed">If you want the text to fade in at an individual letter level, specify a speed here.  Otherwise, leave at 0 to display the strings normally.</param>
		/// <param name="visible">If you want to create the string saved for later drawing leave visible as false, otherwise specify true if you want it to show immediately.</param>
		public SpriteString CreateString(string text, float size, float x, float y, Color color, bool bold = false, bool italic = false, int maxWidth = 0, int speed = 0, bool visible = true)
		{
			return CreateString(text, 
				size, 
				(int)System.Math.Round(x), 
				(int)System.Math.Round(y), 
				color, 
				bold,
				italic,
				maxWidth, 
				speed, 
				visible);
		}

		/// <summary>
		/// Writes a string of text to the screen with a specific font size.
		/// </summary>
		/// <param name="text">What to write.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="pos">The upper-left corner of the text.</param>
		/// <param name="color">The color to render the text.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		/// <param name="speed">If you want the text to fade in at an individual letter level, specify a speed here.  Otherwise, leave at 0 to display the strings normally.</param>
		/// <param name="visible">If you want to create the string saved for later drawing leave visible as false, otherwise specify true if you want it to show immediately.</param>
		public SpriteString CreateString(string text, float size, Vector2 pos, Color color, bool bold = false, bool italic = false, int maxWidth = 0, int speed = 0, bool visible = true)
		{
			return CreateString(text, size, pos.X, pos.Y, color, bold, italic, maxWidth, speed, visible);
		}

		/// <summary>
		/// Writes a string of text to the screen with a specific font size.
		/// </summary>
		/// <param name="text">What to write.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="x">The upper-left corner of the text.</param>
		/// <param name="y">The upper-left corner of the text.</param>
		/// <param name="color">The color to render the text.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		/// <param name="speed">If you want the text to fade in at an individual letter level, specify a speed here.  Otherwise, leave at 0 to display the strings normally.</param>
		/// <param name="visible">If you want to create the string saved for later drawing leave visible as false, otherwise specify true if you want it to show immediately.</param>
		public SpriteString CreateString(string text, float size, int x, int y, Color color, bool bold = false, bool italic = false, int maxWidth = 0, int speed = 0, bool visible = true)
		{
			TextureFont font = GetFont(bold, italic);

			// Return 1-time use string
			return font.CreateString(text, x, y, color, maxWidth, speed, visible, size / DefaultSize);
		}


		/// <summary>
		/// Writes a string of text to the screen with a specific font size.
		/// Convenience method for single-display-only text.  To create a 
		/// reusable displaying SpriteString, use CreateString instead.
		/// </summary>
		/// <param name="batch">The batch to perform the drawing operation.</param>
		/// <param name="text">What to write.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="x">The upper-left corner of the text.</param>
		/// <param name="y">The upper-left corner of the text.</param>
		/// <param name="color">The color to render the text.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		public void DrawString(SpriteBatch batch, string text, float size, float x, float y, Color color, bool bold = false, bool italic = false, int maxWidth = 0)
		{
			DrawString(batch, text, size, (int)System.Math.Round(x), (int)System.Math.Round(y), color, bold, italic, maxWidth);
		}

		/// <summary>
		/// Writes a string of text to the screen with a specific font size.
		/// Convenience method for single-display-only text.  To create a 
		/// reusable displaying SpriteString, use CreateString instead.
		/// </summary>
		/// <param name="batch">The batch to perform the drawing operation.</param>
		/// <param name="text">What to write.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="pos">The upper-left corner of the text.</param>
		/// <param name="color">The color to render the text.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		public void DrawString(SpriteBatch batch, string text, float size, Vector2 pos, Color color, bool bold = false, bool italic = false, int maxWidth = 0)
		{
			DrawString(batch, text, size, pos.X, pos.Y, color, bold, italic, maxWidth);
		}

		/// <summary>
		/// Writes a string of text to the screen with a specific font size.
		/// Convenience method for single-display-only text.  To create a 
		/// reusable displaying SpriteString, use CreateString instead.
		/// </summary>
		/// <param name="batch">The batch to perform the drawing operation.</param>
		/// <param name="text">What to write.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="x">The upper-left corner of the text.</param>
		/// <param name="y">The upper-left corner of the text.</param>
		/// <param name="color">The color to render the text.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		public void DrawString(SpriteBatch batch, string text, float size, int x, int y, Color color, bool bold = false, bool italic = false, int maxWidth = 0)
		{
			// The string is built and drawn at once and then dropped; callers that draw every
			// frame should keep a CreateString result instead.
			SpriteString str = CreateString(text, size, x, y, color, bold, italic, maxWidth);
			str.Draw(batch);
		}


		/// <summary>
		/// Calculates how wide this string will be when drawn with the chosen size.
		/// Considers newlines, and the longest written line of the set will return.
		/// Does not consider trailing whitespace.
		/// </summary>
		/// <param name="text">String to calculate on.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		public int CalcWidth(string text, float size, bool bold = false, bool italic = false, int maxWidth = 0)
		{
			// maxWidth is converted into unscaled font units before measuring, and the result is
			// scaled back. For example, at 2x, a 200 px wrap width becomes 100 units, and a
			// measured 90 becomes 180 px.
			return (int)System.Math.Round(GetFont(bold, italic).CalcWidth(text, Calc.Round(maxWidth * (DefaultSize / size))) * (size / DefaultSize));
		}


		/// <summary>
		/// Calculates how big this string will be when drawn with the chosen size.
		/// Considers newlines, and the longest written line of the set will return.
		/// Does not consider trailing whitespace.
		/// </summary>
		/// <param name="text">String to calculate on.</param>
		/// <param name="size">The size to scale the font to.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		/// <param name="maxWidth">Maximum width the text can use before wrapping to the next line.  Leave at 0 for no wrapping.</param>
		public Point CalcDimensions(string text, float size, bool bold = false, bool italic = false, int maxWidth = 0)
		{
			SpriteString sstr = CreateString(text, size, Vector2.Zero, Color.White, bold, italic, maxWidth);
			return new Point(sstr.Width, sstr.Height);
		}


		/// <summary>
		/// Returns (as a substring of the given string) all of the characters of the given string
		/// up until the point at which there is no room for the "..." or the end of the string is reached. The "..." will be
		/// added at the end of the substring out to maxWidth.
		/// </summary>
		/// <param name="text">String to clip</param>
		/// <param name="size">The size of the text.</param>
		/// <param name="maxWidth">Width of area to draw string.</param>
		/// <param name="bold">Whether or not we want bold text.</param>
		/// <param name="italic">Whether or not we want italic text.</param>
		public string ClipString(string text, float size, int maxWidth, bool bold = false, bool italic = false)
		{
			int end = 0;
			TextureFont font = GetFont(bold, italic);
			// GetClipChar works in unscaled units, so maxWidth is divided by the scale the same
			// way CalcWidth does.
			end = font.GetClipChar(text, Calc.Round((maxWidth * (DefaultSize / size))));
			// When the clip point reaches the last character or beyond, the text fits and is
			// returned unchanged.
			if (end >= text.Length - 1)
				return text;

			// end + 1 characters fit; three are dropped to make room for "...", and if three or
			// fewer fit, an empty string is returned.
			if (end - 2 > 0)
				return text.Substring(0, end - 2) + "...";
			return "";
		}


		/// <summary>
		/// Returns the line height of the font based on the specified point size without any scalar applied.
		/// </summary>
		public int GetLineSize(bool bold = false, bool italic = false)
		{
			return GetFont(bold, italic).LineSize;
		}

		/// <summary>
		/// Returns the line height of the font based on the specified point size.
		/// </summary>
		public int GetLineSize(float size, bool bold = false, bool italic = false)
		{
			// The line height is scaled and rounded to whole pixels. For example, 18 px at 12
			// points, drawn at 16 points, gives 24.
			return (int)System.Math.Round(GetFont(bold, italic).LineSize * (size / DefaultSize));
		}


		public override string ToString()
		{
			string str = GetType().Name;
			if (!string.IsNullOrEmpty(Name))
				str += ":" + Name;

			return str;
		}


		/// <summary>
		/// Dispose fonts.
		/// </summary>
		public void Dispose()
		{
			if (normalFont != null)
				normalFont.Dispose();
			normalFont = null;

			if (boldFont != null)
				boldFont.Dispose();
			boldFont = null;

			if (italicFont != null)
				italicFont.Dispose();
			italicFont = null;

			if (boldItalicFont != null)
				boldItalicFont.Dispose();
			boldItalicFont = null;

			// The style fields are nulled, so any later call to GetFont returns null.
			disposed = true;
		}


		/// <summary>
		/// Helper method for loading all known decorations for a font via the content manager.
		/// </summary>
		public static Font Load(ContentManager manager, string name, string file)
		{
			TextureFont normal = null;
			TextureFont bold = null;
			TextureFont italic = null;
			TextureFont boldItalic = null;


			// Only styles whose .nfo asset exists under the content root are loaded; the rest stay
			// null.
			if (manager.Exists<TextureFontInfo>(file + ".nfo"))
				normal = new TextureFont(manager.Load<TextureFontInfo>(file + ".nfo"), manager.Load<Texture2D>(file));

			if (manager.Exists<TextureFontInfo>(file + " bold.nfo"))
				bold = new TextureFont(manager.Load<TextureFontInfo>(file + " bold.nfo"), manager.Load<Texture2D>(file + " bold"));

			if (manager.Exists<TextureFontInfo>(file + " italic.nfo"))
				italic = new TextureFont(manager.Load<TextureFontInfo>(file + " italic.nfo"), manager.Load<Texture2D>(file + " italic"));

			if (manager.Exists<TextureFontInfo>(file + " bold italic.nfo"))
				boldItalic = new TextureFont(manager.Load<TextureFontInfo>(file + " bold italic.nfo"), manager.Load<Texture2D>(file + " bold italic"));


			// Need at least one valid font!
			if (normal == null && bold == null && italic == null && boldItalic == null)
				throw new FontNotFoundException(name);

			return new Font(name, normal, bold, italic, boldItalic);
		}

		public bool IsDisposed
		{
			get
			{
				// A font also counts as disposed when any of its textures were disposed elsewhere,
				// for example by unloading a content manager.
				if (this.disposed ||

					(this.normalFont != null && this.normalFont.Texture != null && this.normalFont.Texture.IsDisposed) ||
					(this.boldFont != null && this.boldFont.Texture != null && this.boldFont.Texture.IsDisposed) ||
					(this.italicFont != null && this.italicFont.Texture != null && this.italicFont.Texture.IsDisposed) ||
					(this.boldItalicFont != null && this.boldItalicFont.Texture != null && this.boldItalicFont.Texture.IsDisposed))

					return true;

				return false;
			}
		}
	}
}
