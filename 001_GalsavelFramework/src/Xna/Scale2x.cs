/*
 * Runs a scale2x shader as a 2D effect to draw textures at twice their size. DrawScaled draws to
 * whatever target is current, while ScaleToTexture draws into a double-size render target held by
 * this instance and returns it. Each drawing method first records the source size, which
 * SetParameters turns into texel sizes for the shader. It then draws in immediate sort mode with
 * point sampling and this effect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
	/// <summary>
	/// Performs a scale-2x upscale on a source texture. It can render the scaled texture at double the render-to size,
	/// or return the scaled texture in order to add it to some texture pack.
	/// </summary>
	public class Scale2x : Effect2D
	{
		/// <summary>
		/// Last texel size sent to the shader, kept so the parameters are set again only when the
		/// source size changes.
		/// </summary>
		private Vector2 pixelSize;
		private SpriteBatch _spriteBatch;
		private RenderTarget2D scaleTarget;
		private Point textureSize;

		public Scale2x(GameMode mode, string effectName = null)
			: this(mode.Content, effectName)
		{}

		public Scale2x(Game game, string effectName = null)
			: this(game.Content, effectName)
		{}

		/// <summary>
		/// Without an effect name, this loads shaders/scale2x if the content has it, and otherwise
		/// scale2x.
		/// </summary>
		public Scale2x(Microsoft.Xna.Framework.Content.ContentManager content, string effectName = null)
			: this(String.IsNullOrEmpty(effectName) ? (content.Exists<Effect>("shaders/scale2x") ? content.LoadEffect("shaders/scale2x") : content.LoadEffect("scale2x")) : content.LoadEffect(effectName))
		{
		}

		public Scale2x(Effect effect)
			: base(effect, true)
		{
		}

		protected override void SetParameters()
		{
			base.SetParameters();

			// Calc new pixel sizes for next frame
			Vector2 newPixelSize = new Vector2(1f / textureSize.X, 1f / textureSize.Y);

			// A 256x128 texture gives PixelSize (1/256, 1/128) and HalfPixelSize (1/512, 1/256).
			// Drawing a texture of the same size again skips both SetValue calls.
			if (newPixelSize != this.pixelSize)
			{
				this.pixelSize = newPixelSize;
				this.Parameters["PixelSize"].SetValue(pixelSize);
				this.Parameters["HalfPixelSize"].SetValue(pixelSize / 2);
			}
		}

		private void SetPixelSize(Texture2D texture)
		{
			this.textureSize = new Point(texture.Width, texture.Height);
		}

		public void DrawScaled(SourceTexture texture)
		{
			DrawScaled(texture, Vector2.Zero);
		}

		public void DrawScaled(Texture2D texture)
		{
			DrawScaled(texture, Vector2.Zero);
		}

		public void DrawScaled(SourceTexture texture, Vector2 position)
		{
			SetPixelSize(texture.Texture);
			
			spriteBatch.Begin(SpriteSortMode.Immediate, null, SamplerState.PointClamp, null, null, this);
			// The output rectangle is twice the source size, placed at the position passed through
			// Round.
			spriteBatch.Draw(texture, new Rectangle(position.X.Round(), position.Y.Round(), texture.Width * 2, texture.Height * 2), Color.White);
			spriteBatch.End();
		}

		public void DrawScaled(Texture2D texture, Vector2 position)
		{
			SetPixelSize(texture);
			
			spriteBatch.Begin(SpriteSortMode.Immediate, null, SamplerState.PointClamp, null, null, this);
			spriteBatch.Draw(texture, new Rectangle(position.X.Round(), position.Y.Round(), texture.Width * 2, texture.Height * 2), Color.White);
			spriteBatch.End();
		}

		public Texture2D ScaleToTexture(SourceTexture texture)
		{
			SetPixelSize(texture.Texture);
			// The target is twice the source size, so a 64x32 texture needs a 128x64 target.
			CheckTarget(texture.Width * 2, texture.Height * 2);
			using (GraphicsDevice.ChangeState())
			{
				GraphicsDevice.SetRenderTarget(scaleTarget);
				// Clearing to transparent keeps pixels from an earlier scale out of the result.
				GraphicsDevice.Clear(Color.Transparent);
				
				spriteBatch.Begin(SpriteSortMode.Immediate, null, SamplerState.PointClamp, null, null, this);
				spriteBatch.Draw(texture, new Rectangle(0, 0, scaleTarget.Width, scaleTarget.Height), Color.White);
				spriteBatch.End();
			}

			// The returned texture is this instance's own target. The next ScaleToTexture call
			// draws over it, or disposes it if the size differs, and Dispose frees it, so a caller
			// must copy it to keep it.
			return scaleTarget;
		}

		public Texture2D ScaleToTexture(Texture2D texture)
		{
			SetPixelSize(texture);
			CheckTarget(texture.Width * 2, texture.Height * 2);
			using (GraphicsDevice.ChangeState())
			{
				GraphicsDevice.SetRenderTarget(scaleTarget);
				GraphicsDevice.Clear(Color.Transparent);
				
				spriteBatch.Begin(SpriteSortMode.Immediate, null, SamplerState.PointClamp, null, null, this);
				spriteBatch.Draw(texture, new Rectangle(0, 0, scaleTarget.Width, scaleTarget.Height), Color.White);
				spriteBatch.End();
			}

			return scaleTarget;
		}

		/// <summary>
		/// Reuses the target when width and height match; otherwise it disposes the old one,
		/// ignoring errors, and creates a new one.
		/// </summary>
		protected virtual void CheckTarget(int width, int height)
		{
			// Only refresh it if it doesnt currently exist or doesnt have the right measurements.
			if (scaleTarget == null || scaleTarget.Width != width || scaleTarget.Height != height)
			{
				if (scaleTarget != null)
				{
					if (!scaleTarget.IsDisposed)
						try { scaleTarget.Dispose(); }
						catch { }

					scaleTarget = null;
				}

				scaleTarget = new RenderTarget2D(GraphicsDevice, width, height);
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// Frees the sprite batch and target only if they were created and are not yet
			// disposed, and ignores any errors during disposal.
			if (_spriteBatch != null && !_spriteBatch.IsDisposed)
				try { _spriteBatch.Dispose(); }
				catch { }

			if (scaleTarget != null && !scaleTarget.IsDisposed)
				try { scaleTarget.Dispose(); }
				catch { }
		}

		/// <summary>
		/// Created on first use, so an instance that never draws holds no sprite batch.
		/// </summary>
		protected SpriteBatch spriteBatch
		{
			get
			{
				if (_spriteBatch != null)
					return _spriteBatch;

				_spriteBatch = new SpriteBatch(GraphicsDevice);
				return _spriteBatch;
			}
		}

		/// <summary>
		/// The same object as the last ScaleToTexture result, and null before the first call.
		/// </summary>
		public Texture2D ScaledTexture
		{
			get { return scaleTarget; }
		}
	}
}
