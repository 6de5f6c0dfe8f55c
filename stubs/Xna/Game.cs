// Stands in for XNA 4.0's Microsoft.Xna.Framework.Game: XNA's call order, with a WinForms window and a one-frame step (Tick).
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        private readonly GameServiceContainer services = new GameServiceContainer();
        private readonly WindowsGameWindow window;
        private ContentManager content;
        private TimeSpan targetElapsedTime = TimeSpan.FromTicks(166667);
        private TimeSpan totalGameTime;
        private bool started;
        private bool inFrame;
        private bool exitRequested;
        private bool exited;
        private bool isActive;

        public Game()
        {
            content = new ContentManager(services);
            IsFixedTimeStep = true;

            window = new WindowsGameWindow();
            window.Form.Activated += delegate { if (started) isActive = true; };
            window.Form.Deactivate += delegate { isActive = false; };
            window.Form.FormClosing += delegate { exitRequested = true; };
        }

        public ContentManager Content
        {
            get { return content; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                content = value;
            }
        }

        public GameServiceContainer Services { get { return services; } }

        public GameWindow Window { get { return window; } }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                var service = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
                return service != null ? service.GraphicsDevice : null;
            }
        }

        public TimeSpan TargetElapsedTime
        {
            get { return targetElapsedTime; }
            set
            {
                if (value <= TimeSpan.Zero)
                    throw new ArgumentOutOfRangeException("value", "The target elapsed time must be greater than zero.");
                targetElapsedTime = value;
            }
        }

        /// <summary>
        /// Stored only: Tick always moves TotalGameTime on by TargetElapsedTime, whereas XNA with
        /// this false steps by the real time that has passed.
        /// </summary>
        public bool IsFixedTimeStep { get; set; }

        /// <summary>
        /// Stored only: nothing here shows or hides the cursor, as XNA does.
        /// </summary>
        public bool IsMouseVisible { get; set; }

        /// <summary>
        /// True from the start of the game, then it follows the window's Activated/Deactivate.
        /// </summary>
        public bool IsActive { get { return isActive; } }

        /// <summary>
        /// Stand-in hook, named after the one-frame Game.Tick of later XNA-likes: the first call
        /// starts the game (creates the device, Initialize, which calls LoadContent), then each
        /// call runs one Update and one Draw with TotalGameTime advanced by TargetElapsedTime.
        /// Does nothing once the game has exited.
        /// </summary>
        public void Tick()
        {
            if (exited)
                return;

            Start();
            if (!exitRequested)
                Frame(targetElapsedTime);

            if (exitRequested)
                FinishExit();
        }

        /// <summary>
        /// The game ends after the frame in progress (at once when no frame is running).
        /// </summary>
        public void Exit()
        {
            exitRequested = true;
            if (!inFrame && started)
                FinishExit();
        }

        protected virtual void Initialize()
        {
            if (GraphicsDevice != null)
                LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// An empty body here, whereas XNA's base OnExiting raises the Exiting event.
        /// </summary>
        protected virtual void OnExiting(object sender, EventArgs args)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (started)
                UnloadContent();
            started = false;

            var manager = services.GetService(typeof(IGraphicsDeviceManager)) as IDisposable;
            if (manager != null)
                manager.Dispose();

            window.Form.Dispose();
        }

        private void Start()
        {
            if (started)
                return;
            started = true;
            isActive = true;

            var manager = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
            if (manager != null)
                manager.CreateDevice();

            Initialize();
        }

        private void Frame(TimeSpan elapsed)
        {
            inFrame = true;
            try
            {
                totalGameTime += elapsed;
                var gameTime = new GameTime { TotalGameTime = totalGameTime };
                Update(gameTime);

                var manager = (IGraphicsDeviceManager)services.GetService(typeof(IGraphicsDeviceManager));
                if (!exitRequested && manager != null && manager.BeginDraw())
                {
                    Draw(gameTime);
                    manager.EndDraw();
                }
            }
            finally
            {
                inFrame = false;
            }
        }

        private void FinishExit()
        {
            if (exited)
                return;
            exited = true;

            OnExiting(this, EventArgs.Empty);
            // The window is only hidden, not closed as in XNA, and later Tick calls return at
            // once.
            window.Form.Hide();
        }
    }
}
