using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// Text drawn inside an inner padding, placed by TextAlign, optionally word wrapped to the
	/// padded width and framed by a one pixel border. Labels clip their text to their own area.
	/// </summary>
	public class Label : Widget
	{
		/// <summary>
		/// One 1x1 white texture shared by every label, created on first use.
		/// </summary>
		private static Texture2D _borderTexture;

		private string text;
		private Padding textPadding;
		private TextAlign textAlign;
		private bool border;
		private bool bold;
		private bool italic;
		private bool autoSize;
		private bool wordWrap;
		private bool stripControlCodes;

		/// <summary>
		/// Creates an auto-sized label.
		/// </summary>
		public Label(string text, Font font, int x, int y, bool bold, bool italic)
			: this("", text, font, 0, x, y, 0, 0, Padding.Zero, false, bold, italic, true) { }

		/// <summary>
		/// Creates an auto-sized label.
		/// </summary>
		public Label(string name, string text, Font font, int x, int y, bool bold, bool italic)
			: this(name, text, font, 0, x, y, 0, 0, Padding.Zero, false, bold, italic, true) { }

		/// <summary>
		/// Creates an auto-sized label at a font size; a size of 0 uses the font's own size.
		/// </summary>
		public Label(string text, Font font, float size, int x, int y, bool bold = false, bool italic = false)
			: this("", text, font, size, x, y, 0, 0, Padding.Zero, false, bold, italic, true) { }

		/// <summary>
		/// Creates a label of a fixed size.
		/// </summary>
		public Label(string text, Font font, int x, int y, int width, int height, bool bold, bool italic)
			: this("", text, font, 0, x, y, width, height, Padding.Zero, false, bold, italic, false) { }

		public Label(string text, Font font, float size, int x, int y, int width, int height, Padding padding, bool border, bool bold, bool italic, bool autoSize)
			: this("", text, font, size, x, y, width, height, padding, border, bold, italic, autoSize) { }

		/// <summary>
		/// Creates a label.
		/// </summary>
		/// <param name="size">font size, or 0 to use the font's default size</param>
		/// <param name="padding">space between the label's edges and its text</param>
		/// <param name="border">whether a one pixel border is drawn around the label</param>
		/// <param name="autoSize">whether the label sizes itself to its text</param>
		public Label(string name, string text, Font font, float size, int x, int y, int width, int height, Padding padding, bool border, bool bold, bool italic, bool autoSize)
			: base(name, x, y, width, height)
		{
			this.text = text;
			this.textPadding = padding;
			this.textAlign = TextAlign.TopLeft;
			this.border = border;
			this.bold = bold;
			this.italic = italic;
			this.stripControlCodes = true;
			this.EnforceClipping = true;

			this.Font = font;
			this.FontSize = size == 0 ? font.DefaultSize : size;

			this.AutoSize = autoSize;
		}

		/// <summary>
		/// Fits the label to its text: with word wrap only the height follows the text, otherwise
		/// both sides do. An empty label keeps the height of one line.
		/// </summary>
		private void FitToText()
		{
			if (this.Font == null)
				return;

			Point size = this.TextSize;
			int height = System.Math.Max(size.Y, this.Font.GetLineSize(this.FontSize, this.bold, this.italic)) + this.textPadding.Y;
			if (this.wordWrap)
				this.SetHeight(height);
			else
				this.SetSize(size.X + this.textPadding.X, height);
		}

		private void TextLayoutChanged()
		{
			if (this.autoSize)
				this.FitToText();
		}

		protected override void FontSizeChanged(float fromSize, float toSize)
		{
			base.FontSizeChanged(fromSize, toSize);
			this.TextLayoutChanged();
		}

		/// <summary>
		/// The text as drawn: with StripControlCodes set, control characters other than line
		/// breaks are left out.
		/// </summary>
		protected string DisplayText
		{
			get
			{
				if (!this.stripControlCodes || this.text == null)
					return this.text;

				StringBuilder sb = new StringBuilder(this.text.Length);
				foreach (char c in this.text)
					if (c == '\n' || !char.IsControl(c))
						sb.Append(c);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Width available to the text, inside the padding.
		/// </summary>
		protected int TextAreaWidth
		{
			get { return this.windowArea.Width - this.textPadding.X; }
		}

		protected override void Render(SpriteBatch batch, int x, int y)
		{
			if (this.border)
			{
				int b = this.BorderSize;
				batch.Draw(this.borderTexture, new Rectangle(x, y, windowArea.Width, b), Color.Gray * Opacity);
				batch.Draw(this.borderTexture, new Rectangle(x, y, b, windowArea.Height), Color.Gray * Opacity);
				batch.Draw(this.borderTexture, new Rectangle(x, y + windowArea.Height - b, windowArea.Width, b), Color.Gray * Opacity);
				batch.Draw(this.borderTexture, new Rectangle(x + windowArea.Width - b, y, b, windowArea.Height), Color.Gray * Opacity);
			}

			string s = this.DisplayText;
			if (this.Font == null || string.IsNullOrEmpty(s))
				return;

			Point size = this.TextSize;
			int areaHeight = this.windowArea.Height - this.textPadding.Y;
			int tx = x + this.textPadding.Left;
			int ty = y + this.textPadding.Top;

			if (this.textAlign.Horizontal == HorizontalAlign.Center)
				tx += (this.TextAreaWidth - size.X) / 2;
			else if (this.textAlign.Horizontal == HorizontalAlign.Right)
				tx += this.TextAreaWidth - size.X;

			if (this.textAlign.Vertical == VerticalAlign.Center)
				ty += (areaHeight - size.Y) / 2;
			else if (this.textAlign.Vertical == VerticalAlign.Bottom)
				ty += areaHeight - size.Y;

			this.Font.DrawString(batch, s, this.FontSize, tx, ty, this.FontColor * Opacity, this.bold, this.italic, this.wordWrap ? this.TextAreaWidth : 0);
		}

		public virtual string Text
		{
			get { return this.text; }
			set
			{
				this.text = value;
				this.TextLayoutChanged();
			}
		}

		/// <summary>
		/// Gets the size of the text as drawn, without the padding; with word wrap it is wrapped
		/// to the padded width.
		/// </summary>
		public Point TextSize
		{
			get
			{
				string s = this.DisplayText;
				if (this.Font == null || string.IsNullOrEmpty(s))
					return Point.Zero;
				return this.Font.CalcDimensions(s, this.FontSize, this.bold, this.italic, this.wordWrap ? this.TextAreaWidth : 0);
			}
		}

		public TextAlign TextAlign
		{
			get { return this.textAlign; }
			set { this.textAlign = value; }
		}

		public Padding TextPadding
		{
			get { return this.textPadding; }
			set
			{
				this.textPadding = value;
				this.TextLayoutChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether the label sizes itself to its text; turning it on fits the label
		/// at once, and it keeps fitting while it stays on.
		/// </summary>
		public bool AutoSize
		{
			get { return this.autoSize; }
			set
			{
				this.autoSize = value;
				this.TextLayoutChanged();
			}
		}

		public bool WordWrap
		{
			get { return this.wordWrap; }
			set
			{
				this.wordWrap = value;
				this.TextLayoutChanged();
			}
		}

		public bool StripControlCodes
		{
			get { return this.stripControlCodes; }
			set
			{
				this.stripControlCodes = value;
				this.TextLayoutChanged();
			}
		}

		public bool Bold
		{
			get { return this.bold; }
			set
			{
				this.bold = value;
				this.TextLayoutChanged();
			}
		}

		public bool Italic
		{
			get { return this.italic; }
			set
			{
				this.italic = value;
				this.TextLayoutChanged();
			}
		}

		/// <summary>
		/// Gets the width of the border in pixels, 0 when the label has none.
		/// </summary>
		public int BorderSize
		{
			get { return this.border ? 1 : 0; }
		}

		protected Texture2D borderTexture
		{
			get
			{
				if (_borderTexture == null)
				{
					_borderTexture = new Texture2D(GuiManager.GraphicsDevice, 1, 1);
					_borderTexture.SetData(new Color[] { Color.White });
				}
				return _borderTexture;
			}
		}
	}
}
