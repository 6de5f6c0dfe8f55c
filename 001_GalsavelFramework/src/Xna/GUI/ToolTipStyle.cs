/*
 * Combinable bit flags for bold and italic title and text.
 */
using System;

namespace Galsavel.Framework.Xna.GUI {
	[Flags]
	public enum ToolTipStyle {
		TitleBold   = 1,
		TitleItalic = 2,
		TextBold    = 4,
		TextItalic  = 8
	}
}
