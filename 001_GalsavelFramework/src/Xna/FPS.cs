/*
 * Game component that counts frames per second from wall-clock time between Draw calls and, if
 * given a font, draws the rate in the bottom-right corner. Its constructor also sets the game's
 * vsync, fixed time step and target frame time, so adding it changes how the whole game loops.
 */
using System;
using Galsavel.Framework.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Galsavel.Framework.Xna
{
	public class FPS : DrawableGameComponent
	{
		private SpriteFont font;
		private float fps = 0;
		private float updateInterval = 1.0f;
		private float timeSinceLastUpdate = 0.0f;
		private float framecount = 0;
		private DateTime prevRealTime = DateTime.Now;

		private SpriteBatch spriteBatch;

		/// <summary>
		/// This overload turns off vsync and fixed stepping and passes no font, so the rate is
		/// computed but never drawn.
		/// </summary>
		public FPS(Game game) : this(game, false, false, game.TargetElapsedTime, null)
		{
		}

		public FPS(Game game, bool synchWithVerticalRetrace, bool isFixedTimeStep, TimeSpan targetElapsedTime, SpriteFont font)
			: base(game)
		{
			GraphicsDeviceManager graphics = (GraphicsDeviceManager)base.Game.Services.GetService(typeof(IGraphicsDeviceManager));
			graphics.SynchronizeWithVerticalRetrace = synchWithVerticalRetrace;
			base.Game.IsFixedTimeStep = isFixedTimeStep;
			base.Game.TargetElapsedTime = targetElapsedTime;
			this.font = font;
			this.spriteBatch = new SpriteBatch(game.GraphicsDevice);
		}

		public sealed override void Initialize()
		{
			base.Initialize();
		}

		public sealed override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}

		public sealed override void Draw(GameTime gameTime)
		{
			// Wall-clock time is used rather than gameTime, so the figure follows the frames
			// actually drawn.
			DateTime currRealTime = DateTime.Now;
			var span = currRealTime - prevRealTime;
			prevRealTime = currRealTime;
			float elapsed = (float)span.TotalSeconds;

			framecount++;
			this.timeSinceLastUpdate += elapsed;
			// Once more than a second has built up, e.g. 61 frames in 1.02 s, fps becomes about
			// 59.8; subtracting the interval carries the extra 0.02 s into the next window.
			if(this.timeSinceLastUpdate > this.updateInterval)
			{
				this.fps = this.framecount / this.timeSinceLastUpdate;

				this.framecount = 0;
				this.timeSinceLastUpdate -= this.updateInterval;
			}
			if(this.font != null && this.Enabled && this.Visible)
			{

				string fpsString = ((int)fps).ToString();

				var measured = this.font.MeasureString(fpsString);
				this.spriteBatch.Begin();
				this.spriteBatch.DrawString(this.font, fpsString,
					new Vector2(
						base.Game.GraphicsDevice.Viewport.Width - 10 - measured.X,
						base.Game.GraphicsDevice.Viewport.Height - measured.Y),
						Color.White);

				this.spriteBatch.End();
			}
			base.Draw(gameTime);
		}
	}
}
