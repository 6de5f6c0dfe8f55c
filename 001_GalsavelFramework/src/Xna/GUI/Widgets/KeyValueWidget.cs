using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    /// <summary>
    /// One row of a property list: the key in the left half, the value in the right half, each
    /// clipped to its half.
    /// </summary>
    public class KeyValueWidget<T> : Widget
    {
        private Label keyLabel;
        private Label valueLabel;

        /// <param name="padding">space around the text of each half</param>
        /// <param name="fontSize">font size, or 0 to use the font's default size</param>
        /// <param name="align">horizontal placement of the value in its half</param>
        public KeyValueWidget(Font font, string key, int width, T value, int x, int y, Padding padding, float fontSize, HorizontalAlign align, bool bold, bool italic)
            : base(x, y, width, 0)
        {
            this.Font = font;
            this.FontSize = fontSize == 0 ? font.DefaultSize : fontSize;

            int height = font.GetLineSize(this.FontSize, bold, italic) + padding.Y;
            this.SetHeight(height);

            this.keyLabel = new Label(key, font, this.FontSize, 0, 0, width / 2, height, padding, false, bold, italic, false);
            this.keyLabel.TextAlign = new TextAlign(HorizontalAlign.Left, VerticalAlign.Center);
            this.AddChild(this.keyLabel);

            this.valueLabel = new Label(value.ToStringInvariant(), font, this.FontSize, width / 2, 0, width - width / 2, height, padding, false, bold, italic, false);
            this.valueLabel.TextAlign = new TextAlign(align, VerticalAlign.Center);
            this.AddChild(this.valueLabel);
        }
    }
}
