using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
    /// <summary>
    /// A panel: a background of one colour at its own opacity, framed by a one pixel border.
    /// </summary>
    public class FrameWidget : Widget
    {
        /// <summary>
        /// One 1x1 white texture shared by every frame, created on first draw.
        /// </summary>
        private static Texture2D _frameTexture;

        private Color color;
        private float backgroundOpacity;

        public FrameWidget(Color color, int x, int y, int width, int height, float opacity)
            : this("", color, x, y, width, height, opacity) { }

        public FrameWidget(string name, Color color, int x, int y, int width, int height, float opacity)
            : base(name, x, y, width, height)
        {
            this.color = color;
            this.backgroundOpacity = opacity;
        }

        /// <summary>
        /// Gets or sets the opacity of the background; the widget's own opacity applies on top.
        /// </summary>
        public float BackgroundOpacity
        {
            get { return this.backgroundOpacity; }
            set { this.backgroundOpacity = value; }
        }

        protected override void Render(SpriteBatch batch, int x, int y)
        {
            if (_frameTexture == null)
            {
                _frameTexture = new Texture2D(GuiManager.GraphicsDevice, 1, 1);
                _frameTexture.SetData(new Color[] { Color.White });
            }

            batch.Draw(_frameTexture, new Rectangle(x, y, windowArea.Width, windowArea.Height), this.color * this.backgroundOpacity * Opacity);

            batch.Draw(_frameTexture, new Rectangle(x, y, windowArea.Width, 1), Color.Gray * Opacity);
            batch.Draw(_frameTexture, new Rectangle(x, y, 1, windowArea.Height), Color.Gray * Opacity);
            batch.Draw(_frameTexture, new Rectangle(x, y + windowArea.Height - 1, windowArea.Width, 1), Color.Gray * Opacity);
            batch.Draw(_frameTexture, new Rectangle(x + windowArea.Width - 1, y, 1, windowArea.Height), Color.Gray * Opacity);
        }
    }
}
