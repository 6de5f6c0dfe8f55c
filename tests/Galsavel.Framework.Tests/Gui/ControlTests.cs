/*
 * Tests each GUI widget through a GuiHarness, which sets the mouse or the typed text and then runs
 * one Update and one Render for each step. Results are read from events, widget properties, and
 * the text or textures the last frame drew. Coordinates are screen pixels, and they have to hit
 * the parts the widget lays out, such as buttons, list rows and slots.
 */
using System.Collections.Generic;
using System.Linq;
using Galsavel.Framework.Easing;
using Galsavel.Framework.Xna;
using Galsavel.Framework.Xna.Audio;
using Galsavel.Framework.Xna.GUI;
using Galsavel.Framework.Xna.GUI.Widgets;
using Microsoft.Xna.Framework;
using Xunit;

namespace Galsavel.Framework.Tests.Gui
{
    public class ControlTests
    {
        /// <summary>
        /// A sound that only counts calls to Play; it returns no instance.
        /// </summary>
        sealed class CountingSound : Sound
        {
            public int Plays;
            public CountingSound() : base(null, 0f, false) { }
            public override SFXInstance Play(float volume, float pan = 0f, float? pitch = null) { Plays++; return null; }
        }

        [Fact]
        public void ButtonClickRaisesOnClickAndPlaysItsSound()
        {
            using (var h = new GuiHarness())
            {
                var button = new ButtonWidget("OK", h.Font, 10, 10);
                var sound = new CountingSound();
                button.ClickSound = sound;
                var clicks = 0;
                button.OnClick += w => clicks++;
                h.Gui.Add(button);

                // Click hovers for 0.2 s before pressing, so the button's hover fade has ended and
                // the press is not ignored.
                h.Click(15, 15);
                Assert.Equal(1, clicks);
                Assert.Equal(1, sound.Plays);
                Assert.Contains("OK", h.Drawn());

                // Pressed on the button but released outside it: no click.
                h.Press(15, 15);
                // A click needs both the press and the release on the button; this release at
                // (300, 300) lands off it.
                h.Release(300, 300);
                Assert.Equal(1, clicks);
            }
        }
        [Fact]
        public void ComboBoxOpensItsListAndTheClickedItemBecomesItsText()
        {
            using (var h = new GuiHarness())
            {
                // The box spans x 10 to 130 and y 10 to 30, so (20, 15) hits it and opens the
                // list.
                var combo = new ComboBox(h.Font, 0, 10, 10, 120, 20, "combo");
                combo.AddItems("Low", "High");
                string changed = null;
                combo.OnValueChanged += (s, o, n) => changed = n;
                h.Gui.Add(combo);

                h.Click(20, 15);
                // An extra frame lets the opened list render before its item texts are read back.
                h.Frame();
                Assert.Contains("LowHigh", h.Drawn());

                // The list opens below the box, items 16 pixels high: "High" spans y 45-60.
                h.Click(20, 50);
                Assert.Equal("High", combo.Text);
                Assert.Equal("High", changed);
                // Choosing an item closes the list, so only the box's own text, High, is still
                // drawn.
                Assert.DoesNotContain("Low", h.Drawn());
            }
        }

        [Fact]
        public void ContextMenuOpensAtTheMouseOnRightClickAndRunsThePickedItem()
        {
            using (var h = new GuiHarness())
            {
                var panel = new FrameWidget("panel", Color.Black, 100, 100, 200, 100, 1f);
                h.Gui.Add(panel);
                var menu = new ContextMenu(Color.Black, h.Font);
                string picked = null;
                menu.AddMenuItem("Copy", w => picked = ((Label)w).Text);
                menu.AddMenuItem("Paste", w => picked = ((Label)w).Text);
                panel.ContextMenu = menu;
                Assert.DoesNotContain("Copy", h.Drawn());

                // The menu belongs to the panel, so the right click has to land inside the panel's
                // 100 to 300 by 100 to 200 area.
                h.RightClick(150, 120);
                Assert.Equal(new Point(150, 120), menu.Position);
                Assert.Contains("CopyPaste", h.Drawn());

                h.Click(160, 140);
                Assert.Equal("Paste", picked);
                // Running an item's action also closes the menu.
                Assert.False(menu.Visible);
            }
        }

        [Fact]
        public void ListStepsThroughItsValuesAndWraps()
        {
            using (var h = new GuiHarness())
            {
                var list = new ListWidget<string>("list", h.Font, 10, 10, 200, new List<string> { "a", "b", "c" });
                var values = new List<string>();
                list.OnValueChanged += (w, v) => values.Add(v);
                h.Gui.Add(list);

                // Clicks on one button further apart than a double click.
                h.Click(205, 15);
                h.Click(14, 15);
                // A one-second wait (ten frames of 0.1 s) keeps the second left click from
                // counting as a double click. Stepping back from "a" then wraps to "c".
                h.Wait(1);
                h.Click(14, 15);
                Assert.Equal(new[] { "b", "a", "c" }, values);
                // Drawn leaves spaces out, so the two step buttons show as "<>" followed by the
                // current value.
                Assert.Equal("<>c", h.Drawn());
                // An empty list of a reference type shows an empty label; options set later can
                // be stepped through.
                var empty = new ListWidget<string>("empty", h.Font, 10, 40, 200, new List<string>());
                empty.OnValueChanged += (w, v) => values.Add(v);
                empty.SetOptions("x", "y");
                h.Gui.Add(empty);
                h.Click(205, 45);
                // One click added only one value, so the "x" must have come from SetOptions
                // choosing its first option; the click then stepped to "y".
                Assert.Equal(new[] { "b", "a", "c", "x", "y" }, values);
            }
        }

