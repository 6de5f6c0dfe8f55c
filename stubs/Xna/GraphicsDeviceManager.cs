// Stands in for XNA 4.0's Microsoft.Xna.Framework.GraphicsDeviceManager: applies sizes, fullscreen and vsync to the device's PresentationParameters.
using System;
using System.Drawing;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Raises none of XNA's DeviceCreated, DeviceResetting or PreparingDeviceSettings events, and
    /// has no GraphicsProfile, PreferMultiSampling or PreferredBackBufferFormat.
    /// </summary>
    public class GraphicsDeviceManager : IGraphicsDeviceService, IDisposable, IGraphicsDeviceManager
    {
        public static readonly int DefaultBackBufferWidth = 800;
        public static readonly int DefaultBackBufferHeight = 480;

        private readonly Game game;
        private GraphicsDevice device;

        public GraphicsDeviceManager(Game game)
        {
            if (game == null)
                throw new ArgumentNullException("game");
            if (game.Services.GetService(typeof(IGraphicsDeviceManager)) != null)
                throw new ArgumentException("A graphics device manager is already registered.  The graphics device manager cannot be changed once it is set.");

            this.game = game;
            PreferredBackBufferWidth = DefaultBackBufferWidth;
            PreferredBackBufferHeight = DefaultBackBufferHeight;
            PreferredDepthStencilFormat = DepthFormat.Depth24;
            SynchronizeWithVerticalRetrace = true;

            game.Services.AddService(typeof(IGraphicsDeviceManager), this);
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        public GraphicsDevice GraphicsDevice { get { return device; } }

        public int PreferredBackBufferWidth { get; set; }

        public int PreferredBackBufferHeight { get; set; }

        public DepthFormat PreferredDepthStencilFormat { get; set; }

        public bool IsFullScreen { get; set; }

        public bool SynchronizeWithVerticalRetrace { get; set; }

        /// <summary>
        /// Creates the device if there is none yet, else resets it with the preferred settings.
        /// A windowed game's window gets the back buffer's client size.
        /// </summary>
        public void ApplyChanges()
        {
            if (device == null)
            {
                CreateDevice();
                return;
            }

            device.Reset(CreatePresentationParameters());
            SizeWindow();
        }

        public void ToggleFullScreen()
        {
            IsFullScreen = !IsFullScreen;
            ApplyChanges();
        }

        public void CreateDevice()
        {
            if (device != null)
                return;

            // The profile is fixed at Reach; XNA chooses it from the GraphicsProfile property.
            device = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.Reach, CreatePresentationParameters());
            SizeWindow();
        }

        bool IGraphicsDeviceManager.BeginDraw()
        {
            return device != null && !device.IsDisposed;
        }

        void IGraphicsDeviceManager.EndDraw()
        {
            device.Present();
        }

        public void Dispose()
        {
            if (device != null)
                device.Dispose();
        }

        /// <summary>
        /// PreferredDepthStencilFormat is not passed on, unlike XNA, whose device gets it.
        /// </summary>
        private PresentationParameters CreatePresentationParameters()
        {
            var pp = new PresentationParameters();
            pp.BackBufferWidth = PreferredBackBufferWidth;
            pp.BackBufferHeight = PreferredBackBufferHeight;
            pp.IsFullScreen = IsFullScreen;
            pp.PresentationInterval = SynchronizeWithVerticalRetrace ? PresentInterval.One : PresentInterval.Immediate;
            return pp;
        }

        private void SizeWindow()
        {
            var window = game.Window as WindowsGameWindow;
            if (window != null && !IsFullScreen)
                window.Form.ClientSize = new Size(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }
}
