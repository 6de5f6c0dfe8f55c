/*
 * Hosts a game built from GameMode screens on XNA. It sets up the graphics device, picks the
 * fullscreen mode and keeps the game viewport centered in the back buffer. The constructor only
 * stores settings. Initialize reads the desktop mode and applies the resolution, and LoadContent
 * runs PostInit once and then ActivateDefaultMode. SwitchMode only queues a mode; Update performs
 * the switch at the start of the next frame. The class also routes key binding requests to a
 * keybinder and owns the hardware cursor and the screenshot render target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Galsavel.Framework.Easing;
using Galsavel.Framework.Imaging;
using Galsavel.Framework.Xna.Audio;
using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Xna.GUI;
using Galsavel.Framework.Xna.GUI.Widgets;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Windows.Forms;

namespace Galsavel.Framework.Xna
{
    public abstract class GameManager : Game
    {
        protected GraphicsDeviceManager graphics;
        protected GameMode currentMode;
        /// <summary>
        /// Set by SwitchMode and consumed by Update, so a mode switch always happens between frames
        /// rather than inside the caller.
        /// </summary>
        bool switchingModes = false;
        GameMode nextMode;

        RenderTarget2D defaultTarget;
        RenderTarget2D screenshotTarget;

        SpriteBatch spriteBatch;

        bool wasActive;
        private bool vSync;
        private bool mouseVisible;
        private bool startFullscreen;

        /// <summary>
        /// Lets Update skip the very first frame when the window starts inactive.
        /// </summary>
        private bool firstRun = true;

        /// <summary>
        /// Set when leaving fullscreen. The next Update compares the back buffer with expectedSize
        /// and forces it back if they differ.
        /// </summary>
        private bool checkSize;
        private Point expectedSize;
        
        System.Windows.Forms.Cursor currentCursor;
        private Point size;
        private int screenWidth;
        private int screenHeight;
        private Viewport viewport;
        private FullscreenMode fullscreenMode;
        /// <summary>
        /// The desktop aspect ratio rounded to one decimal, for example 1920/1080 = 1.777 gives
        /// 1.8. Fullscreen display modes are accepted only when their ratio, rounded the same way,
        /// equals it.
        /// </summary>
        private double aspectRatio;
        private TimeSpan doubleClickTime;


        public GameManager(int screenWidth, int screenHeight, bool vSync = true, bool mouseVisible = true, bool fullscreen = false, FullscreenMode fullscreenMode = FullscreenMode.PillarBox, Microsoft.Xna.Framework.Input.Keys screenshotKey = Microsoft.Xna.Framework.Input.Keys.F12)
        {
            // Replaced before anything loads, because the Content property casts base.Content to
            // ContentManagerEx.
            Content = new ContentManagerEx(base.Services, "Content");
            graphics = new GraphicsDeviceManager(this);
            startFullscreen = fullscreen;
            this.vSync = vSync;
            this.mouseVisible = mouseVisible;
            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;
            this.fullscreenMode = fullscreenMode;
            this.screenshotKey = screenshotKey;
        }

        [Obsolete]
        public void FixViewport()
        {}

        public void ToggleFullscreen()
        {
            // fs is the target state. presentationParameters is null only before the first
            // snapshot, so the size check is armed only once the device has been set up.
            var fs = !IsFullscreen;
            if (!fs && presentationParameters != null) // only when closing fs
            {
                checkSize = true;
                expectedSize = new Point(Viewport.Width, Viewport.Height);
            }
            graphics.ToggleFullScreen();
            // After the graphics manager toggles, SetResolution picks and applies a back buffer
            // for the new state, and Resized recomputes the viewport to match.
            SetResolution(fs, true);
            Resized();
        }
        private void ApplyGraphicsChanges()
        {
            graphics.ApplyChanges();
            // This snapshot is what IsFullscreen reads, so it reflects applied changes and not
            // preferences still pending.
            presentationParameters = GraphicsDevice.PresentationParameters.Clone();
        }
        public void ToggleVsync()
        {
            SetVsync(!vSync);
        }
        public void SetVsync(bool val)
        {
            vSync = val;
            graphics.SynchronizeWithVerticalRetrace = vSync;
            ApplyGraphicsChanges();
        }
        public void SetResolution(int width, int height)
        {
            screenWidth = width;
            screenHeight = height;
            SetResolution(IsFullscreen, true);
            Resized();
        }
        /// <summary>
        /// The requested size is used unless fullscreen finds a display mode with the desktop
        /// aspect ratio. The search tries the exact size first. LetterBox then tries the same width
        /// with a height at least as large, and PillarBox the same height with a width at least as
        /// large. The last try is any mode at least as large in both directions. The first mode in
        /// adapter order that matches is taken, not the smallest.
        /// </summary>
        protected virtual void SetResolution(bool fullscreen, bool applyChanges = true)
        {
            size = new Point(screenWidth, screenHeight);
            if (fullscreen)
            {
                Point? suitableMode = null;

                //try exact resolution and aspect ratio
                foreach (var mode in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes[SurfaceFormat.Color])
                {
                    if (mode.Width == screenWidth && mode.Height == screenHeight && Math.Round((double)mode.Width / mode.Height, 1) == aspectRatio)
                    {
                        suitableMode = new Point(mode.Width, mode.Height);
                        break;
                    }
                }

                //try for the same aspect ratio with height and width that are equal or more
                if (suitableMode == null)
                {
                    if (fullscreenMode == FullscreenMode.LetterBox)
                    {
                        foreach (var mode in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes[SurfaceFormat.Color])
                        {
                            if (mode.Width == screenWidth && mode.Height >= screenHeight && Math.Round((double)mode.Width / mode.Height, 1) == aspectRatio)
                            {
                                suitableMode = new Point(mode.Width, mode.Height);
                                break;
                            }
                        }
                    }
                    else if (fullscreenMode == FullscreenMode.PillarBox)
                    {
                        foreach (var mode in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes[SurfaceFormat.Color])
                        {
                            if (mode.Width >= screenWidth && mode.Height == screenHeight && Math.Round((double)mode.Width / mode.Height, 1) == aspectRatio)
                            {
                                suitableMode = new Point(mode.Width, mode.Height);
                                break;
                            }
                        }
                    }

                    if (suitableMode == null)
                    {
                        foreach (var mode in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes[SurfaceFormat.Color])
                        {
                            if (mode.Width >= screenWidth && mode.Height >= screenHeight && Math.Round((double)mode.Width / mode.Height, 1) == aspectRatio)
                            {
                                suitableMode = new Point(mode.Width, mode.Height);
                                break;
                            }
                        }
                    }
                }

                if (suitableMode != null)
                {
                    size.X = suitableMode.Value.X;
                    size.Y = suitableMode.Value.Y;
                }
            }

            if (graphics == null)
            {
                graphics = new GraphicsDeviceManager(this);
            }
            graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            graphics.PreferredBackBufferWidth = size.X;
            graphics.PreferredBackBufferHeight = size.Y;
            graphics.IsFullScreen = fullscreen;

            if (gui != null)
            {
                // The game area is centered in the back buffer. For example, back buffer 1920x1080
                // and screen 1280x720 give an origin of (320, 180).
                gui.Resize(new Viewport((size.X - screenWidth) / 2, (size.Y - screenHeight) / 2, screenWidth, screenHeight));
            }

            if (applyChanges)
            {
                ApplyGraphicsChanges();
            }
        }

        protected override void LoadContent()
        {
            blankEffect = new BasicEffect(GraphicsDevice);
            spriteBatch = new SpriteBatch(GraphicsDevice);

            GraphicsDevice.SetDefaultTarget(defaultTarget);

            // PostInit runs before the first mode so that the viewport, vsync and mouse visibility
            // are set when the mode loads.
            PostInit();
            ActivateDefaultMode();
        }

        internal void CreateScreenshotTarget()
        {
            // The existing target is kept when it is undisposed and already matches the viewport
            // size. Otherwise it is disposed, with errors ignored, and rebuilt with
            // PreserveContents at the viewport's size.
            if (screenshotTarget != null && !screenshotTarget.IsDisposed)
            {
                if (screenshotTarget.Width == Viewport.Width && screenshotTarget.Height == Viewport.Height)
                {
                    return;
                }
            }
            if (screenshotTarget != null)
            {
                if (!screenshotTarget.IsDisposed)
                {
                    try
                    {
                        screenshotTarget.Dispose();
                    } catch {}
                }
                screenshotTarget = null;
            }
            screenshotTarget = new RenderTarget2D(GraphicsDevice, Viewport.Width, Viewport.Height, false, SurfaceFormat.Color, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
        }

        protected abstract void ActivateDefaultMode();

        protected override void UnloadContent()
        {
            StopCurrentMode();
        }

        protected virtual void Resized()
        {
            // The viewport is the requested screen size centered in the back buffer, with the same
            // offsets SetResolution gives the GUI.
            viewport = new Viewport((size.X - screenWidth) / 2, (size.Y - screenHeight) / 2, screenWidth, screenHeight);

            if (gui != null)
            {
                gui.Resize(Viewport);
            }

            if (currentMode != null)
            {
                currentMode.ResolutionChanged();
            }

            if (!IsFullscreen)
            {
                // In a window, the position is pulled back so the window fits on the desktop, then
                // clamped at 0. For example, desktop width 1920, screen width 1280 and pos.X 700
                // give 1980 ≥ 1920, so pos.X becomes 639.
                var pos = Window.GetPosition();

                if (pos.X + screenWidth >= desktopResolution.X)
                {
                    pos.X = desktopResolution.X - screenWidth - 1;
                }

                if (pos.Y + screenHeight >= desktopResolution.Y)
                {
                    pos.Y = desktopResolution.Y - screenHeight - 1;
                }

                if (pos.X < 0)
                    pos.X = 0;
                if (pos.Y < 0)
                    pos.Y = 0;

                Window.SetPosition(pos);
            }
            CreateScreenshotTarget();
        }

        protected Point desktopResolution;
        PresentationParameters presentationParameters;

        Microsoft.Xna.Framework.Input.Keys screenshotKey;

        protected override void Initialize()
        {
            // The desktop size and aspect ratio must be known before SetResolution, because
            // fullscreen matching and window placement use them.
            desktopResolution = new Point(GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width, GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height);

            aspectRatio = Math.Round((double)GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width / GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height, 1);

            doubleClickTime = TimeSpan.FromMilliseconds(SystemInformation.DoubleClickTime);

            SetResolution(startFullscreen, true);

            // Inputs in this list are refused by AnyKey as binding targets: the screenshot key,
            // the Windows keys and the two None values.
            reservedKeys = new List<ButtonOrKey>();
            reservedKeys.Add(new ButtonOrKey(screenshotKey));
            reservedKeys.Add(new ButtonOrKey(MouseButton.None));
            reservedKeys.Add(new ButtonOrKey(Microsoft.Xna.Framework.Input.Keys.None));
            reservedKeys.Add(new ButtonOrKey(Microsoft.Xna.Framework.Input.Keys.LeftWindows));
            reservedKeys.Add(new ButtonOrKey(Microsoft.Xna.Framework.Input.Keys.RightWindows));
            base.Initialize();
            // The first snapshot, taken after base.Initialize has created the device. From here
            // on, IsFullscreen reads it instead of the graphics manager.
            presentationParameters = GraphicsDevice.PresentationParameters.Clone();
        }

        private Effect blankEffect;
        private bool postInitDone;

        /// <summary>
        /// Called when the framework is initialized via LoadContent.
        /// </summary>
        private void PostInit()
        {
            // The flag makes every later call return at once, so Resized, vsync and mouse
            // visibility are applied only on the first LoadContent.
            if (postInitDone)
                return;
            postInitDone = true;
            Resized();
            SetVsync(vSync);
            IsMouseVisible = mouseVisible;
        }

        private GUIManager gui;

        public void InitializeGUI(Font defaultFont)
        {
            gui = new GUIManager(this, defaultFont);
            // The GUI starts at the current viewport. A hardware cursor set earlier passes its
            // size on, since SetHardwareCursor could not reach a GUI that did not yet exist.
            gui.Resize(Viewport);
            if (currentCursor != null)
                gui.CursorSize = new Point(currentCursor.Size.Width, currentCursor.Size.Height);
        }

        public void SwitchMode(GameMode mode)
        {
            switchingModes = true;
            nextMode = mode;
        }
            
        public virtual void StopCurrentMode()
        {
            // Stops the mode, then unloads its content. currentMode itself is left set.
            if (currentMode != null)
            {
                currentMode.Stop();
                currentMode.UnloadContent();
            }
        }

        protected virtual void ChangeStartingResolution()
        {
        }

        private void ActivateMode(TimeSpan currentTime)
        {
            // Runs only for the very first activation in a window: the ChangeStartingResolution
            // hook runs, then the window is centered on the desktop.
            if (!IsFullscreen && currentMode == null)
            {
                ChangeStartingResolution();

                Point pos = new Point((desktopResolution.X - screenWidth) / 2, (desktopResolution.Y - screenHeight) / 2);
                Window.SetPosition(pos);
            }

            // The old mode is fully stopped and unloaded before the new one loads. Keys are bound
            // after LoadContent and before Start.
            StopCurrentMode();
            
            currentMode = nextMode;
            currentMode.LoadContent(currentTime);

            switchingModes = false;

            currentMode.BindKeys();

            currentMode.Start(currentTime);
        }

        IKeybinder keybinder;
        bool bindingKey = false;

        List<ButtonOrKey> reservedKeys;
        public Microsoft.Xna.Framework.Input.Keys ScreenshotKey
        {
            get
            {
                return screenshotKey;
            }
        }

        protected virtual void KeybindRequested(IKeybinder keybinder)
        {
            // Puts the manager into binding state and registers AnyKey with the current mode's
            // input handler, so the next input goes to AnyKey.
            bindingKey = true;
            this.keybinder = keybinder;
            if (currentMode != null)
            {
                currentMode.inputHandler.AnyKey(AnyKey);
            }
        }

        void AnyKey(TimeSpan totalGameTime, ButtonOrKey input)
        {
            if (bindingKey)
            {
                if (keybinder != null)
                {
                    // Escape cancels the bind and any non-reserved input is bound; either way
                    // binding state ends below. A reserved input re-registers the callback and
                    // returns, so binding continues. With no keybinder, binding simply ends.
                    if (input.Key == Microsoft.Xna.Framework.Input.Keys.Escape)
                    {
                        keybinder.CancelBind();
                    }
                    else if (!reservedKeys.Contains(input))
                    {
                        keybinder.BindKey(input);
                    }
                    else
                    {
                        if (currentMode != null)
                        {
                            currentMode.inputHandler.AnyKey(AnyKey);
                        }
                        return;
                    }
                }

                bindingKey = false;
                keybinder = null;
            }
        }

        public bool VSync
        {
            get
            {
                return vSync;
            }
        }

        public RenderTarget2D DefaultTarget
        {
            get
            {
                return defaultTarget;
            }
        }

        public RenderTarget2D ScreenshotTarget
        {
            get
            {
                return screenshotTarget;
            }
        }

        protected override void Update(GameTime gameTime)
        {
            // Order per frame: sounds, the pending windowed-size fix, any requested key rebind, a
            // queued mode switch, and then base.Update and the mode's update.
            SoundScheduler.Update(gameTime.TotalGameTime);
            if (checkSize)
            {
                if (GraphicsDevice.PresentationParameters.BackBufferWidth != expectedSize.X ||
                    GraphicsDevice.PresentationParameters.BackBufferHeight != expectedSize.Y)
                {
                    graphics.PreferredBackBufferWidth = expectedSize.X;
                    graphics.PreferredBackBufferHeight = expectedSize.Y;
                    ApplyGraphicsChanges();
                }

                checkSize = false;
            }

            bool didUpdate = false;

            if (currentMode != null && currentMode.rebindKeys)
            {
                currentMode.BindKeys();
                currentMode.rebindKeys = false;
            }

            if (switchingModes)
            {
                ActivateMode(gameTime.TotalGameTime);
            }

            // When the window is inactive on the first frame, the frame ends after the mode
            // switch, so neither base.Update nor the mode updates. firstRun is cleared either way.
            if (!IsActive && firstRun)
            {
                firstRun = false;
                return;
            }
            firstRun = false;

            // base.Update runs once per frame. If the window was active last frame it runs before
            // the mode's update, otherwise after it, and each run refreshes wasActive.
            if (wasActive)
            {
                base.Update(gameTime);
                wasActive = IsActive;
                didUpdate = true;
            }

            if (currentMode != null)
            {
                // While a key is being bound, keyboard and mouse events are pumped here so AnyKey
                // receives the next input.
                if (bindingKey)
                    currentMode.inputHandler.Keyboard.HandleEvents(gameTime.TotalGameTime, 0, IsActive);
                if (bindingKey)
                    currentMode.inputHandler.Mouse.HandleEvents(gameTime.TotalGameTime, 0, IsActive, false);

                currentMode.Update(gameTime.TotalGameTime);
            }

            if (!wasActive && !didUpdate)
            {
                base.Update(gameTime);
                wasActive = IsActive;
            }
        }

        public void Quit()
        {
            Exit();
        }

        protected override void Draw(GameTime gameTime)
        {
            // Each frame starts on the default target, with the device viewport reset to the
            // centered game viewport if it differs. With no mode the screen is cleared to black.
            GraphicsDevice.RestoreDefaultTarget();

            if (GraphicsDevice.Viewport.Bounds != Viewport.Bounds)
                GraphicsDevice.SetViewport(Viewport);
            if (currentMode != null)
            {
                currentMode.Draw(gameTime.TotalGameTime);
            }
            else
            {
                GraphicsDevice.Clear(Color.Black);
            }

            RenderTargetBinding[] targets = GraphicsDevice.GetRenderTargets();
            // If the mode leaves a render target bound, it is unbound and its first target is
            // stretched over the device viewport on the back buffer.
            if (targets != null && targets.Length > 0)
            {
                GraphicsDevice.SetRenderTarget(null);
                spriteBatch.Begin();
                spriteBatch.Draw((RenderTarget2D)targets[0].RenderTarget, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }

        public void SetHardwareCursor(System.Drawing.Bitmap bitmap, Point? hotSpot = null)
        {
            // With no hotspot given, the cursor's hotspot is its top-left pixel.
            if (hotSpot == null)
                hotSpot = Point.Zero;
            var cur = CursorHelper.CreateCursor(bitmap, new System.Drawing.Point(hotSpot.Value.X, hotSpot.Value.Y));
            SetHardwareCursor(cur);
        }
        public void SetHardwareCursor(SourceTexture texture, Point? hotSpot = null)
        {
            // The temporary bitmap is disposed once the cursor has been built from it.
            using (var bitmap = texture.ToBitmap())
                SetHardwareCursor(bitmap, hotSpot);
        }
        public void SetHardwareCursor(Texture2D texture, Point? hotSpot = null)
        {
            using (var bitmap = texture.ToBitmap())
                SetHardwareCursor(bitmap, hotSpot);
        }
        public void SetHardwareCursor(System.Windows.Forms.Cursor cursor, bool disposeCurrent = true)
        {
            // Setting the same cursor instance again does nothing, so it is not disposed while
            // still in use.
            if (currentCursor != null && currentCursor == cursor)
                return;

            var oldCursor = currentCursor;

            currentCursor = cursor;

            var form = System.Windows.Forms.Control.FromHandle(Window.Handle);
            form.Cursor = cursor;
            // The cursor is set on the window's form and the mouse is made visible, because a
            // hardware cursor shows only then.
            IsMouseVisible = true;

            if (gui != null)
                gui.CursorSize = new Point(cursor.Size.Width, cursor.Size.Height);

            // The replaced cursor is disposed unless disposeCurrent is false, with errors ignored.
            if (oldCursor != null && disposeCurrent)
            {
                try
                {
                    oldCursor.Dispose();
                    oldCursor = null;
                }
                catch { }
            }
        }

        public Viewport Viewport {
            get {
                // When the viewport reaches past the back buffer, its width and height are shrunk
                // to fit, and the clamp is written back into the field. For example, X 0 and width
                // 1280 with a 1024-wide back buffer give width 1024.
                if (viewport.X + viewport.Width > GraphicsDevice.PresentationParameters.BackBufferWidth ||
                    viewport.Y + viewport.Height > GraphicsDevice.PresentationParameters.BackBufferHeight)
                {
                    viewport.Width = GraphicsDevice.PresentationParameters.BackBufferWidth - viewport.X;
                    viewport.Height = GraphicsDevice.PresentationParameters.BackBufferHeight - viewport.Y;
                }

                return viewport;
            }
            protected set
            {
                viewport = value;
            }
        }

        public bool IsFullscreen
        {
            get
            {
                // Before the first snapshot the graphics manager's flag is used. After it, the
                // state last applied through ApplyGraphicsChanges is used.
                if (presentationParameters == null)
                    return graphics.IsFullScreen;

                return presentationParameters.IsFullScreen;
            }
        }

        protected override void OnExiting(object sender, EventArgs args)
        {
            // Music is shut down before the base class handles exiting.
            Music.Exit();
            base.OnExiting(sender, args);
        }

        public GUIManager GUI { get { return gui; } }

        public TimeSpan DoubleClickTime
        {
            get
            {
                return doubleClickTime;
            }
        }

        /// <summary>
        /// Hides Game.Content so callers get ContentManagerEx without casting.
        /// </summary>
        public new ContentManagerEx Content
        {
            get
            {
                return (ContentManagerEx)base.Content;
            }
            set
            {
                base.Content = value;
            }
        }

        public List<ButtonOrKey> ReservedKeys
        {
            get
            {
                return reservedKeys;
            }
        }

        public bool SwitchingModes
        {
            get
            {
                return switchingModes;
            }
        }
    }
}
