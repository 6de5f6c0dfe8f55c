/*
 * Applies a gamma-correcting effect while drawing a texture, either straight to the current
 * viewport or into a render target that is returned. Factor only stores the requested gamma; each
 * draw first calls SetGamma, which copies it to the effect's Gamma parameter when it has changed.
 * The SpriteBatch is made on first use, and the render target is kept between calls and replaced
 * only when the source size changes; Dispose releases both.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna {
	public class Gamma: Effect2D {
		public Gamma(GameMode mode, string effectName = null) : this(mode.Content, effectName) { }

		public Gamma(Game game, string effectName = null) : this(game.Content, effectName) { }

		/// <summary>
		/// Chooses the effect: the given name if it is non-empty, else shaders/gamma if that
		/// content exists, else gamma.
		/// </summary>
		public Gamma(ContentManager content, string effectName = null)
			: this(!String.IsNullOrEmpty(effectName) ? content.LoadEffect(effectName) :
				content.Exists<Effect>("shaders/gamma") ? content.LoadEffect("shaders/gamma") : content.LoadEffect("gamma")) { }

		public Gamma(Effect effect) : base(effect, true) { }

		SpriteBatch _spriteBatch;
		RenderTarget2D target;
		float newGamma = 1.0f;
		/// <summary>
		/// Starts at -1, unequal to the default factor of 1, so the first SetGamma uploads the
		/// parameter unless Factor was set to -1.
		/// </summary>
		float gamma = -1;

		public void DrawCorrected(SourceTexture texture)
		{
			SetGamma();
			spriteBatch.Begin(SpriteSortMode.Immediate, this);
			// Stretches the texture over the whole viewport, whatever its own size.
			spriteBatch.Draw(texture, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
			spriteBatch.End();
		}

		public void DrawCorrected(Texture2D texture)
		{
			SetGamma();
			spriteBatch.Begin(SpriteSortMode.Immediate, this);
			spriteBatch.Draw(texture, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
			spriteBatch.End();
		}

		public Texture2D CorrectToTexture(SourceTexture texture)
		{
			SetGamma();
			CheckTarget(texture.Width, texture.Height);
			using (GraphicsDevice.ChangeState())
			{
				GraphicsDevice.SetRenderTarget(target);
				spriteBatch.Begin(SpriteSortMode.Immediate, this);
				spriteBatch.Draw(texture, new Rectangle(0, 0, target.Width, target.Height), Color.White);
				spriteBatch.End();
			}
			// Returns the cached target itself, so the next CorrectToTexture call overwrites what
			// the caller holds, and a size change disposes it.
			return target;
		}

		public Texture2D CorrectToTexture(Texture2D texture)
		{
			SetGamma();
			CheckTarget(texture.Width, texture.Height);
			using (GraphicsDevice.ChangeState())
			{
				GraphicsDevice.SetRenderTarget(target);
				spriteBatch.Begin(SpriteSortMode.Immediate, this);
				spriteBatch.Draw(texture, new Rectangle(0, 0, target.Width, target.Height), Color.White);
				spriteBatch.End();
			}
			return target;
		}

		protected virtual void SetGamma()
		{
			if (newGamma != gamma)
			{
				gamma = newGamma;
				Parameters["Gamma"].SetValue(gamma);
			}
		}

		protected virtual void CheckTarget(int width, int height)
		{
			// Reuses the target when the size matches: 320x240 followed by 320x240 keeps one
			// target, while a following 640x480 replaces it.
			if (target != null && target.Width == width && target.Height == height) return;

			if (target != null && (!target.IsDisposed))
				try { target.Dispose(); } catch { }

			// PreserveContents asks the device to keep the target's pixels across render target
			// switches.
			target = new RenderTarget2D(GraphicsDevice, width, height, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (_spriteBatch != null && !_spriteBatch.IsDisposed)
			{
				try { _spriteBatch.Dispose(); } catch { }
			}
			if (target != null && !target.IsDisposed)
			{
				try { target.Dispose(); } catch { }
			}
		}

		protected SpriteBatch spriteBatch
		{
			get
			{
				if (_spriteBatch != null)
				{
					return _spriteBatch;
				}
				_spriteBatch = new SpriteBatch(GraphicsDevice);
				return _spriteBatch;
			}
		}

		public Texture2D Texture
		{
			get { return target; }
		}

		/// <summary>
		/// Setting Factor does not touch the shader; the value reaches it at the next draw or
		/// correction through SetGamma.
		/// </summary>
		public float Factor { get { return newGamma; } set { newGamma = value; } }
	}
}
