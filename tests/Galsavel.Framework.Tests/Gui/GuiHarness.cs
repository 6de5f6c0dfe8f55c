using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Fonts;
using Galsavel.Framework.Xna.GUI;
using Galsavel.Framework.Xna.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TextureFontLib;

namespace Galsavel.Framework.Tests.Gui
{
    sealed class GuiGame : GameManager
    {
        public GuiGame() : base(800, 600) { }
        protected override void ActivateDefaultMode() { }
    }

    sealed class TypedText : ITextInput
    {
        public string Buffer { get; set; } = "";
        public void ClearBuffer() { Buffer = ""; }
        public void Dispose() { }
    }

    /// <summary>
    /// A game with a GUI, driven frame by frame as a game's mode drives it: the mouse and typed
    /// text are set, then GUIManager.Update and Render run. The test font draws every printable
    /// ASCII character 8x16 from its own column of the font texture, so the text a frame drew can
    /// be read back from the recorded glyph draws.
    /// </summary>
    sealed class GuiHarness : IDisposable
    {
        public readonly GameManager Game;
        public readonly GUIManager Gui;
        public readonly Font Font;
        public readonly TypedText Typed = new TypedText();
        // Game time as a game would have it, well past its start (widgets count double clicks from
        // time zero).
        public TimeSpan Time = TimeSpan.FromSeconds(10);
        int mouseX, mouseY, wheel;
        bool left, right;

        public GuiHarness(GameManager game = null)
        {
            Game = game ?? new GuiGame();
            Game.Tick();
            Font = MakeFont(Game.GraphicsDevice);
            Game.InitializeGUI(Font);
            Gui = Game.GUI;
            Gui.TextInput = Typed;
        }

        public static Font MakeFont(GraphicsDevice device)
        {
            var glyphs = new Dictionary<char, Rectangle>();
            for (char c = ' '; c <= '~'; c++)
                glyphs[c] = new Rectangle((c - ' ') * 8, 0, 8, 16);
            var font = new TextureFont(new TextureFontInfo(16, 16, glyphs), new Texture2D(device, 95 * 8, 16));
            return new Font("test", font, null, null, null);
        }

        public SourceTexture Texture(int width, int height)
        {
            return new SourceTexture(Game.GraphicsDevice, width, height);
        }

        public void Frame(double seconds = 1 / 60.0)
        {
            Time += TimeSpan.FromSeconds(seconds);
            Mouse.SetState(new MouseState(mouseX, mouseY, wheel, left ? ButtonState.Pressed : ButtonState.Released,
                ButtonState.Released, right ? ButtonState.Pressed : ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Gui.Update(Time);
            Game.GraphicsDevice.SpriteBatches.Clear();
            Gui.Render();
        }

        public void Move(int x, int y) { mouseX = x; mouseY = y; Frame(); }

        public void Press(int x, int y) { mouseX = x; mouseY = y; left = true; Frame(); }

        public void Release(int x, int y) { mouseX = x; mouseY = y; left = false; Frame(); }

        /// <summary>
        /// Hovers a moment first, as a user does, so hover fades have ended when the button goes
        /// down (a fading widget ignores the mouse).
        /// </summary>
        public void Click(int x, int y) { Move(x, y); Frame(0.2); Press(x, y); Release(x, y); }

        public void RightClick(int x, int y)
        {
            Move(x, y);
            right = true; Frame();
            right = false; Frame();
        }

        public void Scroll(int x, int y, int notches) { mouseX = x; mouseY = y; wheel += notches * 120; Frame(); }

        public void Type(string text) { Typed.Buffer = text; Frame(); }

        public void Wait(double seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds * 10); i++)
                Frame(0.1);
        }

        /// <summary>
        /// The characters drawn with the test font by the last Render, in drawing order, spaces
        /// left out.
        /// </summary>
        public string Drawn()
        {
            var sb = new StringBuilder();
            foreach (var batch in Game.GraphicsDevice.SpriteBatches)
                foreach (var draw in batch.Draws.Where(d => d.Texture != null && d.Texture.Width == 95 * 8 && d.SourceRectangle.HasValue))
                    sb.Append((char)(' ' + draw.SourceRectangle.Value.X / 8));
            return sb.ToString();
        }

        public void Dispose()
        {
            Gui.Dispose();
            Game.Dispose();
        }
    }
}
