/*
 * Immutable pairing of a horizontal and a vertical alignment, fixed at construction, with presets
 * for the four corners and the centre.
 */
namespace Galsavel.Framework.Xna.GUI
{
	public struct TextAlign
	{
		public TextAlign(HorizontalAlign hAlign, VerticalAlign vAlign)
		{
			this.horizontal = hAlign;
			this.vertical = vAlign;
		}

		HorizontalAlign horizontal;
		VerticalAlign vertical;

		public HorizontalAlign Horizontal { get { return this.horizontal; } }
		public VerticalAlign Vertical { get { return this.vertical; } }

		/// <summary>
		/// The presets are static but not readonly, so assigning one replaces it for every later
		/// reader.
		/// </summary>
		public static TextAlign TopLeft = new TextAlign(HorizontalAlign.Left, VerticalAlign.Top);
		public static TextAlign TopRight = new TextAlign(HorizontalAlign.Right, VerticalAlign.Top);
		public static TextAlign BottomLeft = new TextAlign(HorizontalAlign.Left, VerticalAlign.Bottom);
		public static TextAlign BottomRight = new TextAlign(HorizontalAlign.Right, VerticalAlign.Bottom);
		public static TextAlign Center = new TextAlign(HorizontalAlign.Center, VerticalAlign.Center);
	}
}