        [Fact]
        public void SliderFollowsTheDragAndStopsAtItsEnds()
        {
            using (var h = new GuiHarness())
            {
                var slider = new Slider("volume", h.Font, h.Texture(101, 16), h.Texture(101, 16), 10, 10, 101, 0, 100, 0);
                double value = -1;
                slider.OnValueChanged += (w, v) => value = v;
                h.Gui.Add(slider);

                h.Move(30, 15);
                h.Press(30, 15);
                // The slider's 101 pixels from x 10 map one to one onto 0 to 100, so x 30 gives 20
                // and x 70 gives 60.
                Assert.Equal(20, value);
                h.Press(70, 15);
                Assert.Equal(60, value);
                h.Release(400, 15);
                // A drag past the right end at x 400 is clamped to the maximum of 100.
                Assert.Equal(100, value);
                Assert.Contains("100", h.Drawn());

                h.Move(40, 15);
                // Once the button is released, moving the mouse over the slider leaves the value
                // alone.
                Assert.Equal(100, value);

                // Without a label, a value set in code still sets an eased bar: 25 of 100 is half
                // the width on a quadratic curve.
                SourceTexture bar = h.Texture(101, 16);
                var eased = new Slider("eased", null, h.Texture(101, 16), bar, 10, 40, 101, 0, 100, 0, false) { Ease = new QuadraticEase(EaseMode.In) };
                h.Gui.Add(eased);
                eased.Value = 25;
                h.Frame();
                // 25 of 100 is 0.25; under ease-in, 0.5 squared is 0.25, so the bar texture is
                // drawn half as wide, 50 pixels.
                Assert.Equal(50, h.Game.GraphicsDevice.SpriteBatches.SelectMany(b => b.Draws).Single(d => d.Texture == bar.Texture).DestinationRectangle.Value.Width);
            }
        }

        [Fact]
        public void CheckMarkTogglesOnEachClick()
        {
            using (var h = new GuiHarness())
            {
                SourceTexture off = h.Texture(16, 16), on = h.Texture(16, 16);
                var check = new CheckMark("check", 10, 10, off, on, false);
                var states = new List<bool>();
                check.OnCheck += (w, v) => states.Add(v);
                h.Gui.Add(check);

                h.Click(15, 15);
                // The first click checks the mark, so the frame draws the "on" texture.
                Assert.Contains(h.Game.GraphicsDevice.SpriteBatches, b => b.Draws.Exists(d => d.Texture == on.Texture));
                h.Click(15, 15);
                Assert.Equal(new[] { true, false }, states);
                Assert.Contains(h.Game.GraphicsDevice.SpriteBatches, b => b.Draws.Exists(d => d.Texture == off.Texture));
            }
        }

        [Fact]
        public void TextBoxTakesTypedTextOnlyWhileFocusedAndSubmitsOnEnter()
        {
            using (var h = new GuiHarness())
            {
                var box = new TextBox(h.Font, 0, 10, 10, 200, true, false, false);
                object submitted = null;
                box.OnSubmit += (w, info) => submitted = info;
                h.Gui.Add(box);
                h.Gui.GetClipboardDataDelegate = () => "lo";

                h.Type("x");
                // Text typed before the box has the focus is dropped.
                Assert.Equal("", box.Text);

                h.Click(20, 15);
                h.Type("helx\b\u0016");
                Assert.Equal("hello", box.Text);
                Assert.Contains("hello", h.Drawn());
                h.Type("\r");
                // Enter (typed as "\r") raises OnSubmit with the box's text as the info.
                Assert.Equal("hello", submitted);

                // A click on empty space takes the focus away again.
                h.Click(500, 500);
                h.Type("!");
                Assert.Equal("hello", box.Text);
            }
        }

        [Fact]
        public void ToolTipShowsAfterHoveringAndHidesWhenTheMouseLeaves()
        {
            using (var h = new GuiHarness())
            {
                var button = new ButtonWidget("Go", h.Font, 10, 10);
                h.Gui.Add(button);
                button.ToolTip.Text = "Starts";

                h.Move(15, 15);
                Assert.DoesNotContain("Starts", h.Drawn());
                // A one-second hover, run as ten frames, is long enough for the tool tip to show.
                h.Wait(1);
                Assert.Contains("Starts", h.Drawn());

                h.Move(400, 400);
                Assert.DoesNotContain("Starts", h.Drawn());
            }
        }
    }
}
