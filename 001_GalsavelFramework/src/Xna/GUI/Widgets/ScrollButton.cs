/*
 * Arrow-style image button drawn from one texture rotated to its facing, with Up drawn unrotated.
 * Its opacity follows the mouse and the enable state: mid at rest, high on hover or release, full
 * while pressed and low when disabled.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Galsavel.Framework.Xna.Input;

namespace Galsavel.Framework.Xna.GUI.Widgets
{
	public class ScrollButton:ImageWidget
	{
		private ScrollButtonFacing facing;
		protected float lowOpacity=0.165f;
		protected float midOpacity=0.33f;
		protected float highOpacity=0.5f;

		public ScrollButton(SourceTexture texture, int x, int y,
			ScrollButtonFacing facing=ScrollButtonFacing.Up)
			:base(texture, x, y)
		{
			Init(facing);
			this.fadeDuration=TimeSpan.FromSeconds(0.15);
		}

		/// <summary>
		/// The clone takes the texture, window area and facing, but fadeDuration is not set here.
		/// </summary>
		public ScrollButton(ScrollButton cloneSource)
			:base(cloneSource.texture, cloneSource.windowArea)
		{
			Init(cloneSource.facing);
		}

		private void Init(ScrollButtonFacing facing)
		{
			SetOpacity(midOpacity, false);
			this.facing=facing;
		}

		protected override void MouseOver(int x, int y)
		{
			base.MouseOver(x, y);

			SetOpacity(highOpacity);
		}

		protected override void MouseOut(int x, int y)
		{
			base.MouseOut(x, y);

			SetOpacity(midOpacity);
		}

		protected override void MouseDown(int x, int y, MouseButton button)
		{
			base.MouseDown(x, y, button);
			SetOpacity(1.0f, false);
		}

		protected override void MouseUp(int x, int y, MouseButton button)
		{
			base.MouseUp(x, y, button);
			SetOpacity(highOpacity);
		}

		protected override void Disabled ()
		{
			base.Disabled();
			SetOpacity(lowOpacity);
		}

		protected override void Enabled()
		{
			base.Enabled();
			SetOpacity(midOpacity);
		}

		protected override void Render(SpriteBatch batch, int x, int y)
		{
			float rads=0;
			// Positive rotation turns clockwise on screen, so Right is a quarter turn and Left
			// three quarters.
			switch (this.facing)
			{
				case ScrollButtonFacing.Down:
					rads=MathHelper.Pi;
					break;
				case ScrollButtonFacing.Right:
					rads=MathHelper.PiOver2;
					break;
				case ScrollButtonFacing.Left:
					rads=(float)Math.PI+MathHelper.PiOver2;
					break;
			}

			// Drawing at the position plus half the texture size, with the texture centre as
			// origin, rotates it in place; Color.White times Opacity scales all four channels.
			if (this.texture!=null)
			{
				batch.Draw(texture,
					new Vector2(x+texture.Width/2f, y+texture.Height/2f), null,
					Color.White*this.Opacity, rads,
					new Vector2(texture.Width/2f, texture.Height/2f),
					1.0f, SpriteEffects.None, 0);
			}
		}
	}
}
