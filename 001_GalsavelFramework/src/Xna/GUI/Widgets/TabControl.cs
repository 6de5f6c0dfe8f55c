using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Galsavel.Framework.Xna.Fonts;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    /// <summary>
    /// A tab header: a frame with its text centred. The selected tab shows its background at full
    /// opacity, the others at half of it.
    /// </summary>
    public class TabControl : FrameWidget
    {
        private string text;
        private bool selected;
        private float opacity;

        /// <param name="fontSize">font size, or 0 to use the font's default size</param>
        /// <param name="opacity">background opacity of the selected tab</param>
        public TabControl(Rectangle area, string text, Font font, float fontSize, float opacity, Color color)
            : base("", color, area.X, area.Y, area.Width, area.Height, opacity)
        {
            this.text = text;
            this.opacity = opacity;
            this.Font = font;
            this.FontSize = fontSize == 0 ? font.DefaultSize : fontSize;
            this.Selected = false;
        }

        protected override void Render(SpriteBatch batch, int x, int y)
        {
            base.Render(batch, x, y);

            // Text too wide for the tab is cut short with "...".
            string shown = Font.ClipString(this.text, FontSize, windowArea.Width);
            int width = Font.CalcWidth(shown, FontSize);
            int height = Font.GetLineSize(FontSize);
            Font.DrawString(batch, shown, FontSize, x + (windowArea.Width - width) / 2, y + (windowArea.Height - height) / 2, FontColor * Opacity);
        }

        public string Text
        {
            get { return this.text; }
        }

        public bool Selected
        {
            get { return this.selected; }
            set
            {
                this.selected = value;
                this.BackgroundOpacity = this.selected ? this.opacity : this.opacity / 2f;
            }
        }
    }
}
