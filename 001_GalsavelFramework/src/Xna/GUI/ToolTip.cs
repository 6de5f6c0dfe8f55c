/*
 * Holds a tooltip's text, font and look, and raises the dirty flag on every property write so
 * whatever draws it can tell when its layout is stale and then clear IsDirty. The constructor
 * assigns through the properties, so a new tooltip starts dirty. The four style booleans read and
 * rewrite single bits of the Style mask through Style itself, so they mark it dirty too.
 */
using System;
using Microsoft.Xna.Framework;
using Galsavel.Framework.BitOps;
using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI {
	public class ToolTip {
		private string title;
		private string text;
		private ToolTipStyle style;
		private Font font;
		private Color color;
		private float opacity;
		private int maxWidth;
		private float fontSize;
		private Padding padding;
		private TimeSpan delay;
		private bool dirty;

		#region Constructors

		/// <param name="fontSize">Defaults to `font.DefaultSize`</param>
		public ToolTip(Font font, string text, ToolTipStyle style,
			int maxWidth, TimeSpan delay,
			string title = null, Color? color = default(Color?),
			float opacity = 0.66f, float fontSize = 0, Padding? padding = null) {
			this.Font = font;
			this.Text = text;
			this.Title = title;
			this.Style = style;

			// Without a color, black is used.
			if ( color.HasValue ) {
				this.Color = color.Value;
			} else {
				this.Color = Color.Black;
			}

			this.Opacity = opacity;
			this.MaxWidth = maxWidth;
			
			// A font size of 0 means the font's DefaultSize, or 0 when the font is null, so an
			// explicit size of 0 cannot be kept.
			if ( fontSize != 0 ) {
				this.FontSize = fontSize;
			} else {
				this.FontSize = font != null ? font.DefaultSize : 0;
			}

			if ( padding.HasValue ) {
				this.Padding = padding.Value;
			} else {
				this.Padding = new Padding(8);
			}

			this.Delay = delay;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The constructor does not fall back on this; callers pass it as the style argument if
		/// they want it.
		/// </summary>
		public static ToolTipStyle DefaultStyle {
			get { return ToolTipStyle.TitleBold; }
		}

		public bool TitleBold {
			get { return Style.HasFlag(ToolTipStyle.TitleBold); }
			// The style is widened to uint, the TitleBold bit is set or cleared, and the result is
			// written back: Style 9 (TitleBold | TextItalic) set to false becomes 8.
			set {
				uint style = (uint)Style;
				if ( value ) {
					BitMask.Set(ref style, (uint)ToolTipStyle.TitleBold);
				} else {
					BitMask.Unset(ref style, (uint)ToolTipStyle.TitleBold);
				}

				Style = (ToolTipStyle)style;
			}
		}

		public bool TitleItalic {
			get { return Style.HasFlag(ToolTipStyle.TitleItalic); }
			set {
				uint style = (uint)Style;
				if ( value ) {
					BitMask.Set(ref style, (uint)ToolTipStyle.TitleItalic);
				} else {
					BitMask.Unset(ref style, (uint)ToolTipStyle.TitleItalic);
				}

				Style = (ToolTipStyle)style;
			}
		}

		public bool TextBold {
			get { return Style.HasFlag(ToolTipStyle.TextBold); }
			set {
				uint style = (uint)Style;
				if ( value ) {
					BitMask.Set(ref style, (uint)ToolTipStyle.TextBold);
				} else {
					BitMask.Unset(ref style, (uint)ToolTipStyle.TextBold);
				}

				Style = (ToolTipStyle)style;
			}
		}

		public bool TextItalic {
			get { return Style.HasFlag(ToolTipStyle.TextItalic); }
			set {
				uint style = (uint)Style;
				if ( value ) {
					BitMask.Set(ref style, (uint)ToolTipStyle.TextItalic);
				} else {
					BitMask.Unset(ref style, (uint)ToolTipStyle.TextItalic);
				}

				Style = (ToolTipStyle)style;
			}
		}

		public string Title {
			get { return title; }
			set {
				title = value;
				dirty = true;
			}
		}

		public string Text {
			get { return text; }
			set {
				text = value;
				dirty = true;
			}
		}

		public ToolTipStyle Style {
			get { return style; }
			set {
				style = value;
				dirty = true;
			}
		}

		public Font Font {
			get { return font; }
			set {
				font = value;
				dirty = true;
			}
		}
		
		public Color Color {
			get { return color; }
			set {
				color = value;
				dirty = true;
			}
		}

		public float Opacity {
			get { return opacity; }
			set {
				opacity = value;
				dirty = true;
			}
		}

		public int MaxWidth {
			get { return maxWidth; }
			set {
				maxWidth = value;
				dirty = true;
			}
		}

		/// <summary>
		/// Get or set the size of the font to use.
		/// Defaults to font.DefaultSize.
		/// </summary>
		public float FontSize {
			get { return fontSize; }
			set {
				fontSize = value;
				dirty = true;
			}
		}

		public Padding Padding {
			get { return padding; }
			set {
				padding = value;
				dirty = true;
			}
		}

		public TimeSpan Delay {
			get { return delay; }
			set {
				delay = value;
				dirty = true;
			}
		}

		/// <summary>
		/// Writable so the consumer can reset it after catching up with the changes; the other
		/// setters only ever set it to true.
		/// </summary>
		public bool IsDirty {
			get { return dirty; }
			set { dirty = value; }
		}

		#endregion
	}
}
