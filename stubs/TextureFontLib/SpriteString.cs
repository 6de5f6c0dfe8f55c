// Stand-in for TextureFontLib's SpriteString (the outside bitmap-font library that Font.cs uses).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TextureFontLib
{
	/// <summary>
	/// A string laid out by TextureFont: draws each glyph from the font texture through a
	/// SpriteBatch. Width and Height are the drawn (scaled) size.
	/// </summary>
	public class SpriteString
	{
		internal struct Glyph
		{
			public Rectangle Source;
			public Vector2 Position;

			public Glyph(Rectangle source, Vector2 position)
			{
				Source = source;
				Position = position;
			}
		}

		private Texture2D texture;
		private List<Glyph> glyphs;
		private Color color;
		private float scale;
		private int speed;
		// How far the fade-in has come, in alpha steps: letter i shows with alpha
		// progress - 255 * i (clamped), so letters appear one after another.
		private float progress;

		internal SpriteString(Texture2D texture, List<Glyph> glyphs, Color color, float scale, int speed, bool visible, int width, int height)
		{
			this.texture = texture;
			this.glyphs = glyphs;
			this.color = color;
			this.scale = scale;
			this.speed = speed;
			progress = visible || speed <= 0 ? float.MaxValue : 0f;
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }

		public int Height { get; private set; }

		/// <summary>
		/// Draws the glyphs; a string fading in moves on by speed each time it is drawn.
		/// </summary>
		public void Draw(SpriteBatch batch)
		{
			if (progress < float.MaxValue)
				progress += speed;

			for (int i = 0; i < glyphs.Count; i++)
			{
				float alpha = System.Math.Min(System.Math.Max(progress - 255f * i, 0f), 255f) / 255f;
				if (alpha <= 0f)
					break;
				batch.Draw(texture, glyphs[i].Position, glyphs[i].Source, alpha < 1f ? color * alpha : color,
					0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
			}
		}
	}
}
