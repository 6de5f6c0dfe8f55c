using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.IO;
using System.Threading;

using Galsavel.Framework.Xna.GUI;
using Galsavel.Framework.Xna.Input;

using Galsavel.Framework.Imaging;


namespace Galsavel.Framework.Xna
{

	public class GameMode
	{
		protected internal InputHandler inputHandler;
		protected GameManager manager;
		protected bool screenshot = false;
		protected bool screenshotPng = false;
		protected string screenshotName = "screenshot";

		private ContentManagerEx customContent;

		private SpriteBatch spriteBatch;
		internal bool rebindKeys;


		public GameMode(GameManager manager)
		{
			this.manager = manager;
			spriteBatch = new SpriteBatch(manager.GraphicsDevice);
			inputHandler = new InputHandler(
				manager.DoubleClickTime);
		}


		/// <summary>
		/// Called when the game mode first gets to run.
		/// </summary>
		public virtual void Start(TimeSpan totalGameTime)
		{
			inputHandler.Viewport = manager.Viewport;
		}


		/// <summary>
		/// Called when the game mode is ended and will be
		/// replaced by something else.
		/// </summary>
		public virtual void Stop()
		{
		}


		/// <summary>
		/// Forces the game to exit.
		/// </summary>
		protected void Quit()
		{
			manager.Quit();
		}


		/// <summary>
		/// Needs to rebind keyboard keys (i.e. the
		/// preferences have changed).
		/// </summary>
		public void RebindKeys()
		{
			rebindKeys = true;
		}


		/// <summary>
		/// Bind keys, one after the other
		/// </summary>
		public virtual void BindKeys()
		{
			inputHandler.ClearBinds();

			inputHandler.Bind( manager.ScreenshotKey, 0, 
				KeyboardEvent.TAP_DOWN, TakeScreenshot,
				false, false, null );
		}



		/// <summary>
		/// Called right before Start, this allows you to
		/// load any fonts, textures, etc that you need before
		/// the GameMode executes.
		/// </summary>
		public virtual void LoadContent(TimeSpan totalGameTime)
		{
		}


		/// <summary>
		/// Called right after Stop, this is where you should
		/// unload any data you don't need anymore such as fonts,
		/// textures, audio, etc.  Note that if you loaded a texture
		/// in the content manager, it is released, not the GameManager,
		/// so you will need to load them again next time.
		/// </summary>
		public virtual void UnloadContent()
		{
		}


		/// <summary>
		/// Called before drawing occurs.  Implement game
		/// loop and other logic processing here.
		/// </summary>
		public virtual void Update(TimeSpan totalGameTime)
		{
		}



		/// <summary>
		/// Called after the update function.  This is where you
		/// can do your drawing.
		/// </summary>
		public virtual void Draw(TimeSpan totalGameTime)
		{
			// Set default viewport
			Viewport defaultVP = GraphicsDevice.Viewport;
			// The viewport is only switched when it differs from the manager's viewport.
			if (defaultVP.Bounds != Viewport.Bounds)
				GraphicsDevice.SetViewport(Viewport);

			// TakeScreenshot redirected rendering into ScreenshotTarget; this frame restores the
			// default target, saves the capture, and then draws it to the screen so it still
			// appears.
			if (screenshot)
			{
				// Restore rendering to normal, off-screen
				manager.GraphicsDevice.SetDefaultTarget(manager.DefaultTarget);


				// The timestamp goes down to ten-thousandths of a second, so repeated shots get
				// distinct names.
				string file = screenshotName + " " + DateTime.Now.ToString("yyyyMMddHHmmssffff");
				if (screenshotPng)
					file += ".png";
				else
					file += ".jpg";

				// Save the screenshot on a separate thread so the game
				// doesn't stall while the file is written.
				System.Drawing.Bitmap screen = manager.ScreenshotTarget.ToBitmap();
				// The save thread owns the bitmap; its arguments are screen, path and the PNG
				// flag, in the order SaveTexture reads them. The path is joined with the platform's
				// separator, since the image is written by native code that maps no backslashes.
				Thread thread = new Thread(new ParameterizedThreadStart(SaveTexture));
				object[] data = new object[] { screen, Path.Combine("screenshots", file), screenshotPng };
				thread.Start(data);

				// Render screen shot
				spriteBatch.Begin();
				spriteBatch.Draw(manager.ScreenshotTarget, new Rectangle(0, 0, 
					GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), 
					Color.White);
				spriteBatch.End();

				screenshot = false;
			}
		}


		/// <summary>
		/// Occurs when the resolution changes.  Recalculate the viewport and
		/// re-setup the projection, then reload textures.
		/// </summary>
		public virtual void ResolutionChanged()
		{
			inputHandler.Viewport = manager.Viewport;
		}


		/// <summary>
		/// Take a screen shot!
		/// </summary>
		private void TakeScreenshot(TimeSpan totalGameTime, InputCombination input, object info, System.Enum eventType)
		{
			// Ask GameMode to take a screenshot.
			screenshot = true;
			// Redirects this frame's rendering into the capture target; Draw picks this up on the
			// next frame.
			manager.GraphicsDevice.SetDefaultTarget( manager.ScreenshotTarget );
		}


		/// <summary>
		/// Threaded method for saving a screenshot to disk.
		/// </summary>
		private void SaveTexture(object data)
		{
			object[] dataArray = (object[])data;
			string file = (string)dataArray[1];
            bool png = (bool)dataArray[2];
			
			// Create the directory we're going to save to
			Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + Path.GetDirectoryName(file));

			using (System.Drawing.Bitmap texture = (System.Drawing.Bitmap)dataArray[0])
			{
				if (png)
					texture.SaveAsPng(AppDomain.CurrentDomain.BaseDirectory + file);
				else
					texture.SaveAsJpeg(AppDomain.CurrentDomain.BaseDirectory + file, 100);
			}
		}


		/// <summary>
		/// The graphics device to draw to.
		/// </summary>
		public GraphicsDevice GraphicsDevice
		{
			get
			{
				return manager.GraphicsDevice;
			}
		}

		/// <summary>
		/// The graphical user interface manager.
		/// </summary>
		public GUIManager GUI
		{
			get
			{
				return manager.GUI;
			}
		}

		/// <summary>
		/// Content manager.
		/// </summary>
		public ContentManagerEx Content
		{
			get
			{
				if (customContent == null)
					return manager.Content;

				return customContent;
			}
			set
			{
				customContent = value;
			}
		}

		/// <summary>
		/// Whether or not the game is active.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return manager.IsActive;
			}
		}

		/// <summary>
		/// Returns the game manager object.
		/// </summary>
		public GameManager Manager
		{
			get
			{
				return manager;
			}
		}

		/// <summary>
		/// Whether or not we are in fullscreen mode or not.
		/// </summary>
		public bool IsFullscreen
		{
			get
			{
				return manager.IsFullscreen;
			}
		}

		/// <summary>
		/// The viewport of the screen we are mainly using to draw to.
		/// </summary>
		public Viewport Viewport
		{
			get
			{
				return manager.Viewport;
			}
		}

	}
}
