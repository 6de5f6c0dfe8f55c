using Galsavel.Framework.Xna.Fonts;
using Microsoft.Xna.Framework;
using Galsavel.Framework.Xna.GUI;
using Galsavel.Framework.Xna.Audio;
using System;
using Galsavel.Framework.Xna.Input;


namespace Galsavel.Framework.Xna.GUI.Widgets
{
	/// <summary>
	/// Button whose size follows its text: width is the text width plus horizontal padding, height
	/// is the line height plus vertical padding.
	/// </summary>
	public class ButtonWidget : Widget
	{
		/// <summary>
		/// One 1x1 white texture and one 1x16 gradient are shared by every button, created on first
		/// use by the borderTexture or glossTexture getters.
		/// </summary>
		private static Microsoft.Xna.Framework.Graphics.Texture2D _borderTexture = null;
		private static Microsoft.Xna.Framework.Graphics.Texture2D _glossTexture = null;

		public static Sound DefaultClickSound;

		/// <summary>
		/// The default padding, in pixels, to give to buttons that don't have
		/// an explicitly instantiated padding amount.
		/// </summary>
		public static Padding DefaultPadding = new Padding(15, 5);


		protected Padding padding;
		private string text;
		private bool skinned;
		private bool down;

		private Sound clickSound;


		
		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string text, Font font, int x, int y, bool skinned = true)
			: this("", text, font, x, y, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string name, string text, Font font, int x, int y, bool skinned = true)
			: this(name, text, font, 0, x, y, DefaultPadding, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string text, Font font, float ptSize, int x, int y, bool skinned = true)
			: this("", text, font, ptSize, x, y, skinned) { }
		
		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string name, string text, Font font, float ptSize, int x, int y, bool skinned = true)
			: this(name, text, font, ptSize, x, y, DefaultPadding, skinned) { }


		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string text, Font font, int x, int y, Padding padding, bool skinned = true)
			: this("", text, font, x, y, padding, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string name, string text, Font font, int x, int y, Padding padding, bool skinned = true)
			: this(name, text, font, 0, x, y, padding, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string text, Font font, float ptSize, int x, int y, Padding padding, bool skinned = true)
			: this("", text, font, ptSize, x, y, padding, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string name, string text, Font font, float ptSize, int x, int y, Padding padding, bool skinned = true)
			: base(name, x, y, 0, 0) 
		{
		    this.skinned = skinned;
			this.text = text;
            this.padding = padding;

            // Font must be set before the zero check and RecalculateWindowArea, both of which read
            // it; a null font throws here.
            Font = font;
            FontSize = ptSize;

            // A point size of 0 means "use the font's own size", so the text scale ends up as 1.
            if (FontSize == 0)
                FontSize = Font.DefaultSize;

			// Must run after text, padding and font size are assigned, since the button size is
			// derived from all three.
			RecalculateWindowArea();
			clickSound = DefaultClickSound;
        }


		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string text, Font font, int x, int y, int width, int height, bool skinned = true)
			: this("", text, font, x, y, width, height, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string name, string text, Font font, int x, int y, int width, int height, bool skinned = true)
			: this(name, text, font, 0, x, y, width, height, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string text, Font font,float ptSize, int x, int y, int width, int height, bool skinned = true)
			: this("", text, font, ptSize, x, y, width, height, skinned) { }

		/// <summary>
		/// Creates a new button that can respond to mouse clicks.
		/// </summary>
		public ButtonWidget(string name, string text, Font font, float ptSize, int x, int y, int width, int height, bool skinned = true)
			: this(name, text, font, ptSize, x, y, new Padding(width - font.CalcWidth(text, ptSize == 0 ? font.DefaultSize : ptSize), height - font.GetLineSize(ptSize == 0 ? font.DefaultSize : ptSize)), skinned) { }


		/// <summary>
		/// Adjusts the button size to compensate for an override font size.  Overridden here.
		/// </summary>
		protected override void FontSizeChanged(float fromSize, float toSize)
		{
			base.FontSizeChanged(fromSize, toSize);
			RecalculateWindowArea();
		}


		/// <summary>
		/// Changes the size of the button to fit the size of the text.
		/// </summary>
		private void RecalculateWindowArea()
		{
			// The padding totals are added once to each axis; drawing offsets the text by
			// padding.Left and padding.Top.
			SetSize(Font.CalcWidth(text, FontSize) + padding.X, Font.GetLineSize(FontSize) + padding.Y);
		}


		/// <summary>
		/// Changes the how we start rendering if we're not skinned.
		/// </summary>
		protected override void BeginRender(Microsoft.Xna.Framework.Graphics.SpriteBatch batch)
		{
			// Skinned buttons use the base batch setup; unskinned ones begin an immediate
			// alpha-blended batch of their own.
			if (skinned)
			{
				base.BeginRender(batch);
				return;
			}

			batch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Immediate, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend);
		}


		/// <summary>
		/// Render the button.
		/// </summary>
		protected override void Render(Microsoft.Xna.Framework.Graphics.SpriteBatch batch, int x, int y)
		{
            Point shift = new Point(0, 0);

			if (skinned)
			{
				// While pressed, the gloss and text shift one pixel down and right so the button
				// looks pushed in, but the border stays put.
				if (down)
				{
                    shift.X = 1;
                    shift.Y = 1;
				}

				// Gloss
				batch.Draw(this.glossTexture, new Rectangle(x + 2 + shift.X, y + 2 + shift.Y, windowArea.Width - 5, (windowArea.Height - 5) / 2), Color.White * 0.66f * Opacity);

				// Border
				batch.Draw(this.borderTexture, new Rectangle(x, y, windowArea.Width, 1), Color.Gray * Opacity);
				batch.Draw(this.borderTexture, new Rectangle(x, y, 1, windowArea.Height), Color.Gray * Opacity);
				// Math.Max keeps the bottom and right edges from landing at -1 on a zero-sized
				// button.
				batch.Draw(this.borderTexture, new Rectangle(x, y + Math.Max(windowArea.Height - 1, 0), windowArea.Width, 1), Color.Gray * Opacity);
				batch.Draw(this.borderTexture, new Rectangle(x + Math.Max(windowArea.Width - 1, 0), y, 1, windowArea.Height), Color.Gray * Opacity);
			}

			// Text
            Microsoft.Xna.Framework.Graphics.SamplerState samplerState = Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp;
			
			// Restart the batch with linear clamped sampling for the text
			batch.End();
			batch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Texture, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, samplerState, null, null);

			// Draw
			Font.DrawString(batch, text, FontSize, x + padding.Left + shift.X, y + padding.Top + shift.Y, FontColor * Opacity);
		}


		/// <summary>
		/// Changes the text displayed on the button.
		/// </summary>
		private void SetText(string text)
		{
			this.text = text;
			RecalculateWindowArea();
		}

		/// <summary>
		/// If the given coordinates are inside the button, depress the button.
		/// Otherwise, pop it back out.
		/// </summary>
		private void UpdateButtonState(int x, int y)
		{
			// Coordinates are local to the button; anything outside the 0..size range counts as
			// released.
			if (x < 0 || y < 0 || x >= windowArea.Width || y >= windowArea.Height)
				down = false;
			else
				down = true;
		}


		/// <summary>
		/// Update button state based on mouse position.
		/// </summary>
		protected override void MouseMove(int x, int y, int alphaX, int alphaY, bool leftButton, bool middleButton, bool rightButton)
		{
			// Only a drag with the left button held can press or release the button.
			if (leftButton)
				UpdateButtonState(x, y);
			
			base.MouseMove(x, y, alphaX, alphaY, leftButton, middleButton, rightButton);
		}

		/// <summary>
		/// Update button state based on mouse position.
		/// </summary>
		protected override void MouseDown(int x, int y, MouseButton button)
		{
			if (button == MouseButton.LeftButton)
				UpdateButtonState(x, y);
			
			base.MouseDown(x, y, button);
		}

		/// <summary>
		/// Unpress the button.
		/// </summary>
		protected override void MouseOut(int x,int y)
		{
			// Leaving the button always releases it, so a drag that ends outside does not stay
			// pressed.
			down = false;
			base.MouseOut(x, y);
		}

		/// <summary>
		/// Unpress the button when the left mouse button is released.
		/// </summary>
		protected override void MouseUp(int x,int y, MouseButton button)
		{
			if (button == MouseButton.LeftButton)
				down = false;
				
			base.MouseUp(x, y, button);
		}

		public override void Click()
		{
			// The click sound is optional; a null sound just skips playback.
			if (clickSound != null)
				clickSound.Play();

			base.Click();
		}


		/// <summary>
		/// Create textures if they weren't.
		/// </summary>
		private void CreateTextures()
		{
			// The device comes from GuiManager, so textures cannot be made before it exists.
			_borderTexture = new Microsoft.Xna.Framework.Graphics.Texture2D(GuiManager.GraphicsDevice, 1, 1);

			Microsoft.Xna.Framework.Color[] data = {
				Color.White
			};

			_borderTexture.SetData(data);


			_glossTexture = new Microsoft.Xna.Framework.Graphics.Texture2D(GuiManager.GraphicsDevice, 1, 16);
			// Both colour and alpha fall off evenly by 1/16 per row, from opaque white at the top
			// to nearly clear at the bottom.
			Color[] gloss = 
			{
				new Color(1f, 1f, 1f, 1f), 
				new Color(0.9375f, 0.9375f, 0.9375f, 0.9375f),
				new Color(0.875f, 0.875f, 0.875f, 0.875f),
				new Color(0.8125f, 0.8125f, 0.8125f, 0.8125f),
				new Color(0.75f, 0.75f, 0.75f, 0.75f),
				new Color(0.6875f, 0.6875f, 0.6875f, 0.6875f),
				new Color(0.625f, 0.625f, 0.625f, 0.625f),
				new Color(0.5625f, 0.5625f, 0.5625f, 0.5625f),
				// Middle at 0.5
				new Color(0.5f, 0.5f, 0.5f, 0.5f),
				new Color(0.4375f, 0.4375f, 0.4375f, 0.4375f),
				new Color(0.375f, 0.375f, 0.375f, 0.375f),
				new Color(0.3125f, 0.3125f, 0.3125f, 0.3125f),
				new Color(0.25f, 0.25f, 0.25f, 0.25f),
				new Color(0.1875f, 0.1875f, 0.1875f, 0.1875f),
				new Color(0.125f, 0.125f, 0.125f, 0.125f),
				new Color(0.0625f, 0.0625f, 0.0625f, 0.0625f)
			};
			_glossTexture.SetData(gloss);
		}

		public string Text
		{
			get
			{ 
				return text; 
			}
		}

		public virtual Sound ClickSound
		{
			get
			{
				return clickSound;
			}
			set
			{
				clickSound = value;
			}
		}

		private Microsoft.Xna.Framework.Graphics.Texture2D borderTexture
		{
            get
            {
				if (_borderTexture == null)
					CreateTextures();

                return _borderTexture;
            }
		}

		private Microsoft.Xna.Framework.Graphics.Texture2D glossTexture
		{
            get
            {
				if (_glossTexture == null)
					CreateTextures();

                return _glossTexture;
            }
		}
	}
}
