using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// Draws a texture stretched over its window area.
	/// </summary>
	public class ImageWidget : Widget
	{
		protected SourceTexture texture;

		/// <summary>
		/// The widget takes the size of the texture.
		/// </summary>
		public ImageWidget(SourceTexture texture, int x, int y)
			: this("", texture, x, y, texture.Width, texture.Height) { }

		public ImageWidget(SourceTexture texture, Rectangle windowArea)
			: base(windowArea)
		{
			this.texture = texture;
		}

		public ImageWidget(string name, SourceTexture texture, int x, int y, int width, int height)
			: base(name, x, y, width, height)
		{
			this.texture = texture;
		}

		protected override void Render(SpriteBatch batch, int x, int y)
		{
			if (this.texture != null)
				this.texture.Draw(batch, new Rectangle(x, y, windowArea.Width, windowArea.Height), Color.White * Opacity);
		}
	}
}
