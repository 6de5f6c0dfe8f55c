/*
 * Checks GUI layout rules through a GuiHarness: a Label that sizes itself to its text, wraps
 * inside a fixed width and places its glyphs inside its padding, and a ResolutionOption whose list
 * of modes follows a linked FullscreenOption. The label test draws one frame and reads the
 * recorded sprite-batch draws to find glyph positions. The option test links the two options both
 * ways before it changes the fullscreen value.
 */
using System.Linq;
using Galsavel.Framework.Xna.GUI;
using Galsavel.Framework.Xna.GUI.Widgets;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Galsavel.Framework.Tests.Gui
{
    public class RuleTests
    {
        [Fact]
        public void LabelFitsItsTextWrapsAndAlignsItInsideItsPadding()
        {
            using (var h = new GuiHarness())
            {
                // With autosize on, the size follows the text: three characters of the harness
                // font give 24 by 16, so each character is 8 wide, and six characters give 48.
                var fitted = new Label("abc", h.Font, 0, 0, false, false);
                Assert.Equal(new Point(24, 16), new Point(fitted.Width, fitted.Height));
                fitted.Text = "abcdef";
                Assert.Equal(48, fitted.Width);
                // Once AutoSize is off, shorter text keeps the last width of 48.
                fitted.AutoSize = false;
                fitted.Text = "a";
                Assert.Equal(48, fitted.Width);

                var wrapped = new Label("aaa bbb ccc", h.Font, 0, 0, 40, 100, false, false) { WordWrap = true };
                // Each word is 24 wide and two words already pass the 40 wide area, so each word
                // gets its own line: 24 wide, and three 16 high lines make 48.
                Assert.Equal(new Point(24, 48), wrapped.TextSize);

                // Clipped to its own area, a label draws relative to it: text "ab" (16x16) at the
                // bottom right of 100x40 with 4 pixels of padding.
                var aligned = new Label("ab", h.Font, 0, 10, 20, 100, 40, new Padding(4), false, false, false, false) { TextAlign = TextAlign.BottomRight };
                h.Gui.Add(aligned);
                h.Frame();
                // Only draws with a source rectangle are kept, so the list holds just the glyphs.
                var glyphs = h.Game.GraphicsDevice.SpriteBatches.SelectMany(b => b.Draws).Where(d => d.SourceRectangle.HasValue).ToList();
                // x is 100 - 4 - 16 = 80 for 'a' and 88 for 'b'; y is 40 - 4 - 16 = 20.
                Assert.Equal(new[] { new Vector2(80, 20), new Vector2(88, 20) }, glyphs.Select(d => d.Position));
            }
        }

        [Fact]
        public void ResolutionOptionListsTheModesOfTheWindowStateAndFollowsFullscreen()
        {
            DisplayMode desktop = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
            string desktopMode = desktop.Width + "x" + desktop.Height;
            int changes = 0;
            // The callback counts value changes, and the first assert shows that the starting
            // 600x400 does not raise it.
            var resolution = new ResolutionOption("resolution", "Resolution", new Point(600, 400), false, o => changes++);
            var fullscreen = new FullscreenOption("fullscreen", "Fullscreen", false, null) { ResolutionOption = resolution };
            // Each option refers to the other, so changing fullscreen can rebuild the resolution
            // list.
            resolution.FullscreenOption = fullscreen;

            Assert.Equal(0, changes);
            Assert.Equal("600x400", resolution.Value);
            // In windowed mode, every listed mode other than the starting one fits within the
            // desktop size.
            Assert.All(resolution.Options.Cast<string>().Where(m => m != "600x400"), m =>
                Assert.True(int.Parse(m.Split('x')[0]) <= desktop.Width && int.Parse(m.Split('x')[1]) <= desktop.Height));

            // The stand-in's adapter supports only the desktop mode.
            fullscreen.Value = true;
            Assert.Equal(new object[] { desktopMode }, resolution.Options);
            Assert.Equal(desktopMode, resolution.Value);
            // 600x400 is not in the fullscreen list, so the value moved to the desktop mode, and
            // that change raised the callback once.
            Assert.Equal(1, changes);

            fullscreen.Value = false;
            // Back in windowed mode, 600x400 is offered again.
            Assert.Contains("600x400", resolution.Options.Cast<string>());
        }
    }
}
